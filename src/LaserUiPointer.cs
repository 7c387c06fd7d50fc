/*
 * Draws a VR laser beam from this transform and turns ray hits on the UI layer into pointer in,
 * out and click events. Start builds the beam as a thin cube under a holder object. Each Update
 * casts up to 100 units, tracks the hit transform in previousContact to raise in and out events,
 * and shortens the beam to the hit distance. While the UI action is held, the beam is thicker and
 * uses the click colour. Releasing the action over a hit raises a click. Held weapons switch the
 * pointer's input hand and its active flag.
 */
using UnityEngine;
using Valve.VR.InteractionSystem;
using Valve.VR.Extras;
using Lormerex;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Valve.VR;

public class LaserUiPointer : MonoBehaviour {

    public SteamVR_Input_Sources inputSource = SteamVR_Input_Sources.RightHand;
    public SteamVR_Action_Boolean interactWithUI = SteamVR_Input.GetBooleanAction("InteractUI");
    /// <summary>
    /// Gates only isInUiContact and the hideWhenNothing display; raycasting and events run whatever
    /// its value.
    /// </summary>
    public bool active = true;

    public delegate void PointerEventHandler(object sender, LaserUiPointerEventArgs e);
    public event PointerEventHandler PointerIn;
    public event PointerEventHandler PointerOut;
    public event PointerEventHandler PointerClick;

    public struct LaserUiPointerEventArgs {
        public uint flags;
        public float distance;
        public Transform target;
    }

    public float thickness = 0.002f;

    public Color color;
    public Color clickColor = Color.green;

    public GameObject holder;
    public GameObject pointer;
    private bool isActive = false;
    public bool addRigidBody = false;

    public Transform reference;
    public LayerMask layerUI;

    [SerializeField]
    private Transform currentTarget;

    /// <summary>
    /// Transform hit in the previous frame, or null; changes to it drive the in and out events.
    /// </summary>
    private Transform previousContact;

    public bool isInUiContact() {
        return previousContact != null && this.active;
    }

    void Start() {
        if (interactWithUI == null) {
            Debug.LogError("No ui interaction action has been set on this component.", this);
        }

        // The holder parents the beam at this transform's origin and orientation.
        holder = new GameObject();
        holder.transform.parent = this.transform;
        holder.transform.localPosition = Vector3.zero;
        holder.transform.localRotation = Quaternion.identity;

        pointer = GameObject.CreatePrimitive(PrimitiveType.Cube);
        pointer.transform.parent = holder.transform;
        // A 100-unit cube centred at z = 50 spans from the origin to 100 units ahead.
        pointer.transform.localScale = new Vector3(thickness, thickness, 100f);
        pointer.transform.localPosition = new Vector3(0f, 0f, 50f);
        pointer.transform.localRotation = Quaternion.identity;
        BoxCollider collider = pointer.GetComponent<BoxCollider>();
        // The cube's collider becomes a trigger on a kinematic body when addRigidBody is set;
        // otherwise it is removed so the beam collides with nothing.
        if (addRigidBody) {
            if (collider) {
                collider.isTrigger = true;
            }
            Rigidbody rigidBody = pointer.AddComponent<Rigidbody>();
            rigidBody.isKinematic = true;
        }
        else {
            if (collider) {
                Object.Destroy(collider);
            }
        }
        Material newMaterial = new Material(Shader.Find("Unlit/Color"));
        newMaterial.SetColor("_Color", color);
        pointer.GetComponent<MeshRenderer>().material = newMaterial;
    }

    public virtual void OnPointerIn(LaserUiPointerEventArgs e) {
        if (PointerIn != null)
            PointerIn(this, e);
    }

    /// <summary>
    /// When a target has been entered, the click reports that target while keeping the incoming
    /// distance and flags.
    /// </summary>
    public virtual void OnPointerClick(LaserUiPointerEventArgs e) {

        if (currentTarget != null) {

            LaserUiPointerEventArgs i = new LaserUiPointerEventArgs();
            i.distance = e.distance;
            i.flags = e.flags;
            i.target = currentTarget;

            if (PointerClick != null)
                PointerClick(this, i);


        }
        else {
            if (PointerClick != null)
                PointerClick(this, e);
        }
    }

    public virtual void OnPointerOut(LaserUiPointerEventArgs e) {
        currentTarget = null;

        if (PointerOut != null)
            PointerOut(this, e);
    }

    void Update() {

        float dist = 100f;

        Ray raycast = new Ray(transform.position, transform.forward);
        RaycastHit hit;
        // Casts against the UI layer only, up to the beam's length.
        bool bHit = Physics.Raycast(raycast, out hit, dist, layerUI);

        // Moving from one UI element to another in one frame raises Out for the old one first,
        // then In for the new one below.
        if (this.previousContact && this.previousContact != hit.transform) {
            LaserUiPointerEventArgs args = new LaserUiPointerEventArgs();
            args.distance = 0f;
            args.flags = 0;
            args.target = this.previousContact;
            OnPointerOut(args);
            this.previousContact = null;
        }
        if (bHit && this.previousContact != hit.transform && layerUI.Contains(hit.collider.gameObject.layer)) {
            currentTarget = hit.transform;
            LaserUiPointerEventArgs argsIn = new LaserUiPointerEventArgs();
            argsIn.distance = hit.distance;
            argsIn.flags = 0;
            argsIn.target = hit.transform;
            OnPointerIn(argsIn);
            this.previousContact = hit.transform;
        }
        if (!bHit) {
            this.previousContact = null;
        }

        // Without a hit the beam keeps its full 100-unit length.
        if (bHit && hit.distance < 100f) {
            dist = hit.distance;
        }

        if (interactWithUI != null) {
            // Thick and in the click colour only while the trigger is held.
            bool held = interactWithUI.GetState(inputSource);
            // Holding multiplies the thickness by five, from 0.002 to 0.01 by default.
            this.pointer.transform.localScale = new Vector3(this.thickness * (held ? 5f : 1f), this.thickness * (held ? 5f : 1f), dist);
            this.pointer.GetComponent<MeshRenderer>().material.color = held ? this.clickColor : this.color;
            // Clicks fire on release of the action, and only while something on the UI layer is
            // hit.
            if (bHit && interactWithUI.GetStateUp(inputSource)) {
                LaserUiPointerEventArgs argsClick = new LaserUiPointerEventArgs();
                argsClick.distance = hit.distance;
                argsClick.flags = 0;
                argsClick.target = hit.transform;
                OnPointerClick(argsClick);
            }
        }
        else {
            this.pointer.transform.localScale = new Vector3(this.thickness, this.thickness, dist);
            this.pointer.GetComponent<MeshRenderer>().material.color = this.color;
        }

        // Centring at half the length keeps the beam's near end at the holder.
        this.pointer.transform.localPosition = new Vector3(0f, 0f, dist / 2f);

        if (hideWhenNothing) {
            // Shows the first child only while touching UI and active.
            this.transform.GetChild(0).gameObject.SetActive(this.previousContact != null && this.active);
        }
    }

    public bool hideWhenNothing = false;

}
