/*
 * Lets a hand-held VR pointer pick blood parts by ray and "shoot" them through the human view,
 * with no projectile spawned. Each frame while held, Update hides the cell beam when the UI laser
 * is touching UI and recolours the beam by what the ray hits. A fully pressed trigger then calls
 * doShoot, which spends a charge from State and starts a cooldown. Two flags, canShoot and
 * reloading, are set by shooting and reloading and cleared by calls timed with Invoke, and they
 * decide whether the next shot or reload may start.
 */
using LD38;
using UnityEngine;
using Valve.VR;
using Valve.VR.InteractionSystem;

[RequireComponent(typeof(Interactable))]
public class BloodCellPointer : MonoBehaviour {
    public LaserUiPointer pointerUi;
    public GameObject cellPointer;

    public GameObject prefab;

    public Transform shootPos;

    /// <summary>
    /// Tuning values; of these only shootTime, bulletCount and reloadTime are read by this class.
    /// </summary>
    [System.Serializable]
    public class Config {
        public float shootTime = 0.25f;
        public float initialVel = 1.0f;
        public int bulletCount = 1;
        public float reloadTime = 1.0f;
    }

    /// <summary>
    /// Charge counter; Reset must run before Reload or Shoot, because both read the config it
    /// stores.
    /// </summary>
    [System.Serializable]
    public class State {
        Config _config;
        public int bulletInCharger;

        public void Reset(Config config) {
            _config = config;
            bulletInCharger = _config.bulletCount;
        }

        public void Reload() {
            bulletInCharger = _config.bulletCount;
        }

        /// <summary>
        /// Spends one charge if any is left; with bulletCount 3 this returns true three times and
        /// then false until Reload.
        /// </summary>
        public bool Shoot() {
            if (isEmpty()) {
                return false;
            }
            bulletInCharger--;
            return true;
        }

        public bool isEmpty() {
            return bulletInCharger <= 0;
        }
    }

    public Config config = new Config();
    public State state = new State();

    /// <summary>
    /// Read as an analog axis, so a shot needs the trigger fully pressed to 1.0, not half-way.
    /// </summary>
    public SteamVR_Action_Single actionShoot = SteamVR_Input.GetAction<SteamVR_Action_Single>("buggy", "Throttle");
    public SteamVR_Action_Vibration hapticAction = SteamVR_Input.GetAction<SteamVR_Action_Vibration>("Haptic");


    /// <summary>
    /// Turns a duration in microseconds into seconds and uses its inverse as the frequency: 1000 µs
    /// gives 0.001 s at 1000 Hz.
    /// </summary>
    public void TriggerHapticPulse(ushort microSecondsDuration) {
        float seconds = microSecondsDuration / 1000000f;
        // Vibrates the hand that holds the pointer.
        hapticAction.Execute(0, seconds, 1.0f / seconds, 1.0f, interactable.attachedToHand.handType);
    }

    void Start() {
        interactable = GetComponent<Interactable>();

        state.Reset(config);
    }

    Vector3 oldPosition;
    Quaternion oldRotation;

    private float attachTime;
    bool canShoot = true;

    Hand.AttachmentFlags attachmentFlags = Hand.defaultAttachmentFlags &
                                                    ~Hand.AttachmentFlags.SnapOnAttach &
                                                    ~Hand.AttachmentFlags.DetachOthers;

    /// <summary>
    /// Does nothing unless held. A shot and an automatic reload are exclusive in one frame, so an
    /// empty charger refills only on a frame with no shot attempt.
    /// </summary>
    void Update() {
        bool isInUiZone = true;

        if (interactable.attachedToHand) {
            if(pointerUi != null && cellPointer != null) {
                // isInUiZone ends up true when the UI laser is not touching UI, and it stays true
                // when either reference is unset.
                isInUiZone = !pointerUi.isInUiContact();
                cellPointer.SetActive(isInUiZone);
            }
            BloodPart collidedBloodPart = detectCellCollision();
            colorizePointer(collidedBloodPart == null);

            float value = actionShoot.GetAxis(interactable.attachedToHand.handType);
            // A shot needs all four: full trigger, a blood part under the ray, no UI contact and
            // no running cooldown or reload.
            if (value >= 1.0f && collidedBloodPart != null && isInUiZone && canShoot) {
                doShoot(collidedBloodPart);
            }
            else if(state.isEmpty() && !reloading) {
                reload();
            }
        }
    }

    public Color colorEmpty = Color.white;
    public Color colorFocus = Color.blue;
    /// <summary>
    /// The argument is true when nothing was hit, giving colorEmpty; a hit blood part gives
    /// colorFocus on both ends of the line.
    /// </summary>
    private void colorizePointer(bool empty) {
        LineRenderer line = cellPointer.GetComponentInChildren<LineRenderer>();
        line.startColor = empty ? colorEmpty : colorFocus;
        line.endColor = line.startColor;
    }

    /// <summary>
    /// Casts up to 1000 units from shootPos against the human view's blood-part mask, and returns
    /// the BloodPart on the hit collider itself or null.
    /// </summary>
    private BloodPart detectCellCollision() {

        RaycastHit hit;
        Ray ray = new Ray(shootPos.position, shootPos.forward);

        if (Physics.Raycast(ray, out hit, 1000.0f, GameView.Instance.humanView.maskBloodPart)) {
            BloodPart p = hit.collider.GetComponent<BloodPart>();
            if (p != null) {
                return p;
            }
        }
        return null;
    }

    bool reloading;

    public Lormerex.Fx.FxModel fxShoot = new Lormerex.Fx.FxModel();

    /// <summary>
    /// A successful charge clicks the part and blocks shooting for shootTime seconds; an empty
    /// charger starts a reload unless one is already running.
    /// </summary>
    private void doShoot(BloodPart pointedBloodPart) {

        if (state.Shoot()) {
            TriggerHapticPulse(1000);
            clickBloodPart(pointedBloodPart);
            canShoot = false;
            this.Invoke("canShootNow", config.shootTime);
        }
        else if (!reloading) {
            reload();
        }
    }

    public Lormerex.Fx.FxModel fxReload = new Lormerex.Fx.FxModel();
    /// <summary>
    /// Blocks shooting until reloadFinish runs reloadTime seconds later.
    /// </summary>
    private void reload() {
        canShoot = false;
        reloading = true;
        this.Invoke("reloadFinish", config.reloadTime);
    }

    private void canShootNow() {
        canShoot = true;
    }
    /// <summary>
    /// Clears both flags and refills the charger, ending the reload and any cooldown at once.
    /// </summary>
    private void reloadFinish() {
        canShoot = true;
        reloading = false;
        state.Reload();
    }

    public void clickBloodPart(BloodPart p) {
        GameView.Instance.humanView.clickBloodPart(p);
    }

    /// <summary>
    /// Hands the UI laser to whichever hand grabbed the pointer so it reads that hand's input.
    /// </summary>
    void OnAttachedToHand(Hand hand) {
        attachTime = Time.time;

        if (pointerUi != null) {
            pointerUi.inputSource = hand.handType;
            pointerUi.active = true;
        }

    }

    void OnDetachedFromHand(Hand hand) {

        if (pointerUi != null) {
            pointerUi.active = false;
        }

    }

    private Interactable interactable;

    void HandAttachedUpdate(Hand hand) {

    }

    void OnHandFocusAcquired(Hand hand) {

    }

    void OnHandFocusLost(Hand hand) {

    }
}
