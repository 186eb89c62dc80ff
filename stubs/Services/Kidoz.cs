// Stand-in for the Kidoz SDK: an always-available ad network. An interstitial loads as soon as it is
// generated and closes as soon as it is shown; the feed button is only recorded.
using System;

namespace KidozSDK
{
	public static class Kidoz
	{
		public static event Action<string> interstitialReady;
		public static event Action<string> interstitialClose;
		public static event Action<string> feedReady;

		// Never raised: this stand-in always has an interstitial to give.
#pragma warning disable CS0067
		public static event Action<string> interstitialOnLoadFail;
		public static event Action<string> interstitialOnNoOffers;
#pragma warning restore CS0067

		private static bool _interstitialLoaded;
		private static bool _feedButtonAdded;
		private static bool _feedButtonVisible;

		// Stand-in only: what the tests can read.
		public static bool IsFeedButtonAdded
		{
			get { return _feedButtonAdded; }
		}

		public static bool IsFeedButtonVisible
		{
			get { return _feedButtonAdded && _feedButtonVisible; }
		}

		public static void generateInterstitial()
		{
			Console.WriteLine("[Kidoz] generateInterstitial");
			_interstitialLoaded = true;
			interstitialReady?.Invoke("");
		}

		public static bool getIsInterstitialLoaded()
		{
			return _interstitialLoaded;
		}

		public static void showInterstitial()
		{
			if (!_interstitialLoaded)
			{
				Console.WriteLine("[Kidoz] showInterstitial: none loaded");
				return;
			}
			Console.WriteLine("[Kidoz] showInterstitial");
			_interstitialLoaded = false;
			interstitialClose?.Invoke("");
		}

		public static void addFeedButton(int x, int y)
		{
			Console.WriteLine("[Kidoz] addFeedButton " + x + " " + y);
			_feedButtonAdded = true;
			_feedButtonVisible = true;
			feedReady?.Invoke("");
		}

		public static void changeFeedButtonVisibility(bool visible)
		{
			Console.WriteLine("[Kidoz] changeFeedButtonVisibility " + visible);
			_feedButtonVisible = visible;
		}

		// Stand-in only, for the tests: forget the interstitial, the feed button and the subscribers of the
		// events it raises.
		internal static void Reset()
		{
			_interstitialLoaded = false;
			_feedButtonAdded = false;
			_feedButtonVisible = false;
			interstitialReady = null;
			interstitialClose = null;
			feedReady = null;
		}
	}
}
