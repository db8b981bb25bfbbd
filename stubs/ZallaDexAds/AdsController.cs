// Stand-in for the maker's ad library (ZallaDexAds): there is no ad network here. An interstitial
// shows nothing; a rewarded video counts as watched to its end, and the callback given to
// showUnityAd runs on a later frame.
using System;

namespace ZallaDexAds
{
	public class AdsController
	{
		static AdsController s_Instance;
		static string s_AppId;

		public static AdsController instance { get { return s_Instance ?? (s_Instance = new AdsController()); } }

		public static void init(string appId) { s_AppId = appId; }

		// An interstitial between panels: nothing to show without an ad network.
		public static void BilOsanaShowADS(bool a, bool b, bool c) { }

		public void showUnityAd(Action onFinished = null)
		{
			if (onFinished != null) ZallaDexLogin.LaterFrame.Run(onFinished);
		}
	}
}
