/*
 * Triggers the ButtonController on the same object when a given OUYA controller key is pressed,
 * and shows that key's icon. Awake copies the icon's atlas and sprite name from the
 * GameController's OUYAButtonSprites lookup. Update polls the current player's button each frame
 * and fires only when the button goes from released to pressed.
 */
using UnityEngine;

public class OUYAButtonController : MonoBehaviour {
    protected static readonly Logger log = new Logger(typeof(OUYAButtonController));

    public UISprite ouyaButtonSprite;
    public OuyaSDK.KeyEnum ouyaKey = OuyaSDK.KeyEnum.BUTTON_A;
    private ButtonController ButtonController { get; set; }

    private bool IsButtonPressed { get; set; }
    
    public void Awake() {
        IsButtonPressed = false;
        if (GameController.Instance != null) {
            if (ouyaButtonSprite != null) {
                UISprite keySprite = GameController.Instance.ouyaButtonSprites.GetSpriteForKey(ouyaKey);
                ouyaButtonSprite.atlas = keySprite.atlas;
                ouyaButtonSprite.spriteName = keySprite.spriteName;
            }

            ButtonController = GetComponent<ButtonController>();
            if (ButtonController == null) {
                log.Error(Logger.User.Fendario, "ButtonController == null. Make sure the gameObject contains a ButtonController component.");
            }
        }
    }

    
    public void OnEnable() {
        // Treating the key as held on enable means a press that is still down when the object
        // appears does not fire; the key must be released first.
        IsButtonPressed = true;
    }


    private void Update() {
        OuyaSDK.OuyaPlayer player = OuyaInputTools.currentPlayerId;
        bool isButtonPressed = OuyaInputTools.GetButton(player, ouyaKey);
        // Fires once per press: holding the key fires only on the first frame, and a release
        // re-arms it.
        if (isButtonPressed) {
            if (IsButtonPressed == false) {
                IsButtonPressed = true;
                HandleButtonEvent(player, ouyaKey, OuyaSDK.InputAction.KeyDown);
            }
        } else {
            IsButtonPressed = false;
        }
        
    }


    private void HandleButtonEvent(OuyaSDK.OuyaPlayer player, OuyaSDK.KeyEnum button, OuyaSDK.InputAction buttonState) {
        // The up function is preferred, and the down function is used only when no up function is
        // assigned, the same order as NGUIControllerNavigation.ClickSelectedElement.
        if (button == ouyaKey && ButtonController != null && buttonState == OuyaSDK.InputAction.KeyDown) {
            if (ButtonController.functionButtonUp != null) {
                ButtonController.SendButtonUpEvent();
            } else if (ButtonController.functionButtonDown != null) {
                ButtonController.SendButtonDownEvent();
            }
        }
    }

}
