// Stand-in for the Unity engine (Unity is not on this machine): objects, components and the
// messages that Unity sends to scripts by name. No renderer, no collision detection.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go) {
				go.Remove();
			} else if (obj is Component c) {
				c.gameObject.components.Remove(c);
			}
		}

		/// <summary>
		/// Copies the object, its components and its children; references among them point at the copies.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			GameObject go = original.Copy(copies);
			go.name = original.name + "(Clone)";
			go.transform.position = position;
			foreach (Component c in copies.Values.OfType<Component>()) {
				for (System.Type t = c.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object value && copies.TryGetValue(value, out Object copy)) {
							f.SetValue(c, copy);
						}
					}
				}
			}
			go.Play();
			return go;
		}

		public static T FindObjectOfType<T>()
		{
			return GameObject.Live<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		// The objects in play; prefabs are never in it.
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public string name;
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform => (Transform)components[0];

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(go => go.activeSelf && go.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return scene.Where(go => go.activeSelf && go.tag == tag).ToArray();
		}

		// The components of type T on the active objects in play.
		internal static List<T> Live<T>()
		{
			return scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public void SetActive(bool value)
		{
			bool enable = value && !activeSelf && scene.Contains(this);
			activeSelf = value;
			if (enable) {
				Wake();
			}
		}

		/// <summary>
		/// Calls the method of that name on each script of the object, private ones too, with the value
		/// when the method takes one.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				if (b.live) {
					b.Call(methodName, value);
				}
			}
		}

		internal void Wake()
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				if (!b.awoken) {
					b.awoken = true;
					b.Call("Awake", null);
				}
				b.Call("OnEnable", null);
			}
		}

		internal GameObject Copy(Dictionary<Object, Object> copies)
		{
			GameObject go = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			go.components.Clear();
			copies[this] = go;
			foreach (Component c in components) {
				Component copy = c.Clone();
				copy.gameObject = go;
				go.components.Add(copy);
				copies[c] = copy;
			}
			go.transform.children = new List<Transform>();
			foreach (Transform child in transform.children) {
				child.gameObject.Copy(copies).transform.SetParent(go.transform);
			}
			return go;
		}

		internal void Play()
		{
			scene.Add(this);
			foreach (Transform child in transform.children) {
				child.gameObject.Play();
			}
			if (activeSelf) {
				Wake();
			}
		}

		internal void Remove()
		{
			destroyed = true;
			scene.Remove(this);
			foreach (Transform child in transform.children) {
				child.gameObject.Remove();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public bool CompareTag(string tag)
		{
			return gameObject.CompareTag(tag);
		}

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		internal bool live => !gameObject.destroyed && gameObject.activeSelf && gameObject.components.Contains(this);

		// An exception in a message is logged and the frame goes on, as in Unity.
		internal void Call(string message, object value)
		{
			MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}
	}
}
