// Stand-in for the app store's billing (a payment service, not rebuilt): every purchase answers unpaid unless a
// test's own call (MarkBought) holds the product as bought. It keeps what it holds in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Billing
{
	public static class BillingService
	{
		private static readonly HashSet<string> bought = new HashSet<string>();

		static BillingService()
		{
			Engine.OnReset(bought.Clear);
		}

		/// <summary>Asks the store to buy a product; the answer (paid or not) comes on the next frame.</summary>
		public static void Purchase(string productId, Action<bool> onAnswer)
		{
			bool paid = bought.Contains(productId);
			Debug.Log("Billing: purchase of " + productId + (paid ? " paid" : " not paid"));
			Engine.NextFrame(() => onAnswer(paid));
		}

		/// <summary>A consumable product, once its goods are given, is no longer held as bought.</summary>
		public static void Consume(string productId)
		{
			bought.Remove(productId);
		}

		/// <summary>The products the store holds as bought.</summary>
		public static string[] Purchases()
		{
			return bought.ToArray();
		}

		/// <summary>For tests only: the store holds the product as bought (paid).</summary>
		public static void MarkBought(string productId)
		{
			bought.Add(productId);
		}
	}
}
