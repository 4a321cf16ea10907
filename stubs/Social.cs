// Stand-in for Unity's Social API on Game Center, a sign-in and leaderboard service: sign-in always
// succeeds, each board keeps its best reported score during the run, and the leaderboard screen is
// printed on standard output.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Social {
		public class LocalUser {
			public bool authenticated;
			public void Authenticate (System.Action<bool> callback) { authenticated = true; callback (true); }
		}

		public static LocalUser localUser = new LocalUser ();
		static readonly Dictionary<string, long> boards = new Dictionary<string, long> ();

		/// <summary>Only a signed-in user's score is kept.</summary>
		public static void ReportScore (long score, string board, System.Action<bool> callback) {
			if (localUser.authenticated && (!boards.ContainsKey (board) || boards[board] < score)) {
				boards[board] = score;
			}
			callback (localUser.authenticated);
		}

		public static void ShowLeaderboardUI () {
			foreach (KeyValuePair<string, long> board in boards) {
				System.Console.WriteLine ("Leaderboard " + board.Key + ": " + board.Value);
			}
		}
	}
}
