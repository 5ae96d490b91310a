// Stand-in for the ad network's binding: not the real service; no ad is shown.
using UnityEngine;

namespace Chartboost {
	/// <summary>Interstitial requests are logged and counted only.</summary>
	public static class CBBinding {
		public static int interstitialRequests;

		public static void showInterstitial(string location) {
			interstitialRequests++;
			Debug.Log("Ad stand-in: interstitial asked for " + location);
		}
	}
}
