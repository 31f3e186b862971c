using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test: its own save folder and seed, the game's scene built and its start-up frame run.
public abstract class Game : IDisposable
{
	/// <summary>
	/// A fresh folder for each test instance, so saves from one test never reach another. Dispose
	/// deletes it with its contents.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "dc2-test-" + Guid.NewGuid().ToString("N"));

	protected Game()
	{
		Directory.CreateDirectory(folder);
		Reload();
	}

	// The game started again on the same saves.
	protected void Reload()
	{
		// The same seed on every start, so random placement repeats between runs and after Reload.
		UnityEngine.Random.InitState(7);
		GameScene.Build(folder);
		// Tests begin after this frame, so whatever the game does on its first frame is already
		// done.
		Engine.RunFrame();
	}

	public void Dispose()
	{
		Engine.ClearScene();
		Directory.Delete(folder, true);
	}

	protected static void Frames(int n)
	{
		for (int k = 0; k < n; k++)
			Engine.RunFrame();
	}

	// Runs frames until the condition holds (at most two minutes of play).
	protected static void RunUntil(Func<bool> done)
	{
		// The condition is checked before each frame, so one that already holds runs no frame.
		// After 3600 frames the assert fails the test.
		for (int k = 0; k < 3600 && !done(); k++)
			Engine.RunFrame();
		Assert.True(done(), "never happened");
	}

	/// <summary>
	/// Below, a y of 50 means parked off the course, and a y under 5 means placed.
	/// </summary>
	protected static readonly string[] PlayItemNames = { "ItemShield", "ItemBooster", "ItemMagnet", "ItemSlow", "ItemSoul", "ItemScore" };

	protected static float Z => Player.i.player.transform.position.z;

	protected static GameObject Find(string name) => GameScene.Find(name);

	protected static string Text(string name) => Find(name).GetComponent<UILabel>().text;

	protected static bool Lit(string name) => Find(name).GetComponent<UISprite>().enabled;

	protected static bool Shown(string name) => Find(name).activeInHierarchy;

	protected static void Place(string name, float x, float y, float z) => Find(name).transform.position = new Vector3(x, y, z);

	protected static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.01f;

	/// <summary>
	/// Reads the save file, not memory, so these asserts check what was written.
	/// </summary>
	protected static T Saved<T>(string tag) => ES2.Load<T>("Gamedata.txt?tag=" + tag);

	// A tap on a shown button: the message its object sends. Returns what was printed.
	protected static string Tap(string obj, string message, object arg = null)
	{
		GameObject go = Find(obj);
		Assert.True(go.activeInHierarchy, obj + " is not shown");
		// Output is captured only around the message, and finally restores it even when a receiver
		// throws.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			if (arg == null)
				go.SendMessage(message);
			else
				go.SendMessage(message, arg);
		} finally {
			Console.SetOut(console);
		}
		// A message no component handles prints "has no receiver". That fails here instead of
		// passing silently.
		Assert.DoesNotContain("has no receiver", printed.ToString());
		return printed.ToString();
	}
}
