// Stands in for the Unity engine: the frame loop. The host builds the scene, then calls Frame,
// which calls the scripts' message methods in the engine's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by this fixed 1/60 s times timeScale, unlike Unity, where
		/// deltaTime is the measured length of the last frame.
		/// </summary>
		public static float Step = 1f / 60f;
		public static bool Quit;	// set by Application.Quit

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A coroutine, or an Invoke when it has no enumerator.
		internal class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator it;
			public double until;
			public int frame;
			public bool stopped;
		}

		public static IEnumerable<GameObject> Scene
		{
			get { foreach (GameObject g in objects.ToArray()) if (g.inScene) yield return g; }
		}

		// A new scene: what was there is gone, and time, input, screen and PlayerPrefs start afresh.
		public static void Reset()
		{
			foreach (GameObject g in objects) Kill(g);
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			Time.now = 0;
			Time.frameCount = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Input.keys.Clear();
			Input.buttons.Clear();
			Input.touches = new Touch[0];
			Screen.width = 800;
			Screen.height = 480;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Quit = false;
			PlayerPrefs.Open(null);
			Random.Seed();
		}

		// An object kept out of the scene, for Instantiate to copy.
		public static GameObject Prefab(string name) { return new GameObject(name) { prefab = true }; }

		public static void Frame()
		{
			Time.deltaTime = Step * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour b in Live())
				if (!b.started) { b.started = true; Call(b, "Start", null); }
			Each("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.stopped || r.frame >= Time.frameCount || Time.now + 1e-4 < r.until) continue;
				if (r.it != null) { if (!Next(r)) r.stopped = true; }
				else { r.stopped = true; if (r.owner.live) Call(r.owner, r.name, null); }
			}
			routines.RemoveAll(r => r.stopped);
			foreach (GameObject g in objects.ToArray())
				if (g.inScene && g.activeInHierarchy && g.GetComponent<Animation>() is Animation a) a.Advance(Time.deltaTime);
			Each("LateUpdate");
			// OnGUI runs twice a frame, for Layout and Repaint only; Unity also calls it for input
			// events such as mouse and key events.
			foreach (EventType e in new[] { EventType.Layout, EventType.Repaint }) { Event.current.type = e; Each("OnGUI"); }
			foreach (Object o in doomed.ToArray())
			{
				if (o is GameObject g) { g.transform.parent = null; Kill(g); }
				else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; if (c is MonoBehaviour b) Stop(b); }
			}
			doomed.Clear();
			objects.RemoveAll(g => g.destroyed);
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				foreach (Component c in g.components)
					if (c is MonoBehaviour b && b.live && b.enabled) list.Add(b);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live()) if (b.live && b.enabled) Call(b, message, null);
		}

		internal static void Each(GameObject go, bool children, Action<GameObject> action)
		{
			if (!go.activeInHierarchy) return;
			action(go);
			if (children) foreach (Transform t in go.transform.children.ToArray()) Each(t.gameObject, true, action);
		}

		internal static void Send(GameObject go, string name, object value)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Call(b, name, value);
		}

		// Calls a method of the script by name, private too, with no argument or one. One that
		// returns IEnumerator runs as a coroutine. An exception is logged, and the frame goes on.
		internal static void Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = Method(b.GetType(), name);
			if (m == null) return;
			ParameterInfo[] p = m.GetParameters();
			try
			{
				if (p.Length > 0 && value is IConvertible && p[0].ParameterType.IsPrimitive) value = Convert.ChangeType(value, p[0].ParameterType);
				if (m.Invoke(b, p.Length == 0 ? null : new object[] { value }) is IEnumerator it)
				{
					Routine r = new Routine { owner = b, name = name, it = it };
					if (Next(r)) routines.Add(r);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(b.GetType().Name + "." + name + ": " + (e is TargetInvocationException ? e.InnerException : e));
			}
		}

		static MethodInfo Method(Type type, string name)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
			return methods[(type, name)] = found;
		}

		// Runs a coroutine to its next yield; null waits a frame, WaitForSeconds scaled time.
		static bool Next(Routine r)
		{
			bool more;
			try { more = r.it.MoveNext(); }
			catch (Exception e) { Console.Error.WriteLine(r.owner.GetType().Name + "." + r.name + ": " + e); return false; }
			if (!more) return false;
			r.frame = Time.frameCount;
			r.until = r.it.Current is WaitForSeconds w ? Time.now + w.seconds : 0;
			return true;
		}

		// Awake on first becoming active in the scene, then OnEnable; going inactive ends coroutines.
		internal static void Refresh(GameObject go)
		{
			bool on = go.inScene && go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.live == on) continue;
				b.live = on;
				if (!on) { Stop(b); continue; }
				if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
				if (b.enabled) Call(b, "OnEnable", null);
			}
			foreach (Transform t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}

		static void Stop(MonoBehaviour b)
		{
			b.live = false;
			foreach (Routine r in routines) if (ReferenceEquals(r.owner, b)) r.stopped = true;
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour b) Stop(b); }
			foreach (Transform t in go.transform.children) Kill(t.gameObject);
		}

		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
			{
				if (c is Transform) continue;
				Component k = c.Clone();
				k.gameObject = go;
				go.components.Add(k);
			}
			foreach (Transform t in original.transform.children) Copy(t.gameObject, go.transform);
			return go;
		}
	}
}
