/*
 * Builds the reward probabilities URL: the pattern for the path is followed directly by the
 * URL-escaped client version.
 */
using UnityEngine;

public class WSRequestRewardProbabilities : WSAbstractRequest
{
	public WSRequestRewardProbabilities(string clientVersion) : base(WebserverAction.RequestRewardProbabilities, GetUrlPatternWithOptionalTable("/reward_probabilities.php", true) + "clientVersion=" + WWW.EscapeURL(clientVersion))
	{
	}

	public override void UpdateParameters()
	{
	}
}
