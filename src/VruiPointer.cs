/*
 * Lets a SteamVR laser pointer drive Unity UI buttons. Entering a button selects it, leaving
 * clears the selection, and a click submits whatever the EventSystem has selected. Handlers are
 * attached in OnEnable and detached in OnDisable, keeping one subscription per enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valve.VR.Extras;

[RequireComponent(typeof(SteamVR_LaserPointer))]
public class VruiPointer : MonoBehaviour
{
	private SteamVR_LaserPointer laserPointer;

	private void OnEnable()
	{
		laserPointer = GetComponent<SteamVR_LaserPointer>();
		laserPointer.PointerIn += HandlePointerIn;
		laserPointer.PointerOut += HandlePointerOut;
		laserPointer.PointerClick += PointerClick;
	}

	private void OnDisable()
	{
		laserPointer.PointerIn -= HandlePointerIn;
		laserPointer.PointerOut -= HandlePointerOut;
		laserPointer.PointerClick -= PointerClick;
	}



	public void PointerClick(object sender, PointerEventArgs e)
	{
		if(EventSystem.current.currentSelectedGameObject != null)
        {
			Debug.Log("PointerClick", e.target.gameObject);

			// Submits the selected object rather than e.target, so the click acts on the button
			// the pointer last selected.
			ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, new PointerEventData(EventSystem.current), ExecuteEvents.submitHandler);
		}
	}

	private void HandlePointerIn(object sender, PointerEventArgs e)
	{
		Button button = e.target.GetComponent<Button>();

		if (button != null)
		{
			button.Select();
			Debug.Log("HandlePointerIn", e.target.gameObject);
		}
	}

	private void HandlePointerOut(object sender, PointerEventArgs e)
	{
		Button button = e.target.GetComponent<Button>();

		if (button != null)
		{
			// Clears any current selection, not only this button's.
			EventSystem.current.SetSelectedGameObject(null);
			Debug.Log("HandlePointerOut", e.target.gameObject);
		}
	}
}
