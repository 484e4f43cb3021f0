using UnityEngine;

// Base of the game's cameras: Unity's messages are forwarded to overridable hooks.
public abstract class AbstractGameCamera : MonoBehaviour
{
    protected static readonly Logger log = new Logger(typeof(AbstractGameCamera));

    public Camera Camera
    {
        get { return GetComponent<Camera>(); }
    }

    public void Awake()
    {
        OnAwake();
    }

    public void Start()
    {
        OnStart();
    }

    public void Update()
    {
        OnUpdate();
    }

    public void LateUpdate()
    {
        OnLateUpdate();
    }

    public void FixedUpdate()
    {
        OnFixedUpdate();
    }

    public void OnGUI()
    {
        OnGUICustom();
    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void OnLateUpdate()
    {
    }

    protected virtual void OnFixedUpdate()
    {
    }

    protected virtual void OnGUICustom()
    {
    }

    // Called by CameraController when this camera becomes the current one.
    public virtual void OnCameraEnabled()
    {
    }

    // Called by CameraController when a timed transition towards this camera begins.
    public virtual void OnCameraTransitionToStarted()
    {
    }
}
