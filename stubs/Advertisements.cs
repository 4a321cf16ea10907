// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service: it plays no ad and answers a
// Show at once with the result a test may set, Finished unless set.
namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public System.Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool allowPrecache;
		public static ShowResult result = ShowResult.Finished;
		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }
		public static void Initialize (string appId, bool testMode) { isInitialized = true; }
		public static bool isReady () { return isInitialized; }

		public static void Show (string zoneId, ShowOptions options) {
			if (options.resultCallback != null) {
				options.resultCallback (result);
			}
		}
	}
}
