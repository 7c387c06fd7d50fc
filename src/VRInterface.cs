/*
 * Connects VR controllers to the game. The pause action either toggles pause or recenters the
 * camera rig, depending on launchGameAtStart, and a blood-cell attack event pulses both hands.
 */
using UnityEngine;
using LD38;
using LD38.Events;

public class VRInterface : MonoBehaviour
{
	public Valve.VR.InteractionSystem.Hand leftHand;
	public Valve.VR.InteractionSystem.Hand rightHand;
	public Transform targetResetCamRot;

	public Valve.VR.SteamVR_Action_Boolean actionPauseMenu = Valve.VR.SteamVR_Input.GetAction<Valve.VR.SteamVR_Action_Boolean>("default", "pause");
	
	void OnEnable()
	{
		LormerexAPI.Events.AddListener<BloodCellAttackPlayer>(OnBloodCellAttackPlayer);
	}

	void OnDisable()
	{
		LormerexAPI.Events.RemoveListener<BloodCellAttackPlayer>(OnBloodCellAttackPlayer);
	}

	void Update()
	{
		if(actionPauseMenu.GetStateDown(Valve.VR.SteamVR_Input_Sources.Any))
        {
			if (GameView.Instance.launchGameAtStart)
			{
				GameView.Instance.OnSwitchPause();
			}
			else
			{
				ResetCameraPosition();
			}
		}
	}

	public void ResetCameraPosition()
	{
		// The parent angle minus (child + parent) leaves minus the child's angles, cancelling its
		// rotation; for example, a child at 30 and a parent at 10 gives -30.
		targetResetCamRot.parent.localEulerAngles -= targetResetCamRot.localEulerAngles + targetResetCamRot.parent.localEulerAngles;
		targetResetCamRot.parent.localPosition = -targetResetCamRot.localPosition;
	}

	private void OnBloodCellAttackPlayer(BloodCellAttackPlayer evt)
	{
		leftHand.TriggerHapticPulse(0.5f,1,1);
		rightHand.TriggerHapticPulse(0.5f,1,1);
	}
}
