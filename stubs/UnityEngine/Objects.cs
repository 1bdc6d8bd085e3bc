// Stand-in for UnityEngine (the host engine, not rebuilt): objects, components and the scene that the game's scripts run in.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		public HideFlags hideFlags;

		// Instantiate copies an object; a GameObject with its children and components.
		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject) return ((GameObject)original).Copy(new Dictionary<Object, Object>(), true);
			// Any other object comes back as a shallow copy; Unity, given a component, copies that
			// component's whole GameObject and returns the copy's matching component.
			return (Object)original.MemberwiseClone();
		}

		// Destroy takes a GameObject out of the scene.
		public static void Destroy(Object obj)
		{
			// In this stub only a GameObject is removed, and at once; Unity destroys components
			// and other objects too, and only after the current frame's Update.
			if (obj is GameObject) Host.Remove((GameObject)obj);
		}

		internal Object Clone() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool active = true;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			// This stub calls no Awake when a component is added; Unity calls it here when the
			// object is active.
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// An active object of the scene by name.
		public static GameObject Find(string name)
		{
			// Matches the whole name only; Unity also takes a path such as "a/b" to reach a child.
			foreach (GameObject go in Host.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public void SendMessage(string methodName) { Host.Send(this, methodName, new object[0]); }

		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, new object[] { value }); }

		// A copy with its children and components; the copies' fields point at the copies.
		internal GameObject Copy(Dictionary<Object, Object> map, bool root)
		{
			GameObject go = (GameObject)Clone();
			go.components = new List<Component>();
			map[this] = go;
			foreach (Component c in components)
			{
				Component copy = c.CopyFor(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			go.transform = (Transform)map[transform];
			go.transform.children = new List<Transform>();
			go.transform.parent = null;
			foreach (Transform child in transform.children) child.gameObject.Copy(map, false).transform.parent = go.transform;
			Host.objects.Add(go);
			if (!root) return go;
			go.name = name + "(Clone)";
			foreach (Object o in map.Values)
			{
				if (!(o is Component)) continue;
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(o);
						if (value is Object && map.ContainsKey((Object)value)) f.SetValue(o, map[(Object)value]);
					}
				}
			}
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		public Component GetComponent(string type) { return gameObject.GetComponent(type); }

		internal virtual Component CopyFor(GameObject go)
		{
			Component copy = (Component)Clone();
			copy.gameObject = go;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}

		// A transform by its path of names below this one.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Adds the vector straight to localPosition; Unity's Translate by default moves along the
		/// object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation) { localPosition = localPosition + translation; }

		public void Rotate(float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
		{
			Coroutine c = new Coroutine();
			c.owner = this;
			c.routine = routine;
			Host.coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal int yieldFrame;
		internal float resumeTime;
		internal bool done;

		// Runs to the next yield: WaitForSeconds waits by Time.time, anything else (WWW, null) a frame.
		internal void Step()
		{
			done = !Host.Run(() => routine.MoveNext(), false);
			if (done) return;
			yieldFrame = Host.frameCount;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeTime = wait == null ? 0 : Time.time + wait.seconds;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// The host's loop: the scene's objects, and the frames that Unity would run.
	public static class Host
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		public static int frameCount;

		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			frameCount = 0;
			Time.time = 0;
			Application.targetFrameRate = -1;
		}

		// A prefab is an asset, not in the scene: Find does not return it or its children.
		public static GameObject Prefab(GameObject go)
		{
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
			return go;
		}

		internal static void Remove(GameObject go)
		{
			go.transform.parent = null;
			Prefab(go);
		}

		// Start() once for each behaviour of the scene, then Update(), then the coroutines that are due.
		public static void Frame()
		{
			frameCount++;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.started) continue;
				b.started = true;
				Invoke(b, "Start", new object[0]);
			}
			foreach (MonoBehaviour b in behaviours)
				if (objects.Contains(b.gameObject)) Invoke(b, "Update", new object[0]);
			foreach (Coroutine c in coroutines.ToArray())
				if (!objects.Contains(c.owner.gameObject)) c.done = true;
				else if (frameCount > c.yieldFrame && Time.time >= c.resumeTime) c.Step();
			coroutines.RemoveAll(c => c.done);
			Time.time += 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
		}

		// SendMessage: the method of that name on each MonoBehaviour of the object, private ones too.
		internal static void Send(GameObject go, string methodName, object[] args)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour) received |= Invoke(c, methodName, args);
			// This stub logs a plain message; Unity reports a missing receiver as an error.
			if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		static bool Invoke(Component c, string methodName, object[] args)
		{
			foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (m.Name != methodName || m.GetParameters().Length != args.Length) continue;
				Run(() => m.Invoke(c, args), null);
				return true;
			}
			return false;
		}

		// An exception in a script is printed, as Unity logs it, and the frame goes on.
		internal static T Run<T>(Func<T> call, T failed)
		{
			try
			{
				return call();
			}
			catch (Exception e)
			{
				if (e is TargetInvocationException) e = e.InnerException;
				Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				return failed;
			}
		}
	}
}
