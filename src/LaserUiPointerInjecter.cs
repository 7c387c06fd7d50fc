/*
 * Connects the laser pointer on the same object to Unity's UI event system. Pointing at a Button
 * or Toggle selects it, and leaving a Button clears the selection. A click sends a submit event to
 * the target, but only while something is selected. Handlers are added on enable and removed on
 * disable.
 */
using UnityEngine;
using Valve.VR.InteractionSystem;
using Valve.VR.Extras;
using Lormerex;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valve.VR;

[RequireComponent(typeof(LaserUiPointer))]
public class LaserUiPointerInjecter : MonoBehaviour {
    private LaserUiPointer laserPointer;
    private void OnEnable() {
        laserPointer = GetComponent<LaserUiPointer>();
        laserPointer.PointerIn += new LaserUiPointer.PointerEventHandler(HandlePointerIn);
        laserPointer.PointerOut += new LaserUiPointer.PointerEventHandler(HandlePointerOut);
        laserPointer.PointerClick += new LaserUiPointer.PointerEventHandler(PointerClick);

    }
    private void OnDisable() {
        // A new delegate of the same method and target equals the one added, so these calls remove
        // the handlers added in OnEnable.
        laserPointer.PointerIn -= new LaserUiPointer.PointerEventHandler(HandlePointerIn);
        laserPointer.PointerOut -= new LaserUiPointer.PointerEventHandler(HandlePointerOut);
        laserPointer.PointerClick -= new LaserUiPointer.PointerEventHandler(PointerClick);
    }
    /// <summary>
    /// The selection check means a click does nothing unless a pointer-in has left something
    /// selected.
    /// </summary>
    public void PointerClick(object sender, LaserUiPointer.LaserUiPointerEventArgs e) {
        if (EventSystem.current.currentSelectedGameObject != null) {
            Debug.Log("PointerClick", e.target.gameObject);

            ExecuteEvents.Execute<ISubmitHandler>(
                e.target.gameObject, new PointerEventData(EventSystem.current),
                ExecuteEvents.submitHandler);
        }
    }

    /// <summary>
    /// A Button takes priority; a Toggle is selected only when the target has no Button.
    /// </summary>
    private void HandlePointerIn(object sender, LaserUiPointer.LaserUiPointerEventArgs e) {

        Button b = e.target.GetComponent<Button>();
        if (b != null) {
            b.Select();
        }
        else {
            Toggle t = e.target.GetComponent<Toggle>();
            if (t != null) {
                t.Select();
            }
        }


    }

    /// <summary>
    /// Only Buttons clear the selection, so a selected Toggle stays selected after the pointer
    /// leaves.
    /// </summary>
    private void HandlePointerOut(object sender, LaserUiPointer.LaserUiPointerEventArgs e) {
        Button b = e.target.GetComponent<Button>();
        if (b != null) {
            EventSystem.current.SetSelectedGameObject(null);
        }
    }
}
