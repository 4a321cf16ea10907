/*
 * Static wrappers over Unity's Social API for sign-in, posting a score and showing the
 * leaderboard; each result is only logged.
 */
using UnityEngine;

public class LeaderboardManager : MonoBehaviour {
	public static void AuthenticateToGameCenter(){
		Social.localUser.Authenticate (success => Debug.Log ("Signed in: " + success));
	}
	public static void ReportScore(long score, string leaderboardID){
		Social.ReportScore (score, leaderboardID, success => Debug.Log ("Score posted: " + success));
	}

	public static void ShowLeaderboard(){
		Social.ShowLeaderboardUI ();
	}
}
