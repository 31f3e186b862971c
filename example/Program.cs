// The host: builds the scene, runs the start-up frame, then plays the commands read from standard input
// as a player's taps (see the README for the commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program {

	public static void Main (string[] args) {
		string saveFolder = args.Length > 0 ? args [0] : Path.Combine (Environment.CurrentDirectory, "save");
		Directory.CreateDirectory (saveFolder);
		// The fixed seed of 1 makes every Random draw repeat from one run to the next, so the same
		// commands give the same output.
		UnityEngine.Random.InitState (1);

		// The scene is built before the first frame runs, so every component's Awake and start-up
		// work happens before any command is read.
		GameScene.Build (saveFolder);
		Engine.RunFrame ();

		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line.Length == 0)
				continue;
			// Every non-blank line is echoed, comments included, so the output shows which command
			// produced each reply.
			Console.WriteLine ("> " + line);
			if (line.StartsWith ("#"))
				continue;
			try {
				// With a limit of 3 the third word keeps its inner spaces: "Label SendText hello
				// world" gives ["Label", "SendText", "hello world"].
				Run (line.Split (new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries));
			} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
				Console.WriteLine ("bad command: " + line + " (" + e.Message + ")");
			}
		}
	}

	/// <summary>
	/// Built-in words are matched first. Any other first word is looked up as a scene object, which
	/// is then sent the message named by the second word, with the third word as an optional
	/// argument.
	/// </summary>
	static void Run (string[] w) {
		switch (w [0]) {
		case "frames":
			int n = int.Parse (w [1]);
			for (int f = 0; f < n; f++)
				Engine.RunFrame ();
			return;
		case "screen":
			Screen ();
			return;
		case "push":
			// The pushed data holds one entry, the second word as key and the third as an int,
			// under the message "gift".
			OneSignal.Deliver ("gift", new Dictionary<string, object> { { w [1], int.Parse (w [2]) } });
			return;
		case "focus":
			// Only "on" gives focus, and any other word takes it away.
			SPFacebook.instance.ChangeFocus (w [1] == "on");
			return;
		case "friend":
			SPFacebook.instance.AddFriend (w [1], int.Parse (w [2]));
			return;
		case "open":
		case "close":
			GameObject panel = GameScene.Find (w [1]);
			if (panel == null) {
				Console.WriteLine ("no object " + w [1]);
				return;
			}
			panel.SetActive (w [0] == "open");
			return;
		}

		GameObject target = GameScene.Find (w [0]);
		if (target == null || w.Length < 2) {
			Console.WriteLine (target == null ? "no object " + w [0] : "no message for " + w [0]);
			return;
		}
		if (w.Length < 3) {
			target.SendMessage (w [1]);
			return;
		}
		target.SendMessage (w [1], Argument (w [2]));
	}

	// A number, else the scene object of that name, else the text.
	static object Argument (string text) {
		// Int is tried before float, so "3" arrives as an int and "2.5" as a float. The invariant
		// culture keeps '.' as the decimal sign whatever the machine's locale.
		int i;
		if (int.TryParse (text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			return i;
		float f;
		if (float.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			return f;
		GameObject go = GameScene.Find (text);
		if (go != null)
			return go;
		return text;
	}

	// Each active, enabled label and sprite, in the scene's order.
	static void Screen () {
		DataControl d = DataControl.i;
		string items = "";
		// The six gained counts line up by index with the names below, so a count above zero lists
		// that item in the header.
		int[] gained = { d.gainedItem1, d.gainedItem2, d.gainedItem3, d.gainedItem4, d.gainedItem5, d.gainedItem6 };
		string[] names = { "shield", "booster", "magnet", "slow", "soul plus", "score plus" };
		for (int n = 0; n < 6; n++) {
			if (gained [n] > 0)
				items += ", item " + names [n];
		}
		// The header reads the mode, the last run's distance and souls cut to whole numbers, the
		// items gained, and the die type when the player fell.
		Console.WriteLine ("---- screen: " + (MainControl.i.playing ? "running" : "menu") + "; last run " + (int)d.distance + " m, "
			+ (int)d.gainedSoul + " souls" + items + (Player.i.pFalling ? ", fell (die type " + MenuControl.i.dieType + ")" : "") + " ----");
		foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType<UIWidget> ()) {
			if (!w.enabled)
				continue;
			UILabel l = w as UILabel;
			if (l != null)
				Console.WriteLine ("  " + l.name + ": " + l.text);
			UISprite s = w as UISprite;
			if (s != null)
				Console.WriteLine ("  " + s.name + ": [" + s.spriteName + "]");
		}
	}
}
