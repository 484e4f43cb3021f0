/*
 * Tutorial lesson that triggers when an inspector-set transform lies just ahead of the character,
 * and points the hint at that transform.
 */
using UnityEngine;

[System.Serializable]
public class LessonGenericAtPosition: AbstractTutorialLesson
{
	public Transform lessonPositionTransform;
	
	public override DisplayMode TutorialDisplayMode {
		get {
			return DisplayMode.WorldSpaceRefTransform;
		}
	}
	
	protected override bool OnCheckShowLesson()
	{
		bool ret = false;
		if (this.LevelController != null) {
			Vector3 charPos = this.LevelController.GameCharacter.transform.position;
			Vector3 lessonPos = this.lessonPositionTransform.position;
			// The window is strictly 2 to 8 units ahead on x: with the character at x 10,
			// positions between 12 and 18 qualify.
			if (lessonPos.x > charPos.x + 2 && lessonPos.x < charPos.x + 8) {
				this.TutorialReferenceTransform = lessonPositionTransform;
				ret = true;
			}
		}
		
		return ret;
	}
}
