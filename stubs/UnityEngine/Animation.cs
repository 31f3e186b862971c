// A plain stand-in of the Unity engine, for running the game's scripts on .NET.
// This file holds what plays over time: Animation with its AnimationStates and AnimationClips
// (only the clip times are kept, nothing is animated), AudioSource and AudioClip (timed, silent),
// and ParticleSystem (a playing flag).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		internal AnimationClip clip;

		public string name;
		public float time;
		public float speed = 1f;

		// True while it plays.
		public bool enabled;

		public float length { get { return clip.length; } }

		public float normalizedTime {
			get { return time / length; }
			set { time = value * length; }
		}

		internal AnimationState Copy ()
		{
			return new AnimationState { clip = clip, name = name, time = time, speed = speed, enabled = enabled };
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState> ();

		public void AddClip (AnimationClip clip, string newName)
		{
			AnimationState state = this [newName];
			if (state != null) {
				state.clip = clip;
			} else {
				states.Add (new AnimationState { clip = clip, name = newName });
			}
		}

		public AnimationState this [string name] {
			get {
				foreach (AnimationState state in states) {
					if (state.name == name) {
						return state;
					}
				}
				return null;
			}
		}

		// Stops the other clips and plays this one from its current time.
		public bool Play (string animation)
		{
			AnimationState state = this [animation];
			if (state == null) {
				Debug.LogWarning ("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states) {
				if (other != state) {
					other.enabled = false;
					other.time = 0f;
				}
			}
			state.enabled = true;
			return true;
		}

		// Plays the first clip added.
		public bool Play ()
		{
			return states.Count > 0 && Play (states [0].name);
		}

		// Stops and rewinds every clip.
		public void Stop ()
		{
			foreach (AnimationState state in states) {
				state.enabled = false;
				state.time = 0f;
			}
		}

		public void Stop (string name)
		{
			AnimationState state = this [name];
			if (state != null) {
				state.enabled = false;
				state.time = 0f;
			}
		}

		public void Rewind ()
		{
			foreach (AnimationState state in states) {
				state.time = 0f;
			}
		}

		public void Rewind (string name)
		{
			AnimationState state = this [name];
			if (state != null) {
				state.time = 0f;
			}
		}

		public bool IsPlaying (string name)
		{
			AnimationState state = this [name];
			return state != null && state.enabled;
		}

		public bool isPlaying {
			get {
				foreach (AnimationState state in states) {
					if (state.enabled) {
						return true;
					}
				}
				return false;
			}
		}

		// A playing clip moves by deltaTime * speed; past its end (or below 0) it stops at time 0.
		// A speed of 0 holds it, still playing.
		internal override void FrameAdvance (float deltaTime)
		{
			if (!enabled) {
				return;
			}
			foreach (AnimationState state in states) {
				if (!state.enabled) {
					continue;
				}
				state.time += deltaTime * state.speed;
				if (state.time > state.length || state.time < 0f) {
					state.enabled = false;
					state.time = 0f;
				}
			}
		}

		internal override Component CloneFor (GameObject go)
		{
			Animation a = (Animation)base.CloneFor (go);
			a.states = states.ConvertAll (s => s.Copy ());
			return a;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		bool playing;
		float played;

		// From Play until the clip's length has passed in scaled time, or Stop.
		public bool isPlaying { get { return playing; } }

		public void Play ()
		{
			playing = true;
			played = 0f;
		}

		public void Stop ()
		{
			playing = false;
		}

		internal override void FrameAdvance (float deltaTime)
		{
			if (!playing) {
				return;
			}
			played += deltaTime;
			if (played >= (clip != null ? clip.length : 0f)) {
				playing = false;
			}
		}
	}

	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying { get { return playing; } }

		public void Play ()
		{
			playing = true;
		}

		public void Stop ()
		{
			playing = false;
		}
	}
}
