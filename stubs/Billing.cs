// Stand-in for the store's in-app billing service: takes a purchase request for a product id and answers at
// once whether it was paid. Nothing is ever paid for unless a test asks for it with AnswerPaidForTests;
// a cleared scene gets a fresh service that answers unpaid again.
using System;
using UnityEngine;

public class BillingService : MonoBehaviour {

	static BillingService _instance;

	public static BillingService instance {
		get {
			if (!_instance)
				_instance = new GameObject ("BillingService").AddComponent<BillingService> ();
			return _instance;
		}
	}

	bool answerPaid;

	// For tests only: the purchases that follow are answered paid (true) or unpaid (false).
	public static void AnswerPaidForTests (bool paid) {
		instance.answerPaid = paid;
	}

	public void Purchase (string productId, Action<bool> onResult) {
		Debug.Log ("Billing: purchase " + productId + (answerPaid ? " paid" : " not paid"));
		onResult (answerPaid);
	}
}
