// Stands in for the Unity engine (4.x API): scene objects, their components and transforms.
// The engine is not rebuilt; this holds what src/ calls, with the plain behaviour the scripts expect.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only a GameObject can be copied here: any other original fails the cast with an
	/// InvalidCastException, while Unity's Instantiate also copies a lone component and returns the
	/// copy of that component.
	/// </summary>
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		// A destroyed object equals null and is false as a bool, as in the engine.
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object o) { if (o) Engine.doomed.Add(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject go = Engine.Copy((GameObject)original, null);
			go.transform.position = position;
			go.transform.rotation = rotation;
			Engine.Refresh(go);
			return go;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab;

		public GameObject(string name)
		{
			this.name = name;
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		// Prefabs, and all below them, are kept out of the scene.
		internal bool inScene { get { return !destroyed && (transform.parent != null ? transform.parent.gameObject.inScene : !prefab); } }

		public void SetActive(bool value) { active = value; Engine.Refresh(this); }
		public void SetActiveRecursively(bool value) { Set(this, value); Engine.Refresh(this); }
		static void Set(GameObject go, bool value) { go.active = value; foreach (Transform t in go.transform.children) Set(t.gameObject, value); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}
		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			Engine.Each(this, true, g => { foreach (Component c in g.components) if (c is T t) list.Add(t); });
			return list.ToArray();
		}

		/// <summary>
		/// A tag that no object carries gives null here, while Unity throws a UnityException for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in Engine.Scene) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.Scene) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}

		// Messages reach active objects only; the options are taken and not checked.
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Each(this, false, g => Engine.Send(g, methodName, value));
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			Engine.Each(this, true, g => Engine.Send(g, methodName, null));
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, options);
		}

		// A copy with the same field values, for Instantiate.
		internal Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour b) b.awoken = b.started = b.live = false;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		public void StartCoroutine(string methodName) { Engine.Call(this, methodName, null); }
		public void StopCoroutine(string methodName)
		{
			foreach (Engine.Routine r in Engine.routines) if (ReferenceEquals(r.owner, this) && r.name == methodName) r.stopped = true;
		}
		public void Invoke(string methodName, float time)
		{
			Engine.routines.Add(new Engine.Routine { owner = this, name = methodName, until = Time.now + time, frame = Time.frameCount });
		}
	}

	// Position and rotation, local to the parent; there is no scale.
	public sealed class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Setting the parent keeps the local position and rotation.
		public Transform parent
		{
			get { return mParent; }
			// Unity's parent setter keeps the world position and rotation by changing the local
			// ones; this one leaves the local values, so the object moves with its new parent.
			set
			{
				if (!(mParent is null)) mParent.children.Remove(this);
				mParent = value;
				if (!(value is null)) value.children.Add(this);
			}
		}
		public Vector3 position
		{
			get { return parent != null ? parent.position + parent.rotation * localPosition : localPosition; }
			set { localPosition = parent != null ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
		}
		public Quaternion rotation
		{
			get { return parent != null ? parent.rotation * localRotation : localRotation; }
			set { localRotation = parent != null ? Quaternion.Inverse(parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 InverseTransformPoint(Vector3 point) { return Quaternion.Inverse(rotation) * (point - position); }
		public int GetChildCount() { return children.Count; }
	}
}
