/*
 * Fills three label and check-sprite slots with the first three active missions from the
 * MissionsController. Other code must call UpdateDisplay to refresh it, and slots without a
 * matching mission keep their previous content.
 */
using UnityEngine;

/// <summary>
/// The false argument makes any use of this class a compiler warning rather than an error.
/// </summary>
[System.Obsolete ("To check: Is this class outdated? I think it is replaced by PanelMissionElements and not used anymore.", false)]
public class NGUIMissionsPanel : MonoBehaviour {
	public UILabel labelMission1;
	public UILabel labelMission2;
	public UILabel labelMission3;
	
	public UISprite spriteCheckMission1;
	public UISprite spriteCheckMission2;
	public UISprite spriteCheckMission3;

    public void UpdateDisplay() {
        MissionsController missionController = GameController.Instance.MissionsController;
        
        if (missionController.CurrentActiveMissions != null) {           
            FillNGUIWithMission(0, labelMission1, spriteCheckMission1);
            FillNGUIWithMission(1, labelMission2, spriteCheckMission2);
            FillNGUIWithMission(2, labelMission3, spriteCheckMission3);
        }
    }


    private void FillNGUIWithMission(int missionIndex, UILabel labelMission, UISprite spriteCheckMission) {
        MissionsController missionController = GameController.Instance.MissionsController;

        // Slot indices at or past the number of active missions are left unchanged; the check
        // sprite is shown exactly when that mission is achieved.
        if (missionController.CurrentActiveMissions.Count > missionIndex) {
			labelMission.text = missionController.CurrentActiveMissions[missionIndex].GetLocalizedDescription();
			spriteCheckMission.gameObject.SetActive(missionController.CurrentActiveMissions[missionIndex].IsAchieved);
        }
    }
}
