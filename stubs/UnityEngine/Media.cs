// Stands in for the Unity engine: animation and audio clocks, particle systems, immediate-mode GUI
// and the small types the scripts name. Nothing is drawn or heard; what plays is kept and can be read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum WrapMode { Default, Once, Loop, ClampForever }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Texture : Object { }
	public class Material : Object { }

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public enum EventType { Layout, Repaint }

	// The GUI event being handled: OnGUI runs for a Layout, then a Repaint, each frame.
	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public float time, length, speed = 1;
		public WrapMode wrapMode;
		internal bool playing;
	}

	// Play and CrossFade start a clip at the time it has, and stop the others.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		WrapMode mode;

		public AnimationState this[string name] { get { AnimationState s; states.TryGetValue(name, out s); return s; } }
		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in states.Values) s.wrapMode = value; }
		}
		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { length = clip.length, wrapMode = mode }; }
		public void Play(string name) { foreach (KeyValuePair<string, AnimationState> s in states) s.Value.playing = s.Key == name; }
		public void CrossFade(string name) { Play(name); }
		public void Stop() { foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; } }
		public bool IsPlaying(string name) { return states.ContainsKey(name) && states[name].playing; }

		// At an end, Loop wraps, ClampForever holds the last frame, and the rest stop and rewind.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in states.Values)
			{
				if (!s.playing) continue;
				s.time += deltaTime * s.speed;
				if (s.time > 0 && s.time < s.length || s.speed == 0) continue;
				if (s.wrapMode == WrapMode.Loop) s.time = (s.time % s.length + s.length) % s.length;
				else if (s.wrapMode == WrapMode.ClampForever) s.time = Mathf.Clamp(s.time, 0, s.length);
				else { s.playing = false; s.time = 0; }
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioListener : Behaviour { }

	// Keeps every clip it played, one-shots too, in played.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public readonly List<AudioClip> played = new List<AudioClip>();
		bool playing;
		double since;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.now - since < clip.length); } }
		public void Play() { playing = true; since = Time.now; played.Add(clip); }
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
	}

	// Plays when its object becomes active; alive for its duration after it last played.
	public class ParticleSystem : MonoBehaviour
	{
		public float duration = 1;
		public bool enableEmission = true;
		double started = double.NaN;

		void OnEnable() { started = Time.now; }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Systems(withChildren)) p.started = Time.now; }
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem p in Systems(withChildren)) if (Time.now - p.started < p.duration) return true;
			return false;
		}
		ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
	}
}
