/*
 * Animates the mission stars earned this run one at a time on the level-end panel, then moves to
 * the next state in the list. OnEnter reads the star count from the missions panel and generates
 * new current missions. OnUpdate starts each star's animation with MissionAnimationFinished as the
 * callback that advances to the next star, and forces that callback after 2.5 s. OnLeave brings
 * the stars row and the mission texts up to date.
 */
using UnityEngine;

public class FinishedStateMissions : AbstractFSMState
{
	private const float slideOutFinishedTime = 2.5f;

	#region Properties
	private PanelFinishedElements PanelFinishedElements
	{
		get;
		set;
	}
	
	private int NumStarsAchievedThisRun
	{
		get;
		set;
	}
	
	/// <summary>
	/// This is the index of the star being animated, which is also the number of stars already
	/// finished.
	/// </summary>
	private int CurrentlyAnimatedStar
	{
		get;
		set;
	}

	/// <summary>
	/// Keeps a star's animation from being started again on every frame while it runs.
	/// </summary>
	private bool IsAnimating
	{
		get;
		set;
	}
	
	private PanelMissionsElements PanelMissionsElements
	{
		get;
		set;
	}

	private float CurrentAnimationTime
	{
		get;
		set;
	}
	#endregion

	#region FSM
	public FinishedStateMissions(string stateName, PanelFinishedElements panelFinishedElements) : base(stateName)
	{
		this.PanelFinishedElements = panelFinishedElements;
	}
	
	protected override void OnInitialize()
	{
		this.NumStarsAchievedThisRun = 0;
	}

	protected override void OnEnter(object onEnterParams)
	{
		this.IsAnimating = false;
		
		// missions
		this.PanelMissionsElements = this.PanelFinishedElements.State.GetPanel<PanelMissionsElements>();

		this.CurrentlyAnimatedStar = 0;
		this.CurrentAnimationTime = 0f;
		
		this.NumStarsAchievedThisRun = this.PanelMissionsElements.NumStarsAchievedThisRun;
		
		AbstractFSMState.log.InfoJG("FinishedStateMissions.OnEnter() - FiveStarsAchieved = " + this.PanelFinishedElements.ShowStarsAchievedReward);
		AbstractFSMState.log.InfoJG("oE CurrentlyAnimatedStar = " + this.CurrentlyAnimatedStar + ", NumStarsAchievedThisRun = " + this.NumStarsAchievedThisRun);

		GameController.Instance.MissionsController.GenerateCurrentMissions();
	}

	protected override void OnUpdate()
	{
		// missions
		if (this.CurrentlyAnimatedStar < this.NumStarsAchievedThisRun)
		{
			// While the panel is inactive nothing advances, and that includes the 2.5 s timer.
			if (this.PanelFinishedElements.gameObject.activeInHierarchy)
			{
				if (!this.IsAnimating)
				{
					this.IsAnimating = true;

					AudioController.Play("sound_mission_finished");

					this.PanelFinishedElements.AnimateFinishedMission(this.CurrentlyAnimatedStar, this.MissionAnimationFinished);
				}

				this.CurrentAnimationTime += Time.deltaTime;
				if (this.CurrentAnimationTime > FinishedStateMissions.slideOutFinishedTime)
				{
					this.MissionAnimationFinished();
					this.CurrentAnimationTime = 0f;
					
					// This runs after the counter has moved on, so it counts finished stars. For
					// example, 2 finished here plus 3 held before the run make 5, which shows the
					// five-star reward boxes and resets the stars display.
					if (this.CurrentlyAnimatedStar + this.PanelMissionsElements.NumMissionStarsOldState >= 5 && this.PanelFinishedElements.ShowStarsAchievedReward)
					{
						this.PanelFinishedElements.ShowRewardBoxes(PanelRewardBoxElements.RewardReason.MissionsFiveStars);
						this.PanelMissionsElements.ShowStarsReset();
					}
				}
			}
		}
		else
		{
			// With no stars earned this run, this branch is taken on the first update and the
			// state leaves at once.
			this.FsmSystem.ChangeStateToNextInList();
		}
	}

	protected override void OnLeave()
	{
		// Five-star reward boxes are also shown on leaving whenever the panel flags that reward.
		if (this.PanelFinishedElements.ShowStarsAchievedReward)
		{
			this.PanelFinishedElements.ShowRewardBoxes(PanelRewardBoxElements.RewardReason.MissionsFiveStars);
		}

		this.PanelMissionsElements.ShowStarsRowUpToDate();
		this.PanelMissionsElements.FillNGUIMissionTexts();
	}
	#endregion
	
	#region Public methods
	public delegate void MissionAnimationFinishedDelegate();
	#endregion
	
	#region Private methods
	private void MissionAnimationFinished()
	{
		this.CurrentlyAnimatedStar++;
		this.IsAnimating = false;
		// Each star gets its own 2.5 s before the timer forces it done.
		this.CurrentAnimationTime = 0f;
	}
	#endregion
}
