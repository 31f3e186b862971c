// A plain stand-in of the Unity engine, for running the game's scripts on .NET.
// This file holds the engine's static services: Time (frames of 1/30 s), Random, Screen,
// Application, Debug (prints to the console), RenderSettings, Handheld and Resources.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get { return timeScale / 30f; } }

		// Scaled seconds since the scene began.
		public static float time { get { return (float)Engine.time; } }

		public static int frameCount { get; internal set; }
	}

	public static class Random
	{
		static System.Random generator = new System.Random ();

		public static int Range (int min, int max) { return generator.Next (min, max); }

		public static float Range (float min, float max) { return min + (float)generator.NextDouble () * (max - min); }

		public static float value { get { return (float)generator.NextDouble (); } }

		public static void InitState (int seed) { generator = new System.Random (seed); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }

		public static int height { get { return 720; } }
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } = Path.Combine (Environment.CurrentDirectory, "save");
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }

		public static void LogWarning (object message) { Console.WriteLine (message); }

		public static void LogError (object message) { Console.WriteLine (message); }
	}

	public static class RenderSettings
	{
		internal const float DefaultFogDensity = 0.01f;

		public static float fogDensity = DefaultFogDensity;
	}

	public static class Handheld
	{
		public static void Vibrate ()
		{
		}
	}

	public static class Resources
	{
		// Like FindObjectsOfType, with the inactive scene objects too.
		public static T[] FindObjectsOfTypeAll<T> () where T : Object
		{
			return Engine.FindAll<T> (true);
		}
	}
}
