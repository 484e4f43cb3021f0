using UnityEngine;

/// <summary>
/// Class that handles the balloons to start pulling the crates up
/// </summary>
public class Balloon : AbstractJumppad {

    #region Constants

    /// <summary>
    /// The speed the balloon raises up
    /// </summary>
    private const float flyUpVelocity = 7f;

    /// <summary>
    /// The time the balloon flies up before it gets disabled
    /// </summary>
    private const float flyUpTimeTilDisable = 10f;

    #endregion Constants

    #region Properties


    protected override GameItems GameItem {
        get { return GameItems.Balloon; }
    }

    /// <summary>
    /// True, if the balloon should fly up
    /// </summary>
    private bool FlyingUp { get; set; }

    /// <summary>
    /// The transform of the balloon
    /// </summary>
    private Transform BalloonTransform { get; set; }

    /// <summary>
    /// The time the balloon has been flying up
    /// </summary>
    private float FlyUpTime { get; set; }

    /// <summary>
    /// True, if the lemming has hit a balloon crate
    /// </summary>
    private bool LemmingHitBalloonCrate { get; set; }

    #endregion Properties

    #region Unity lifecycle

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    public void Start() {
        // Start resets every flag, so a balloon that was exploded or flown away starts again as
        // neither flying nor hit.
        FlyingUp = false;
        BalloonTransform = this.transform;
        FlyUpTime = 0;
        LemmingHitBalloonCrate = false;
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    public void Update() {
        if (FlyingUp) {
            // Rises at 7 units per second; at 60 frames per second that is about 0.117 units per
            // frame.
            BalloonTransform.position += Vector3.up * Time.deltaTime * flyUpVelocity;
            FlyUpTime += Time.deltaTime;

            // After 10 seconds of rising the balloon stops updating and loses its colliders, so it
            // no longer triggers anything while it is far above the track.
            if (this.FlyUpTime > flyUpTimeTilDisable) {
                this.enabled = false;
                this.DisableColliders();
            }
        }
    }

    #endregion Unity lifecycle

    #region Public methods

    /// <summary>
    /// Lets the balloon explode
    /// </summary>
    public void StartExplode() {
        // The flag makes exploding and flying up mutually exclusive and one-shot: whichever runs
        // first wins, and later calls do nothing.
        if (!LemmingHitBalloonCrate) {
            // Get rid of the joint
            this.BreakJoint();

            // Disable the balloon mesh
            this.renderer.enabled = false;
            // Disabling the script stops Update, so a balloon that already started flying up
            // freezes in place once it explodes.
            this.enabled = false;

            this.LemmingHitBalloonCrate = true;
            this.DisableColliders();
        }
    }

    /// <summary>
    /// Starts to fly the balloon up, until the lemming hit the crate
    /// </summary>
    public void StartFlyUp() {
        // Called by the crate when it breaks; breaking the joint frees the balloon, and the
        // kinematic rigidbody keeps physics from pulling it back while Update moves it upward.
        if (!LemmingHitBalloonCrate) {
            this.FlyingUp = true;
            this.BreakJoint();
            this.rigidbody.isKinematic = true;

            LemmingHitBalloonCrate = true;
        }
    }

    #endregion Public methods

    #region Private and internal methods

    /// <summary>
    /// Remove the parent joint
    /// </summary>
    private void BreakJoint() {
        // Destroy is deferred to the end of the frame, so the joint still exists for the rest of
        // this frame.
        if (this.hingeJoint != null) {
            GameObject.Destroy(this.hingeJoint);
        }
    }

    #endregion Private and internal methods

    protected override void OnTriggerEnterCustom(Collider other) {
        if (other.tag == ElementConstants.LEMMING) {
            AudioController.Play("level_picked_up_balloon");
            StartExplode();
        }
    }

    /// <summary>
    /// Disables the colliders on the balloon and all of its children, so no further trigger can
    /// reach StartExplode.
    /// </summary>
    private void DisableColliders() {
        Collider[] colliders = this.GetComponentsInChildren<Collider>();
        if (colliders != null && colliders.Length > 0) {
            
            foreach (var item in colliders) {
                item.enabled = false;
            }
        }
    }
}
