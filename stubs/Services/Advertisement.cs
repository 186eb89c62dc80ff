// Stand-in for the Unity Ads SDK: an always-available ad service. Every placement is ready, and a shown
// ad is printed and finishes at once.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady()
		{
			return true;
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show()
		{
			Console.WriteLine("[Advertisement] Show");
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("[Advertisement] Show " + placementId);
			if (options != null && options.resultCallback != null)
			{
				options.resultCallback(ShowResult.Finished);
			}
		}
	}
}
