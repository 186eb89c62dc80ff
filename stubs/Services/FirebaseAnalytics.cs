// Stand-in for Firebase Analytics: logged events are printed, nothing is sent.
using System;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			Console.WriteLine("[FirebaseAnalytics] LogEvent " + name + " " + parameterName + "=" + parameterValue);
		}
	}
}
