/*
 * When the object starts, replaces the text of its legacy GUIText with the localized string for
 * locaCode, and logs a warning if it has no GUIText.
 */
using UnityEngine;

public class GUITextLocalizer : MonoBehaviour
{
	public string locaCode = string.Empty;
	
	private static readonly Logger log = new Logger(typeof(GUITextLocalizer));
	
	public void Start()
	{
		if (this.guiText != null)
		{
			this.guiText.text = Loca.Get(this.locaCode);
		}
		else
		{
			log.Warn(Logger.User.Juergen, "Cannot localize text on gameobject '" + this.name + "' because it doesn't contain a guiText component.");
		}
	}
}
