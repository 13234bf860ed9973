// Stand-in for the rewarded and interstitial video ad service: a video is always available and
// every video that is shown plays to the end.
using System;

namespace Services {
	public static class Ads {
		public static int Shown;

		public static bool IsReady (string Placement) { return true; }

		// Finished hears whether the video was watched to the end; interstitials pass none.
		public static void Show (string Placement, Action<bool> Finished) {
			Shown++;
			if (Finished != null) Finished(true);
		}
	}
}
