// Stand-in for the iOS peer-to-peer plug-in (U3DXT.iOS.Multipeer), a device service: advertisers and
// browsers register in this process, and a browser prints each advertiser of its own service type,
// whichever of the two starts first.
using System.Collections.Generic;

namespace U3DXT.iOS.Multipeer {
	public static class MultipeerXT {
		static readonly List<(string name, string type)> advertisers = new List<(string, string)> (), browsers = new List<(string, string)> ();

		public static void StartAdvertiserAssistant (string displayName, string serviceType) {
			if (!advertisers.Contains ((displayName, serviceType))) {
				advertisers.Add ((displayName, serviceType));
				browsers.FindAll (b => b.type == serviceType).ForEach (b => Found (b.name, displayName, serviceType));
			}
		}

		public static void ShowBrowser (string displayName, string serviceType) {
			browsers.Add ((displayName, serviceType));
			advertisers.FindAll (a => a.type == serviceType).ForEach (a => Found (displayName, a.name, serviceType));
		}

		static void Found (string browser, string advertiser, string serviceType) {
			System.Console.WriteLine ("Browser " + browser + " found " + advertiser + " (" + serviceType + ")");
		}
	}
}
