/*
 * Runs a hand-held VR gun that fires pooled bullet objects from a muzzle transform. While the gun
 * is held, Update first starts an automatic reload when the charger is empty. It then holds fire
 * during cooldown, while the UI laser touches UI, or while the player is stunned. doShoot spends a
 * charge from State, places and launches a pooled BulletCell, plays effects and haptics, and
 * starts a cooldown timed with Invoke. Bullets come back through notifyDestroyBullet, which
 * deactivates them and stores them in the pool. An optional visor camera renders into a texture
 * shown on a renderer, and the texture is released in OnDestroy.
 */
using LD38;
using UnityEngine;
using Valve.VR;
using Valve.VR.Extras;
using Valve.VR.InteractionSystem;

[RequireComponent(typeof(Interactable))]
public class Gun : MonoBehaviour {
    public Transform shootPos;

    /// <summary>
    /// Built in Start, so any value set through the inspector is replaced.
    /// </summary>
    [SerializeField]
    private ObjectPool<BulletCell> poolBullet;
    public BulletCell prefab;

    public ParticleSystem psMuzzle;

    /// <summary>
    /// Haptic settings passed as they are to the holding hand's TriggerHapticPulse on each shot.
    /// </summary>
    [System.Serializable]
    public class HapticFeedback {
        public float durationSec = 0.1f;
        public float frequency = 1.0f;
        public float amplitude = 1.0f;
    }

    [System.Serializable]
    public class Config {
        public float shootTime = 0.25f;
        public float initialVel = 1.0f;
        public int bulletCount = 1;
        public float reloadTime = 1.0f;
    }

    /// <summary>
    /// Charger logic matching the pointer's: Reset stores the config and fills the charger, Shoot
    /// decrements until zero.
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
    /// A boolean state, so holding the button keeps firing once per cooldown; with shootTime 0.25
    /// that is up to four shots a second while charges last.
    /// </summary>
    public SteamVR_Action_Boolean actionShoot = SteamVR_Input.GetAction<SteamVR_Action_Boolean>("default", "Fire");
    public SteamVR_Action_Vibration hapticAction = SteamVR_Input.GetAction<SteamVR_Action_Vibration>("Haptic");
    public HapticFeedback hapticConfig = new HapticFeedback();

    private void triggerHaptic(Hand hand, HapticFeedback act) {
        hand.TriggerHapticPulse(act.durationSec, act.frequency, act.amplitude);
    }

    void Start() {
        interactable = GetComponent<Interactable>();

        state.Reset(config);

        // Starts empty; the factory instantiates the prefab inactive, and doShoot activates each
        // bullet after taking it from the pool.
        poolBullet = new ObjectPool<BulletCell>(0, () => {
            BulletCell b = Instantiate(prefab);
            b.gameObject.SetActive(false);
            return b;
        });

        // Only when both camera and renderer are set: the camera draws into a 256×256 texture with
        // an 8-bit depth buffer, and that texture becomes the renderer's main texture.
        if (this.visorCamera != null && this.visorSprite != null) {
            visorTexture = new RenderTexture(256, 256, 8);
            this.visorCamera.targetTexture = visorTexture;
            visorSprite.material.mainTexture = visorTexture;
        }
    }

    RenderTexture visorTexture;

    void OnDestroy() {
        // The visor texture is freed with the gun.
        if (visorTexture != null) Destroy(visorTexture);
    }

    Vector3 oldPosition;
    Quaternion oldRotation;

    private float attachTime;
    bool canShoot = true;

    public Interactable Interactable { get { return interactable; } }

    public Lormerex.Fx.FxModel fxShootFlash = new Lormerex.Fx.FxModel();
    public Lormerex.Fx.FxModel fxShoot = new Lormerex.Fx.FxModel();

    Hand.AttachmentFlags attachmentFlags = Hand.defaultAttachmentFlags &
                                                    ~Hand.AttachmentFlags.SnapOnAttach &
                                                    ~Hand.AttachmentFlags.DetachOthers;

    /// <summary>
    /// The ray view is shown only while the UI laser touches UI, which is exactly when firing is
    /// held.
    /// </summary>
    void Update() {
        if (interactable.attachedToHand) {
            if (pointerUi != null) {
                isShootingOnUi = pointerUi.isInUiContact();
                if (pointerUiRayView != null) {
                    pointerUiRayView.SetActive(isShootingOnUi);
                }
            }
            // Placed before the early return so an empty gun still reloads while aimed at UI or
            // while stunned.
            if (this.state.isEmpty() && !reloading) {
                reload();
            }

            if (!canShoot || (pointerUi != null && isShootingOnUi) || GameView.Instance.humanView.isPlayerStunned) {
                return;
            }

            // Cached for doShoot, which needs the holding hand for haptics.
            hand = interactable.attachedToHand;
            if (actionShoot.GetState(hand.handType)) {
                doShoot();
            }
        }
    }

    /// <summary>
    /// With the default bulletCount of 1, each shot empties the charger, so the next Update starts
    /// a reloadTime reload.
    /// </summary>
    private void doShoot() {
        if (state.Shoot()) {
            BulletCell b = poolBullet.Get();
            // Links the bullet to this gun so it can be handed back through notifyDestroyBullet.
            b.parent = this;
            GameObject bullet = b.gameObject;
            bullet.SetActive(true);
            bullet.transform.position = shootPos.position;
            bullet.transform.rotation = shootPos.rotation;
            Rigidbody rb = bullet.GetComponent<Rigidbody>();
            if (rb != null) {
                rb.velocity = shootPos.forward * config.initialVel;
            }
            // Recorded after the move to the muzzle, so the starting point is the muzzle position.
            b.setStartingPosition(bullet.transform.position);

            fxShoot.trigger(shootPos.position, shootPos.rotation);
            fxShootFlash.trigger(shootPos.position, shootPos.rotation);

            if (psMuzzle != null) {
                psMuzzle.Emit(10);
            }

            // Clears pending Invoke calls on this component before scheduling the cooldown, so the
            // cooldown timer is the only one pending.
            CancelInvoke();
            canShoot = false;
            this.Invoke("canShootNow", config.shootTime);
            triggerHaptic(hand, hapticConfig);
        }
        else if(!reloading) {
            reload();
        }
    }
    public Lormerex.Fx.FxModel fxReload = new Lormerex.Fx.FxModel();
    /// <summary>
    /// Blocks firing for reloadTime seconds and plays the reload effect at the gun's position.
    /// </summary>
    private void reload() {
        canShoot = false;
        reloading = true;
        this.Invoke("reloadFinish", config.reloadTime);

        fxReload.trigger(transform.position);
    }
    bool reloading;

    /// <summary>
    /// Ignores null; otherwise hides the bullet and stores it so a later Get can reuse it.
    /// </summary>
    public void notifyDestroyBullet(BulletCell bullet) {
        if (bullet == null) return;
        bullet.gameObject.SetActive(false);
        poolBullet.Store(bullet);
    }

    private void canShootNow() {
        canShoot = true;
    }
    /// <summary>
    /// Clears both flags and refills the charger.
    /// </summary>
    private void reloadFinish() {
        canShoot = true;
        reloading = false;
        state.Reload();
    }

    /// <summary>
    /// Switches off the hand's own SteamVR laser while the gun is held, so only the gun's UI laser,
    /// driven by this hand, is active.
    /// </summary>
    void OnAttachedToHand(Hand hand) {
        attachTime = Time.time;

        SteamVR_LaserPointer lp = hand.GetComponentInChildren<SteamVR_LaserPointer>();
        if (lp != null) {
            lp.active = false;
        }

        if (pointerUi != null) {
            pointerUi.inputSource = hand.handType;
            pointerUi.active = true;
        }
    }

    /// <summary>
    /// Gives the hand its own laser back and deactivates the gun's UI laser.
    /// </summary>
    void OnDetachedFromHand(Hand hand) {

        SteamVR_LaserPointer lp = hand.GetComponentInChildren<SteamVR_LaserPointer>();
        if (lp != null) {
            lp.active = true;
        }

        if (pointerUi != null) {
            pointerUi.active = false;
        }
    }

    Valve.VR.InteractionSystem.Interactable interactable;
    public LaserUiPointer pointerUi;

    public GameObject pointerUiRayView;

    bool isShootingOnUi;
    Hand hand;

    public Camera visorCamera;
    public Renderer visorSprite;

    void HandAttachedUpdate(Hand hand) {
    }

    void OnHandFocusAcquired(Hand hand) {

    }

    void OnHandFocusLost(Hand hand) {

    }
}
