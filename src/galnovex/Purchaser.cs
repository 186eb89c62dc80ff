/*
 * Buys the full version through the app store's billing. The game counts as unlocked only while
 * the store reports the product as owned (Game.IsUnlocked).
 */
using AppStore;
using UnityEngine;

namespace galnovex
{
	public class Purchaser
	{
		public const string FullVersionId = "full_version";

		public void BuyNonConsumable()
		{
			Debug.Log("[Purchaser] Buying " + FullVersionId);
			Billing.Purchase(FullVersionId, OnPurchaseResult);
		}

		private void OnPurchaseResult(string productId, bool success)
		{
			Debug.Log("[Purchaser] " + productId + (success ? " bought" : " not bought"));
		}
	}
}
