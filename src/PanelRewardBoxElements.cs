/*
 * Runs the two-box reward screen shown for a level-up or for five mission stars. The right box is
 * cloned from the left at initialization. On each entry both boxes reset and the left accepts
 * hits; opening the left enables the right. Once both have stayed open for 2.5 seconds, the panel
 * changes to the finished state. The entry parameter carries the RewardReason that picks which
 * heading elements show.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelRewardBoxElements : AbstractPanelDeclarations
{
	public NGUIRewardBox rewardLeftGO;
	/// <summary>
	/// Not set in the inspector; OnInitialize creates it by cloning rewardLeftGO.
	/// </summary>
	private NGUIRewardBox rewardRightGO;
	
	private const string rewardLeftName = "reward_left";
	private const string rewardRightName = "reward_right";
	
	public GameObject elementsLevelUp;
	public GameObject elementsMissionStars;
	
	public UILabel labelPlayerLevel;
	public UILabel labelPlayerRank;
	
	private const float timeBothOpenTilLeave = 2.5f;
	
	private List<GameObject> DisabledRewardButtons { get; set; }
	
	private float TimeSinceBothOpen { get; set; }
	
	public enum RewardReason
	{
		MissionsFiveStars,
		PlayerLevelUp,
	};
	
	private RewardReason RewardDisplayReason { get; set; }
	
	private PanelMissionsElements PanelMissions { get; set; }
	
	protected override void OnInitialize()
	{
		// Places the clone 115 units along X in the same parent, with a 357 degree Z rotation and
		// unit scale. It is named reward_right so its clicks match the switch in OnNGUIButton.
		CloneBox(rewardLeftGO, out rewardRightGO, rewardRightName, 115f, 357f);
		
		this.RewardDisplayReason = RewardReason.PlayerLevelUp;
		
		PanelMissions = LevelController.GetPanelDeclaration<PanelMissionsElements>();
	}
	
	protected override void OnEnter(object onEnterParams)
	{
		if (onEnterParams != null)
		{
			// A null parameter keeps the previous reason and labels and is only logged.
			this.RewardDisplayReason = (RewardReason)onEnterParams;
			elementsLevelUp.SetActive(this.RewardDisplayReason == PanelRewardBoxElements.RewardReason.PlayerLevelUp);
			elementsMissionStars.SetActive(this.RewardDisplayReason == PanelRewardBoxElements.RewardReason.MissionsFiveStars);
			
			labelPlayerLevel.text = Loca.Get("Level.Reward.LevelUpGained", new string[] { GameController.Instance.PlayerLevel.ToString() });
			labelPlayerRank.text = GameController.Instance.PlayerRankLocalized;
		}
		else
		{
			log.Error(Logger.User.Fendario, "PanelRewardBoxElements. onEnterParams == null.");
		}
		
		DisabledRewardButtons = new List<GameObject>();
		rewardLeftGO.Reset();
		rewardRightGO.Reset();
		// Enables hits on the left box; the right box is enabled only once the left opens.
		rewardLeftGO.EnableHitButton(true);
		
		TimeSinceBothOpen = 0f;
		
		if (PanelMissions == null)
		{
			log.Error(Logger.User.Fendario, "PanelMissions == null.");
		}
	}
	
	protected override void OnUpdate()
	{
		if (rewardLeftGO.IsBoxOpen && rewardRightGO.IsBoxOpen)
		{
			// Time counts only while both boxes are open; e.g. at 60 fps about 150 updates pass
			// before the change to LevelStateFinished.
			TimeSinceBothOpen += Time.deltaTime;
			if (TimeSinceBothOpen >= timeBothOpenTilLeave)
			{
				this.ChangeState("LevelStateFinished");
			}
		}
	}
	
	
	protected override void OnNGUIButton(GameObject sender)
	{
		// return if popup is visible
		if (AbstractPopup.PopupVisible)
		{
			return;
		}
	
		if (sender == null)
		{
			return;
		}
		
		// The right box is punched only after the left is open, so clicks on it before then are
		// ignored.
		bool leftBoxOpen = true;
		if (rewardLeftGO.IsBoxOpen == false)
		{
			leftBoxOpen = false;
		}

		switch (sender.name)
		{
			
			case rewardRightName:
			{
				if (leftBoxOpen)
				{
					// Comparing the open state before and after the punch fires the opened handler
					// once, on the punch that actually opens the box.
					bool boxOpenOld = rewardRightGO.IsBoxOpen;
					this.PunchBox(rewardRightGO);
					if ((!boxOpenOld) && rewardRightGO.IsBoxOpen)
					{
						this.OnRightBoxOpened();
					}
				}	
			}
			break;
			
			case rewardLeftName:
			{
				bool boxOpenOld = rewardLeftGO.IsBoxOpen;
				this.PunchBox(rewardLeftGO);
				if ((!boxOpenOld) && rewardLeftGO.IsBoxOpen)
				{
					this.OnLeftBoxOpened();
				}
			}
			break;
		}
	}	
	
	
	private void OnLeftBoxOpened()
	{
		rewardLeftGO.EnableHitButton(false);
		rewardRightGO.EnableHitButton(true);
	}
	
	private void OnRightBoxOpened()
	{
		rewardRightGO.EnableHitButton(false);
	}
	
	
	private void CloneBox(NGUIRewardBox clonePrototype, out NGUIRewardBox clonedBox, string clonedBoxName, float positionOffset, float rotationZ)
	{
		clonedBox = Instantiate(clonePrototype) as NGUIRewardBox;
		clonedBox.transform.parent = clonePrototype.transform.parent;
		clonedBox.transform.localPosition = new Vector3(positionOffset, 0f, 0f);
		clonedBox.transform.localRotation = Quaternion.Euler(0f, 0f, rotationZ);
		clonedBox.transform.localScale = Vector3.one;
		
		clonedBox.name = clonedBoxName;
	}
	
	private void PunchBox(NGUIRewardBox rewardBox)
	{
		rewardBox.PunchBox();
	}
}
