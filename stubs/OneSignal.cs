// Stand-in for the OneSignal push notification plug-in: keeps the handler the game registers and hands it
// the pushes delivered while the app runs.
using System.Collections.Generic;

public class OneSignal {

	public delegate void NotificationReceived (string message, Dictionary<string, object> additionalData, bool isActive);

	static NotificationReceived receivedHandler;

	public static void Init (NotificationReceived handler) {
		receivedHandler = handler;
	}

	// A push arriving while the app runs.
	public static void Deliver (string message, Dictionary<string, object> additionalData) {
		if (receivedHandler != null)
			receivedHandler (message, additionalData, true);
	}
}
