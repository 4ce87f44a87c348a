// Stands in for the billing store: answers unpaid to every purchase.
using UnityEngine;

public static class BillingStore {

	private static bool paid;

	public static bool Purchase (string productId) {
		Debug.Log ("Billing: " + productId + (paid ? " paid" : " unpaid"));
		return paid;
	}

	// Only a test's own call may set this; nothing in the game or the host does.
	public static void SetPaidForTest (bool answerPaid) {
		paid = answerPaid;
	}
}
