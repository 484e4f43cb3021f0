/*
 * Toy box goodie that, when purchased, tells the missions controller to skip the mission at index
 * missionNr. Its getters always report not purchased and not active, whatever value is set. Its
 * description is the localised text of that mission.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ToyBoxItemSkipMission : AbstractToyBoxItem
{
	public int missionNr;
	
	public ToyBoxItemSkipMission()
		: base(ToyBoxCategory.Goodies, false)
	{
	}
	
	public override bool IsPurchased
	{
		get
		{
			return false;
		}
		set
		{
			base.IsPurchased = value;
		}
	}
	
	public override bool CurrentlyActiveInGame
	{
		get
		{
			return false;
		}
		set
		{
			base.CurrentlyActiveInGame = value;
		}
	}

	public override string DynamicDescription
	{
		get
		{
			List<AbstractMission> allMissions = GameController.Instance.MissionsController.CurrentActiveMissions;
			
			// An index past the end of the active missions gives an empty description, e.g.
			// missionNr 3 with three active missions.
			if (allMissions.Count > missionNr) {
				return allMissions[missionNr].GetLocalizedDescription();
			}
			
			return string.Empty;
		}
	}

	public override void Equip()
	{
	}

	public override void OnPurchased()
	{
		GameController.Instance.MissionsController.SkipMission(missionNr);
	}
	
}
