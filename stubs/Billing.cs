// Stand-in for the in-app billing service: the store is open but never takes a payment, so every
// purchase answers unpaid. Only a test's own call to PayNextPurchase makes the next one succeed.
using System;

namespace Services {
	public static class Billing {
		static bool PayNext;

		public static bool IsReady () { return true; }

		// The stand-in store knows no prices.
		public static string Price (string Id) { return string.Empty; }

		public static void Purchase (string Id, Action<bool> Done) {
			bool Paid = PayNext;
			PayNext = false;
			Done(Paid);
		}

		public static void PayNextPurchase () { PayNext = true; }
	}
}
