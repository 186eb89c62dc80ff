// Stand-in for the app store's billing service: every purchase is answered unpaid. Only the tests may
// make it answer paid (AnswerPaid is internal, visible to the tests assembly alone).
using System;
using System.Collections.Generic;

namespace AppStore
{
	public static class Billing
	{
		// Set only by the tests: no setting, file, date or environment variable turns it on.
		internal static bool AnswerPaid;

		private static readonly HashSet<string> Owned = new HashSet<string>();

		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			bool paid = AnswerPaid;
			Console.WriteLine("[Billing] Purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
			if (paid)
			{
				Owned.Add(productId);
			}
			if (onResult != null)
			{
				onResult(productId, paid);
			}
		}

		public static bool IsOwned(string productId)
		{
			return Owned.Contains(productId);
		}

		// Stand-in only, for the tests: back to unpaid with nothing owned.
		internal static void Reset()
		{
			AnswerPaid = false;
			Owned.Clear();
		}
	}
}
