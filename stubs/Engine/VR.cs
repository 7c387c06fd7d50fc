// Stand-in for the VR device plugin: input actions whose state the host sets, hands that hold
// objects and keep the last haptic pulse, the player's body guesses and the stock laser pointer.
// No device is read and nothing vibrates.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valve.VR
{
    public enum SteamVR_Input_Sources { Any, LeftHand, RightHand }

    public class SteamVR_Action
    {
        public string fullPath;
    }

    public class SteamVR_Action_Boolean : SteamVR_Action
    {
        readonly Dictionary<SteamVR_Input_Sources, bool> now = new Dictionary<SteamVR_Input_Sources, bool>(), last = new Dictionary<SteamVR_Input_Sources, bool>();

        /// <summary>The host presses or releases the action on one hand.</summary>
        public void SetState(SteamVR_Input_Sources source, bool pressed) => now[source] = pressed;

        static bool Read(Dictionary<SteamVR_Input_Sources, bool> d, SteamVR_Input_Sources s) =>
            s == SteamVR_Input_Sources.Any ? d.Values.Any(v => v) : d.TryGetValue(s, out bool v) && v;
        public bool GetState(SteamVR_Input_Sources source) => Read(now, source);
        public bool GetStateDown(SteamVR_Input_Sources source) => Read(now, source) && !Read(last, source);
        public bool GetStateUp(SteamVR_Input_Sources source) => !Read(now, source) && Read(last, source);
        internal void EndFrame() { last.Clear(); foreach (var kv in now) last[kv.Key] = kv.Value; }
    }

    public class SteamVR_Action_Single : SteamVR_Action
    {
        readonly Dictionary<SteamVR_Input_Sources, float> axes = new Dictionary<SteamVR_Input_Sources, float>();
        public void SetAxis(SteamVR_Input_Sources source, float value) => axes[source] = value;
        public float GetAxis(SteamVR_Input_Sources source) =>
            source == SteamVR_Input_Sources.Any ? axes.Values.DefaultIfEmpty(0).Max() : axes.TryGetValue(source, out float v) ? v : 0;
    }

    public class SteamVR_Action_Vibration : SteamVR_Action
    {
        public (float delay, float duration, float frequency, float amplitude, SteamVR_Input_Sources source)? lastPulse;
        public void Execute(float secondsFromNow, float durationSeconds, float frequency, float amplitude, SteamVR_Input_Sources inputSource) =>
            lastPulse = (secondsFromNow, durationSeconds, frequency, amplitude, inputSource);
    }

    /// <summary>One action object per name, so that the host can press what a script reads.</summary>
    public static class SteamVR_Input
    {
        static readonly Dictionary<string, SteamVR_Action> actions = new Dictionary<string, SteamVR_Action>();
        static SteamVR_Input() { Host.FrameEnded += dt => { foreach (var a in actions.Values.OfType<SteamVR_Action_Boolean>()) a.EndFrame(); }; }

        public static T GetAction<T>(string actionSetName, string actionName, bool caseSensitive = false) where T : SteamVR_Action, new() => GetAction<T>(actionName);
        /// <summary>
        /// Unlike the SteamVR plugin, the action set name and caseSensitive are ignored, and an
        /// unknown name creates a new action instead of giving null.
        /// </summary>
        public static T GetAction<T>(string actionName, bool caseSensitive = false) where T : SteamVR_Action, new()
        {
            lock (actions)
            {
                if (!actions.TryGetValue(actionName, out var a)) actions[actionName] = a = new T { fullPath = actionName };
                return (T)a;
            }
        }
        public static SteamVR_Action_Boolean GetBooleanAction(string actionName, bool caseSensitive = false) => GetAction<SteamVR_Action_Boolean>(actionName);
    }
}

namespace Valve.VR.InteractionSystem
{
    public enum GrabTypes { None, Trigger, Pinch, Grip, Scripted }

    public class Interactable : MonoBehaviour
    {
        public Hand attachedToHand;
    }

    public class Hand : MonoBehaviour
    {
        [Flags]
        public enum AttachmentFlags
        {
            SnapOnAttach = 1, DetachOthers = 2, DetachFromOtherHand = 4, ParentToHand = 8,
            VelocityMovement = 16, TurnOnKinematic = 32, TurnOffGravity = 64, AllowSidegrade = 128
        }
        public const AttachmentFlags defaultAttachmentFlags = AttachmentFlags.ParentToHand | AttachmentFlags.DetachOthers |
            AttachmentFlags.DetachFromOtherHand | AttachmentFlags.TurnOnKinematic | AttachmentFlags.SnapOnAttach;

        public SteamVR_Input_Sources handType;
        /// <summary>Set by the host: the hand is tracked and its pose can be trusted.</summary>
        public bool isActive = true, isPoseValid = true;
        public readonly List<GameObject> attachedObjects = new List<GameObject>();
        readonly Dictionary<GameObject, Transform> originalParents = new Dictionary<GameObject, Transform>();
        /// <summary>The last haptic pulse asked of this hand (duration in seconds, frequency, amplitude).</summary>
        public (float duration, float frequency, float amplitude)? lastHapticPulse;
        public int hapticPulseCount;

        public void AttachObject(GameObject obj, GrabTypes grabbedWithType, AttachmentFlags flags = defaultAttachmentFlags, Transform attachmentOffset = null)
        {
            // Only DetachOthers, DetachFromOtherHand, ParentToHand and SnapOnAttach act here; the
            // plugin's VelocityMovement, TurnOnKinematic and TurnOffGravity change the object's
            // rigidbody, but here they do nothing.
            if ((flags & AttachmentFlags.DetachOthers) != 0)
                foreach (var other in attachedObjects.ToList()) DetachObject(other);
            if ((flags & AttachmentFlags.DetachFromOtherHand) != 0)
                foreach (var hand in FindHands().Where(h => h != this && h.attachedObjects.Contains(obj))) hand.DetachObject(obj);
            originalParents[obj] = obj.transform.parent;
            if ((flags & AttachmentFlags.ParentToHand) != 0) obj.transform.SetParent(transform);
            // The attachmentOffset argument is ignored, so a snapped object takes the hand's own
            // pose, unlike the plugin, which lines the offset up with the hand.
            if ((flags & AttachmentFlags.SnapOnAttach) != 0) { obj.transform.position = transform.position; obj.transform.rotation = transform.rotation; }
            attachedObjects.Add(obj);
            var interactable = obj.GetComponent<Interactable>();
            if (interactable != null) interactable.attachedToHand = this;
            obj.SendMessage("OnAttachedToHand", this, SendMessageOptions.DontRequireReceiver);
        }

        public void DetachObject(GameObject obj, bool restoreOriginalParent = true)
        {
            if (!attachedObjects.Remove(obj)) return;
            if (obj == null) return;
            if (originalParents.TryGetValue(obj, out var parent) && restoreOriginalParent) obj.transform.SetParent(parent);
            originalParents.Remove(obj);
            var interactable = obj.GetComponent<Interactable>();
            if (interactable != null) interactable.attachedToHand = null;
            obj.SendMessage("OnDetachedFromHand", this, SendMessageOptions.DontRequireReceiver);
        }

        static IEnumerable<Hand> FindHands() => UnityEngine.Object.FindObjectOfType<Player>()?.GetComponentsInChildren<Hand>() ?? new Hand[0];

        public void TriggerHapticPulse(ushort microSecondsDuration) => TriggerHapticPulse(microSecondsDuration / 1000000f, 1f / (microSecondsDuration / 1000000f), 1);
        public void TriggerHapticPulse(float duration, float frequency, float amplitude)
        {
            lastHapticPulse = (duration, frequency, amplitude);
            hapticPulseCount++;
        }
    }

    public class Player : MonoBehaviour
    {
        /// <summary>The head, moved by the host.</summary>
        public Transform hmdTransform;
        public Vector3 feetPositionGuess
        {
            get { Vector3 h = hmdTransform.position; return new Vector3(h.x, transform.position.y, h.z); }
        }
        public Vector3 bodyDirectionGuess
        {
            get { Vector3 f = hmdTransform.forward; f.y = 0; return f.sqrMagnitude > 1e-6f ? f.normalized : transform.forward; }
        }
    }
}

namespace Valve.VR.Extras
{
    public struct PointerEventArgs
    {
        public SteamVR_Input_Sources fromInputSource;
        public uint flags;
        public float distance;
        public Transform target;
    }

    public delegate void PointerEventHandler(object sender, PointerEventArgs e);

    /// <summary>Raycasts forward each frame; in and out as the hit changes, click on the interact action's release.</summary>
    public class SteamVR_LaserPointer : MonoBehaviour
    {
        public bool active = true;
        public SteamVR_Input_Sources inputSource = SteamVR_Input_Sources.RightHand;
        public SteamVR_Action_Boolean interactWithUI = SteamVR_Input.GetBooleanAction("InteractUI");
        public event PointerEventHandler PointerIn, PointerOut, PointerClick;
        Transform previousContact;

        PointerEventArgs Args(Transform target, float distance) =>
            new PointerEventArgs { fromInputSource = inputSource, distance = distance, target = target };

        void Update()
        {
            if (!active) return;
            bool bHit = Physics.Raycast(new Ray(transform.position, transform.forward), out RaycastHit hit);
            Transform now = bHit ? hit.transform : null;
            if (previousContact != null && previousContact != now) PointerOut?.Invoke(this, Args(previousContact, 0));
            if (now != null && previousContact != now) PointerIn?.Invoke(this, Args(now, hit.distance));
            previousContact = now;
            if (now != null && interactWithUI.GetStateUp(inputSource)) PointerClick?.Invoke(this, Args(now, hit.distance));
        }
    }
}
