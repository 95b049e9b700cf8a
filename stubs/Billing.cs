// Stand-in for the app-store billing service behind the game's StoreManager: a purchase always
// answers unpaid, unless a test has set AnswerPaid.
using UnityEngine;

public static class Billing
{
	// Stand-in only: for tests.
	public static bool AnswerPaid;

	public static void Purchase(string productId, System.Action<bool> done)
	{
		if (AnswerPaid)
			Debug.Log("Billing: purchase of " + productId + " answered paid");
		else
			Debug.Log("Billing: purchase of " + productId + " refused");
		done(AnswerPaid);
	}
}
