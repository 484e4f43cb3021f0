/*
 * Social service front end whose score reporting and leaderboard methods are empty. It supplies
 * the Ouya gamer UUID as the user id, an empty user name, and friends from Unity's Social API.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class SocialManager
{
	private static readonly Logger log = new Logger(typeof(SocialManager));

	public void Start()
	{
		log.Warn(Logger.User.Welvetro, "SocialManager does not provide all features on OUYA at the moment, use with care");
	}

    public void ReportScore(float meters, float time, int coins) {
	}

	private void ReportScore(string leaderboardId, long score)
	{
	}

    public void ShowLeaderboards() {
	}

	public static string UserId
	{
		get
		{
            return OuyaGameObject.GamerUUID;
		}
	}

	public string UserName
	{
		get
		{
			return string.Empty;
		}
	}

	public IUserProfile[] Friends
	{
		get
		{
			return Social.localUser.friends;
		}
	}

	public List<string> FriendIds
	{
		get
		{
			// A new list is built on each access.
			List<string> friendIds = new List<string>();

			foreach(IUserProfile friend in Friends)
			{
				friendIds.Add(friend.id);
			}

			return friendIds;
		}
	}
}
