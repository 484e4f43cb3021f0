/*
 * Tutorial lesson that triggers when the displayed fuel is low but not empty, and places the hint
 * at a fixed screen position.
 */
using UnityEngine;

[System.Serializable]
public class LessonLowFuel: AbstractTutorialLesson
{
	public override DisplayMode TutorialDisplayMode {
		get {
			return DisplayMode.ScreenSpaceVector2;
		}
	}
	
	protected override bool OnCheckShowLesson()
	{
		bool ret = false;
		if (this.LevelController != null) {
			float fuelValue = this.LevelController.GameCharacter.FuelDisplayValue;
			// Both bounds are exclusive: 0.2 triggers, while 0.3 and 0.005 do not.
			if (fuelValue < 0.3f && fuelValue > 0.01f) {
				this.TutorialScreenPos = new Vector2(0.42f, 0.95f);
				ret = true;
			}
		}
		
		return ret;
	}
}
