/*
 * Buys a blood pack and credits it through DataControl only after the billing callback reports
 * payment.
 */
using UnityEngine;

public class IABControl : MonoBehaviour {

	public static IABControl i;

	// blood packs 1..4
	string[] productIds = new string[] { "blood5", "blood50", "blood150", "blood500" };

	void Awake () {
		i = this;
	}

	/// <summary>
	/// n is 1-based: n = 2 buys "blood50", and DataControl.Purchased receives the same n.
	/// </summary>
	public void Purchase (int n) {
		BillingService.instance.Purchase (productIds[n - 1], paid => {
			if (paid)
				DataControl.i.Purchased (n);
		});
	}
}
