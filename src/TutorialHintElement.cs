/*
 * Hint widget whose label text is set through SetHintText; it disables itself in Awake, which
 * stops its Unity update callbacks.
 */
using UnityEngine;

public class TutorialHintElement: MonoBehaviour
{
	private static readonly Logger log = new Logger(typeof(TutorialHintElement));
	
	public UILabel labelHint;
	
	public void Awake()
	{
		this.enabled = false;
	}
	
	public void SetHintText(string hintText)
	{
		if (this.labelHint != null) {
			this.labelHint.text = hintText;
		}
		else {
			log.Error(Logger.User.Fendario, "labelHint == null");
		}
	}
}
