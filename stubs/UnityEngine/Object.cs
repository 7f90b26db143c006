// Stand-in for the Unity engine (UnityEngine.dll), which cannot run here and no registry serves.
// This file: objects, GameObjects, components and the messages that the host sends by name.
// Only the members that the game's scripts call, and the engine's own side that the example and
// the tests drive.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		bool mDestroyed;
		public virtual string name { get; set; }

		// As in Unity, a destroyed object is false and equals null.
		public static implicit operator bool(Object obj) { return !ReferenceEquals(obj, null) && !obj.mDestroyed; }
		public static bool operator ==(Object a, Object b) { return (a ? (object)a : null) == (b ? (object)b : null); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) {
			if (!obj) return;
			if (obj is GameObject go) go.destroy();
			obj.mDestroyed = true;
		}
		public static void DontDestroyOnLoad(Object target) {}
	}

	public sealed class GameObject : Object {
		static readonly List<GameObject> sAll = new List<GameObject>();
		readonly List<Component> mComponents = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			sAll.Add(this);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			Component c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			mComponents.Add(c);
			return c;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return mComponents.Find(type.IsInstanceOfType); }
		public void SetActive(bool value) { activeSelf = value; }

		// The engine's side: Find looks among the active GameObjects, SendMessage calls the method
		// of that name on each component, as Unity sends its messages and native callbacks.
		public static GameObject Find(string name) { return sAll.Find(g => g.activeSelf && g.name == name); }
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) {
			foreach (Component c in mComponents.ToArray()) {
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (c && m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		internal void destroy() {
			foreach (Transform child in transform.children.ToArray()) Destroy(child.gameObject);
			SendMessage("OnDestroy");
			transform.parent = null;
			foreach (Component c in mComponents) Destroy(c);
			sAll.Remove(this);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class MonoBehaviour : Component {}

	public class Transform : Component {
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent {
			get { return mParent; }
			set {
				if (mParent) mParent.children.Remove(this);
				mParent = value;
				if (value) value.children.Add(this);
			}
		}
		public Transform Find(string name) { return children.Find(t => t.name == name); }
	}

	public class Renderer : Component {
		public Material material;
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("PlayOneShot " + clip.name); }
	}
}
