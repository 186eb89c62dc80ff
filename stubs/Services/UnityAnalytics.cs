// Stand-in for Unity Analytics: custom events are printed, nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null
				? ""
				: string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value));
			Console.WriteLine("[Analytics] CustomEvent " + customEventName + " {" + data + "}");
		}
	}
}
