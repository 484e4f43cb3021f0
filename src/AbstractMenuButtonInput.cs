/*
 * Turns polled input into discrete menu actions: the owner calls Update every frame, the
 * subclass's OnUpdate reads its devices, and RaiseButtonEvent passes each action to the
 * OnButtonDown subscribers. One subclass reads controller sticks and buttons through
 * OuyaInputTools; the other reads Unity Input axes and keys. Both keep a pressed flag per action,
 * so a held stick or button fires once until it is released.
 */
using UnityEngine;

// Menu input source, polled by its owner through Update; each press of a menu action is raised once
// through OnButtonDown.
public abstract class AbstractMenuButtonInput
{
    public enum MenuInputAction
    {
        Left,
        Right,
        Up,
        Down,
        Enter,
        EnterSecondary,
        Back
    }

    public delegate void MenuInputActionDelegate(MenuInputAction inputAction);

    public event MenuInputActionDelegate OnButtonDown;

    protected static readonly Logger log = new Logger(typeof(AbstractMenuButtonInput));

    public void Update()
    {
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
    }

    /// <summary>
    /// With no subscribers, the action is dropped.
    /// </summary>
    protected void RaiseButtonEvent(MenuInputAction inputAction)
    {
        if (OnButtonDown != null)
        {
            OnButtonDown(inputAction);
        }
    }
}

public class OuyaUnityMenuButtonInput : AbstractMenuButtonInput
{
    public OuyaUnityMenuButtonInput()
        : base()
    {
        // Both dictionaries get an entry for every action, so the indexers below always find their
        // key.
        IsButtonPressed = new System.Collections.Generic.Dictionary<MenuInputAction, bool>();
        InputActionsCurrentFrame = new System.Collections.Generic.Dictionary<MenuInputAction, bool>();

        foreach(MenuInputAction action in System.Enum.GetValues(typeof(MenuInputAction)))
        {
            IsButtonPressed.Add(action, false);
            InputActionsCurrentFrame.Add(action, false);
        }
    }

    private System.Collections.Generic.Dictionary<MenuInputAction, bool> IsButtonPressed { get; set; }
    private System.Collections.Generic.Dictionary<MenuInputAction, bool> InputActionsCurrentFrame { get; set; }

    /// <summary>
    /// First clears the flags for this frame, then lets every source set them, then releases only
    /// the actions that no source held. Both sticks and the d-pad map onto the same actions, so
    /// while any one of them is held, pressing another does not fire again.
    /// </summary>
    protected override void OnUpdate()
    {
        foreach(MenuInputAction action in System.Enum.GetValues(typeof(MenuInputAction)))
        {
            InputActionsCurrentFrame[action] = false;
        }

        HandleAxis("RX", MenuInputAction.Left, MenuInputAction.Right);
        HandleAxis("LX", MenuInputAction.Left, MenuInputAction.Right);
        HandleAxis("RY", MenuInputAction.Down, MenuInputAction.Up);
        HandleAxis("LY", MenuInputAction.Down, MenuInputAction.Up);

        HandleButton(OuyaSDK.KeyEnum.BUTTON_O, MenuInputAction.Enter);
        HandleButton(OuyaSDK.KeyEnum.BUTTON_U, MenuInputAction.EnterSecondary);
        HandleButton(OuyaSDK.KeyEnum.BUTTON_A, MenuInputAction.Back);

        HandleButton(OuyaSDK.KeyEnum.BUTTON_DPAD_RIGHT, MenuInputAction.Right);
        HandleButton(OuyaSDK.KeyEnum.BUTTON_DPAD_UP, MenuInputAction.Up);
        HandleButton(OuyaSDK.KeyEnum.BUTTON_DPAD_LEFT, MenuInputAction.Left);
        HandleButton(OuyaSDK.KeyEnum.BUTTON_DPAD_DOWN, MenuInputAction.Down);

        foreach (MenuInputAction action in System.Enum.GetValues(typeof(MenuInputAction)))
        {
            if (!InputActionsCurrentFrame[action])
            {
                IsButtonPressed[action] = false;
            }
        }
    }

    /// <summary>
    /// Checks the positive direction first, then the negative one.
    /// </summary>
    private void HandleAxis(string axisName, MenuInputAction buttonNegative, MenuInputAction buttonPositive)
    {
        this.HandleAxis(axisName, 1.0f, buttonPositive);
        this.HandleAxis(axisName, -1.0f, buttonNegative);
    }

    private void HandleAxis(string axisName, float axisMultiplier, MenuInputAction inputAction)
    {
        if(!Mathf.Approximately(axisMultiplier, 1.0f) && !Mathf.Approximately(axisMultiplier, -1.0f))
        {
            log.Error(Logger.User.Fendario, "axisMultiplier must be either 1 or -1");
        }

        float axisValue = OuyaInputTools.GetAxis(axisName, OuyaInputTools.currentPlayerId);
        // Example: LX at -0.5 with multiplier -1 gives 0.5, which is above 0.35, so Left fires.
        if (axisMultiplier * axisValue > 0.35f)
        {
            if (!IsButtonPressed[inputAction])
            {
                this.RaiseButtonEvent(inputAction);
            }
            IsButtonPressed[inputAction] = true;
            InputActionsCurrentFrame[inputAction] = true;
        }
    }

    private void HandleButton(OuyaSDK.KeyEnum keyEnumButton, MenuInputAction inputAction)
    {
        if (OuyaInputTools.GetButton(OuyaInputTools.currentPlayerId, keyEnumButton))
        {
            if (!IsButtonPressed[inputAction])
            {
                this.RaiseButtonEvent(inputAction);
            }
            IsButtonPressed[inputAction] = true;
            InputActionsCurrentFrame[inputAction] = true;
        }
    }    
}

/// <summary>
/// Release is tracked per axis check rather than per frame: dropping back under the threshold
/// clears the flag at once.
/// </summary>
public class UnityMenuButtonInput : AbstractMenuButtonInput
{
    public UnityMenuButtonInput()
        : base()
    {
        IsButtonPressed = new System.Collections.Generic.Dictionary<MenuInputAction, bool>();

        foreach (MenuInputAction action in System.Enum.GetValues(typeof(MenuInputAction)))
        {
            IsButtonPressed.Add(action, false);
        }
    }

    private System.Collections.Generic.Dictionary<MenuInputAction, bool> IsButtonPressed { get; set; }

    protected override void OnUpdate()
    {
        HandleAxis("Horizontal", MenuInputAction.Left, MenuInputAction.Right);
        HandleAxis("Vertical", MenuInputAction.Down, MenuInputAction.Up);
       
        // Only the positive direction of these axes is read.
        HandleAxis("Fire2", 1.0f, MenuInputAction.Enter);
        HandleAxis("Fire3", 1.0f, MenuInputAction.Back);

        // GetKeyDown is true only on the frame a key goes down, so these keys need no pressed
        // flag.
        if (Input.GetKeyDown(KeyCode.Return))
        {
            this.RaiseButtonEvent(MenuInputAction.Enter);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.RaiseButtonEvent(MenuInputAction.Back);
        }
        if (Input.GetKeyDown(KeyCode.U))
        {
            this.RaiseButtonEvent(MenuInputAction.EnterSecondary);
        }
    }

    private void HandleAxis(string axisName, MenuInputAction buttonNegative, MenuInputAction buttonPositive)
    {
        this.HandleAxis(axisName, 1.0f, buttonPositive);
        this.HandleAxis(axisName, -1.0f, buttonNegative);
    }

    private void HandleAxis(string axisName, float axisMultiplier, MenuInputAction inputAction)
    {
        if(!Mathf.Approximately(axisMultiplier, 1.0f) && !Mathf.Approximately(axisMultiplier, -1.0f))
        {
            log.Error(Logger.User.Fendario, "axisMultiplier must be either 1 or -1");
        }

        // Example: a raw Horizontal value of -1 gives 1 for the negative call, raising Left once;
        // the Right check clears its own flag in the same frame.
        if (axisMultiplier * Input.GetAxisRaw(axisName) > 0.1f)
        {
            if (!IsButtonPressed[inputAction])
            {
                IsButtonPressed[inputAction] = true;
                this.RaiseButtonEvent(inputAction);
            }
        }
        else
        {
            IsButtonPressed[inputAction] = false;
        }
    }
}
