/*
 * Builds a run highscores GET URL whose sort_by value comes from the SortCriterion lookup,
 * followed by the escaped udid, player name and client version.
 */
using System.Collections.Generic;
using UnityEngine;

// Get run highscores
public class WSRequestScoresGetRun : WSAbstractRequest
{
	public enum SortCriterion
	{
		Meters,
		Duration,
		Coins
	};
	
	/// <summary>
	/// Maps each SortCriterion member to its query value, e.g. Coins gives sort_by=coins; a value
	/// missing here makes the constructor throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<SortCriterion, string> sortCriterion = new Dictionary<SortCriterion, string>{
		{ SortCriterion.Meters, "meters"},
		{ SortCriterion.Duration, "duration"},
		{ SortCriterion.Coins, "coins"}}; 
	
	public WSRequestScoresGetRun(SortCriterion runSortBy, string udid, string playername, string clientVersion) : base(WebserverAction.RequestGetRun, GetUrlPatternWithOptionalTable("/scores_run_get.php", true) + "sort_by=" + sortCriterion[runSortBy] + "&udid=" + WWW.EscapeURL(udid) + "&player=" + WWW.EscapeURL(playername) + "&clientVersion=" + WWW.EscapeURL(clientVersion))
	{
	}
	
	public override void UpdateParameters()
	{
	}
}
