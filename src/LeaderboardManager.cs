using UnityEngine;

public class LeaderboardManager : MonoBehaviour {
	public static void AuthenticateToGameCenter(){
	}
	public static void ReportScore(long score, string leaderboardID){
	}

	/// <summary>
	/// Shows the platform's leaderboard screen through Unity's Social API.
	/// </summary>
	public static void ShowLeaderboard(){
		Social.ShowLeaderboardUI ();
	}
}
