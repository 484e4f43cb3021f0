/*
 * Displays three mission rows and a row of five stars, and animates the missions earned in a run.
 * FillPanelWithStartValues derives the star count from before this run, shows that row and fills
 * the mission texts. Then, for each achieved mission, AnimateSingleStarAchieved lights the next
 * star and AnimateSingleMissionAchievedSlide slides a checked row out and swaps in its new text.
 * OnEnter reapplies the cached states; OnLeave stops the row animations and resets their X
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PanelMissionsElements : AbstractPanelDeclarations
{
	/// <summary>
	/// Binds one mission row's animation, label and check sprite. The setters write through to the
	/// widgets, and RestoreState reapplies the stored values.
	/// </summary>
	public class MissionElement
	{
		public MissionElement(Animation anim, UILabel label, UISprite checkSprite)
		{
			AnimMission = anim;
			LabelMission = label;
			SpriteCheckMission = checkSprite;
			MissionText = string.Empty;
			IsAchieved = false;
		}
		
		public Animation AnimMission { get; private set; }
		private UILabel LabelMission { get; set; }
		private UISprite SpriteCheckMission { get; set; }
		
		private string missionText = string.Empty;
		public string MissionText 
		{ 
			get { return this.missionText; }
			set 
			{ 
				this.missionText = value;
				this.LabelMission.text = value;
			}
		}
		
		private bool isAchieved = false;
		public bool IsAchieved 
		{ 
			get { return this.isAchieved; } 
			set 
			{ 
				this.isAchieved = value; 
				this.SpriteCheckMission.gameObject.SetActive(value);
			} 
		}
		
		public void RestoreState()
		{
			LabelMission.text = this.MissionText;
			SpriteCheckMission.gameObject.SetActive(this.IsAchieved);
		}
	}
	
	/// <summary>
	/// Serializable so the stars list can be filled in the inspector. Each entry is one star slot
	/// with empty and full sprites and a particle effect.
	/// </summary>
	[System.Serializable]
	public class NGUIMissionStar
	{
		public UISprite starEmpty;
		public UISprite starFull;
		public ParticleSystem particleFX;
		
		private bool isAchieved = false;
		public bool IsAchieved 
		{ 
			get { return isAchieved; } 
			set 
			{ 
				this.isAchieved = value; 
				this.starFull.gameObject.SetActive(value);
				// jump to the last frame of animation in order for the selected panel to show up.
			    AnimationClip clip = this.starFull.gameObject.animation.clip;
			    this.starFull.gameObject.SampleAnimation(clip, clip.length);
				
				// The particle object follows the flag but is stopped if playing, so it stays
				// idle; AnimateSingleStarAchieved plays it explicitly.
				this.particleFX.gameObject.SetActive(value);
				if (this.particleFX.isPlaying)
				{
					this.particleFX.Stop();
				}
			} 
		}
		
		public void RestoreState()
		{
			starFull.gameObject.SetActive(this.IsAchieved);
		}
	}
	
	private const float delayStarsRow = 2f;
	private const float delaySlideOut = 3.5f;
	public const float delayMissionsFinished = 3.5f;
	public const float delayUpdateMissionsOnSlideOut = 0.4f;
	
	public Animation animMission1;
	public Animation animMission2;
	public Animation animMission3;
	
	public UILabel labelMission1;
	public UILabel labelMission2;
	public UILabel labelMission3;
	
	public UISprite spriteCheckMission1;
	public UISprite spriteCheckMission2;
	public UISprite spriteCheckMission3;
	
	/// <summary>
	/// Expected to hold exactly five entries, because the modulo-5 arithmetic and last star index 4
	/// below assume that count.
	/// </summary>
	public List<NGUIMissionStar> stars;
	
	/// <summary>
	/// Number of missions / levels achieved in this level run.
	/// </summary>
	public int NumStarsAchievedThisRun { get; private set; }
	
	/// <summary>
	/// The NumMissionStarsOldState is saved by the MissionsController when starting a level or after replaying a level.
	/// </summary>
	public int NumMissionStarsOldState { get; private set; }
	
	/// <summary>
	/// Always three rows in fixed order, built in OnInitialize; a row's index matches its index in
	/// CurrentActiveMissions.
	/// </summary>
	private List<MissionElement> MissionElements { get; set; }
	
	
	protected override void OnInitialize()
	{
		MissionElements = new List<MissionElement>();
		MissionElements.Add(new MissionElement(animMission1, labelMission1, spriteCheckMission1));
		MissionElements.Add(new MissionElement(animMission2, labelMission2, spriteCheckMission2));
		MissionElements.Add(new MissionElement(animMission3, labelMission3, spriteCheckMission3));
		
		
		// A null list is replaced with an empty one so later loops over stars do not throw; a
		// wrong count or missing sprites are only logged.
		if (stars != null)
		{
			int i = 0;
			if (stars.Count != 5)
			{
				log.Error(Logger.User.Fendario, "stars.Count != " + 5 + ". Make sure there are exactly " + 5 + " stars registered.");
			}
			
			foreach (NGUIMissionStar star in stars)
			{
				if (star.starEmpty == null)
				{
					log.Error(Logger.User.Fendario, "starEmpty == null for element " + i);
				}
				
				if (star.starFull == null)
				{
					log.Error(Logger.User.Fendario, "starFull == null for element " + i);
				}
				
				i++;
			}
		}
		else
		{
			stars = new List<NGUIMissionStar>();
			log.Error(Logger.User.Fendario, "stars == null");
		}
		
	}
	
	
	protected override void OnEnter(object onEnterParams)
	{
		// Reapplies the cached text, check and star states to the widgets on every entry.
		this.MissionElements.ForEach(item => item.RestoreState());
		this.stars.ForEach(item => item.RestoreState());
	}
	
	
	protected override void OnUpdate()
	{
	}
	
	protected override void OnLeave()
	{
		foreach (MissionElement m in this.MissionElements)
		{
			m.AnimMission.Stop();
			// Resets each row's X to 0 so a row left mid slide-out starts in place next time.
			m.AnimMission.gameObject.transform.localPosition = m.AnimMission.gameObject.transform.localPosition.NewSetX(0);
		}
	}
	
	
	/// <summary>
	/// Use when all missions were achieved this run and user pressed Replay a new game button
	/// this is called in the substate itself.
	/// </summary>
	private void ShowStarsRowOldState()
	{
		ShowStars(NumMissionStarsOldState);
	}
	
	public void ShowStarsReset()
	{
		ShowStars(0);
	}
	
	public void ShowStarsRowUpToDate()
	{
		// Wraps at five: e.g. 3 old stars plus 4 this run give 7 % 5 = 2 stars shown.
		int numStarsToShow = (NumMissionStarsOldState + NumStarsAchievedThisRun) % 5;
		ShowStars(numStarsToShow);
	}
	
	private void ShowStars(int numStarsAchieved)
	{
		// Stars with an index below the count are lit and the rest cleared; a count of 5 or more
		// lights all, and 0 or less lights none.
		for (int i = 0; i < stars.Count; i++)
		{
			bool starAchieved = false;
			if (i < numStarsAchieved)
			{
				starAchieved = true;
			}
			this.stars[i].IsAchieved = starAchieved;
		}
	}
	
	private void FillMissionsText(int missionIndex)
	{
		MissionElement missionElement = this.MissionElements[missionIndex];
		MissionsController missionsController = GameController.Instance.MissionsController;
		
		// Rows beyond the number of active missions are left unchanged.
		if (missionsController.CurrentActiveMissions.Count > missionIndex)
		{
			missionElement.MissionText = missionsController.CurrentActiveMissions[missionIndex].GetLocalizedDescription();
			
			bool missionAchieved = missionsController.CurrentActiveMissions[missionIndex].IsAchieved;
			missionElement.IsAchieved = missionAchieved;
		}
    }

	public void AnimateSingleStarAchieved(int zeroBasedMissionIndex)
	{
		// Stars already shown come first, so mission k of this run lights star
		// NumMissionStarsOldState + k; e.g. old 4 and k 2 give 6 % 5 = 1.
		int starIndex = NumMissionStarsOldState + zeroBasedMissionIndex;
		// use modulo operator in case the level was incomplete
		starIndex = starIndex % 5;
		this.stars[starIndex].IsAchieved = true;
		this.stars[starIndex].starFull.gameObject.animation.Play();
		this.stars[starIndex].particleFX.gameObject.SetActive(true);
		this.stars[starIndex].particleFX.Play();
	}
	
	public void AnimateSingleMissionAchievedSlide(int zeroBasedMissionIndex)
	{
		// This sum is not wrapped, so the fifth star is detected only when it equals 4; e.g. 2 old
		// stars and mission index 2.
		int starIndex = NumMissionStarsOldState + zeroBasedMissionIndex;
		bool showMissionRewardBoxes = false;
		int lastStarIndex = 4;
		if (starIndex == lastStarIndex)
		{
			showMissionRewardBoxes = true;
			this.stars[lastStarIndex].particleFX.Stop();
		}
			
		// find missionIndex that is set to achieved
		int missionIndex = 0;
		// Picks the first row still checked as achieved, falling back to row 0 if none is. Once a
		// slide coroutine unchecks its row, a later call reaches the next checked row.
		for (int i = 0; i < this.MissionElements.Count; i++) 
		{
			if (MissionElements[i].IsAchieved == true)
			{
				missionIndex = i;
				break;
			}
		}
		
		// only display Mission rewards if the player earned it
		if (GameController.Instance.LevelController.PanelFinishedElements.ShowStarsAchievedReward == false)
		{
			showMissionRewardBoxes = false;
		}
		
		StartCoroutine(SlideOutAndExchangeMission(missionIndex, showMissionRewardBoxes));
	}

	
	private IEnumerator SlideOutAndExchangeMission(int missionIndex, bool showMissionRewardBoxes)
	{
		MissionElement mission = this.MissionElements[missionIndex];
		
		mission.AnimMission.Play();
        
		// wait until half of the animation is done before changing the label
		yield return new WaitForSeconds(delayUpdateMissionsOnSlideOut);
		
		MissionsController missionsController = GameController.Instance.MissionsController;
		
		// The replacement text is read at the same index after the delay, so CurrentActiveMissions
		// must already hold the new mission by then.
		mission.MissionText = missionsController.CurrentActiveMissions[missionIndex].GetLocalizedDescription();
		mission.IsAchieved = false;
	}
	
	public void FillPanelWithStartValues()
	{
		log.InfoJG("FillPanelWithStartValues()");
		
		MissionsController missionsController = GameController.Instance.MissionsController;
		NumStarsAchievedThisRun = missionsController.GetNumAchievedMissions();
		log.InfoJG("NumStarsAchievedThisRun = " + NumStarsAchievedThisRun);
		// Derives the pre-run count; e.g. a display count of 4 with 2 achieved this run gives 2
		// old stars.
		NumMissionStarsOldState = missionsController.NumMissionStarsDisplay - NumStarsAchievedThisRun;
		FillNGUIMissionTexts();
		
		// reset Star animations
		foreach (NGUIMissionStar star in stars)
		{
		    star.IsAchieved = false;
			star.particleFX.gameObject.SetActive(false);
		}
		
		// The stars were all cleared just above; the pre-run count is now relit without animation.
		ShowStarsRowOldState();
	}
	
	
	public void FillNGUIMissionTexts()
	{
		MissionsController missionsController = GameController.Instance.MissionsController;
		// Rows 0 to 2 are filled only when the controller has a mission list.
		if (missionsController.CurrentActiveMissions != null)
		{
			FillMissionsText(0);
			FillMissionsText(1);
			FillMissionsText(2);
		}
	}
}
