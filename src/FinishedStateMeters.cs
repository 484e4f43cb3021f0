/*
 * Counts the distance label up from 0 m to the level's last flight distance over 0.75 s, starting
 * 0.015 s after entry, then moves to the next state in the list.
 */
using UnityEngine;

public class FinishedStateMeters : AbstractFSMState
{
	private const float metersCountStartDelay = 0.015f;
	private const float metersCountUpDuration = 0.75f;
	
	/// <summary>
	/// 0.015 + 0.75 + 0.1 = 0.865 s, just after the count reaches its end.
	/// </summary>
	private float timeToExit = (metersCountStartDelay + metersCountUpDuration) + 0.1f;
	
	#region Properties
	private PanelFinishedElements PanelFinishedElements
	{
		get;
		set;
	}
	#endregion

	#region FSM
	public FinishedStateMeters(string stateName, PanelFinishedElements panelFinishedElements) : base(stateName)
	{
		this.PanelFinishedElements = panelFinishedElements;
	}
	
	protected override void OnInitialize()
	{
	}

	protected override void OnEnter(object onEnterParams)
	{
		AbstractFSMState.log.InfoJG("FinishedStateMeters.OnEnter()");
	}

	protected override void OnUpdate()
	{
		// meters
		if (this.TimeInState > metersCountStartDelay)
		{
			// For a 300 m flight at TimeInState 0.39, the factor is (0.39 - 0.015) / 0.75 = 0.5,
			// so the label reads 150m.
			float factorMetersInLevel = Mathf.Clamp01((this.TimeInState - metersCountStartDelay) / metersCountUpDuration);
			float metersInLevelToCount = GameController.Instance.LevelController.LastFlightDistance * factorMetersInLevel;
			this.PanelFinishedElements.labelCurrentDistance.text = Mathf.RoundToInt(metersInLevelToCount) + "m";
		}

		if (this.TimeInState > this.timeToExit)
		{
			this.FsmSystem.ChangeStateToNextInList();
		}
	}

	/// <summary>
	/// Writes the full distance, so the label is final even if the state is left mid-count.
	/// </summary>
	protected override void OnLeave()
	{
		// meters
		this.PanelFinishedElements.labelCurrentDistance.text = GameController.Instance.LevelController.LastFlightDistance + "m";
	}
	#endregion
}
