/*
 * On Awake, logs a warning with the object's path and hands the sibling UILabel to
 * GameController's auto font-switch list. It then destroys itself, so it acts once per object.
 */
using UnityEngine;

public class UILabelFontswitch : MonoBehaviour
{
    public void Awake()
    {
        // DEBUG: Getting full game object path into the message console for debugging purposes
        string parentNames = string.Empty;
        // Path example: an object 'title' under 'panel' under 'root' gives 'root/panel/title';
        // ancestors above the grandparent are left out.
        Transform parentTransform = transform.parent;
        if (parentTransform != null)
        {
            parentNames = parentTransform.name + "/";
            if (parentTransform.parent != null)
            {
                parentNames = parentTransform.parent.name + "/" + parentNames;
            }
        }
        log.Warn(Logger.User.Juergen, "UILabelFontswitch may be outdated! Found on gameobject '" + parentNames + gameObject.name + "'");

        UILabel label = GetComponent<UILabel>();
        if (label != null)
        {
            GameController.AddLabelToAutoFontswitchList(label);
        }
        else
        {
            log.Warn(Logger.User.Juergen, "Cannot perform fontswitch on gameobject '" + this.name + "' because it doesn't contain a UILabel component.");
        }

        // Only this component is destroyed; the label and the game object stay.
        Destroy(this);
    }

    private static readonly Logger log = new Logger(typeof(UILabelFontswitch));
}
