/*
 * Puts a weapon into the parent VR hand once that hand is tracked. The hand's type picks the
 * prefab from the game options. Update keeps waiting until the hand is active with a valid pose,
 * then spawns and attaches the weapon and switches itself off, so each attach happens only once. A
 * MainHandChanged event destroys the current weapon, picks the prefab again and re-enables the
 * component, which then attaches the new weapon.
 */
using LD38.Events;
using UnityEngine;
using Valve.VR;
using Valve.VR.InteractionSystem;

namespace LD38 {
    public class AttachGunAtStart : MonoBehaviour {
        private Hand hand;
        public GameObject itemPrefab;
        public GameObject objectToAttach;

        private void Start() {
            LormerexAPI.Events.AddListener<MainHandChanged>(onMainHandChanged);
            hand = GetComponentInParent<Hand>();
            selectPrefab();
        }

        private void OnDestroy() {
            LormerexAPI.Events.RemoveListener<MainHandChanged>(onMainHandChanged);
        }

        /// <summary>
        /// A hand that is neither left nor right keeps the current prefab; a null result leaves
        /// nothing to attach, and Update keeps checking each frame.
        /// </summary>
        private void selectPrefab() {
            if (hand.handType == SteamVR_Input_Sources.LeftHand) {
                itemPrefab = GameView.Instance.gameOptions.getWeaponLeftHand();
            } else if (hand.handType == SteamVR_Input_Sources.RightHand) {
                itemPrefab = GameView.Instance.gameOptions.getWeaponRightHand();
            }
        }

        /// <summary>
        /// Re-enabling lets Update attach the newly chosen weapon on the next tracked frame.
        /// </summary>
        private void onMainHandChanged(MainHandChanged evt) {
            destroyAttachedObject();
            selectPrefab();
            enabled = true;
        }

        /// <summary>
        /// Detaches before destroying so the hand drops its reference, then clears the field.
        /// </summary>
        private void destroyAttachedObject() {
            if (objectToAttach != null) {
                hand.DetachObject(objectToAttach);
                GameObject.Destroy(objectToAttach);
                objectToAttach = null;
            }
        }

        private void Update() {
            // Waits for tracking so the weapon is not attached before the hand has a valid pose.
            if (itemPrefab != null && hand.isActive && hand.isPoseValid) {
                objectToAttach = Instantiate(itemPrefab);
                objectToAttach.SetActive(true);
                hand.AttachObject(objectToAttach, GrabTypes.Scripted, Hand.AttachmentFlags.SnapOnAttach | Hand.AttachmentFlags.DetachOthers | Hand.AttachmentFlags.DetachFromOtherHand | Hand.AttachmentFlags.ParentToHand | Hand.AttachmentFlags.TurnOnKinematic);
                // The ushort overload takes microseconds, so this is an 800 µs pulse.
                hand.TriggerHapticPulse(800);
                enabled = false;

                // Gives the attached copy the prefab's own local scale under its new parent.
                objectToAttach.transform.localScale = itemPrefab.transform.localScale;
            }
        }
    }
}
