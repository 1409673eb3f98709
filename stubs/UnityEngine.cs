// Stand-in for the Unity engine (not Unity itself): the object model, behaviours, coroutines and the frame
// loop, with only the members that src/ calls, plus Engine, the small host side that example/ uses to
// register and load a scene, run a frame, tap an object and press an immediate-mode GUI button.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>A GameObject goes at the end of the frame; anything else, such as a clip, at once.</summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				if (!Engine.destroyed.Contains(go))
				{
					Engine.destroyed.Add(go);
				}
			}
			else if (obj != null)
			{
				obj.destroyed = true;
			}
		}

		/// <summary>As in Unity, a destroyed object can't be used.</summary>
		internal void Check()
		{
			if (destroyed)
			{
				throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
			}
		}

		public static Object Instantiate(Object original)
		{
			return ((GameObject)original).Clone();
		}
	}

	public class MissingReferenceException : SystemException
	{
		public MissingReferenceException(string message) : base(message)
		{
		}
	}

	public class Component : Object
	{
		internal GameObject host;

		public GameObject gameObject
		{
			get { host.Check(); return host; }
			internal set { host = value; }
		}
		public Transform transform { get { return gameObject.transform; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Copy()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>Runs the routine up to its first yield at once, as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			host.Check();
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.done = true;
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;

		internal void Step()
		{
			if (done)
			{
				return;
			}
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogError(e);
				return;
			}
			wait = routine.Current;
			frame = Engine.frameCount;
		}

		/// <summary>Phase 0 is after FixedUpdate, 1 after Update, 2 the frame's end.</summary>
		internal bool Ready(int phase)
		{
			if (wait is WaitForEndOfFrame)
			{
				return phase == 2;
			}
			if (wait is WaitForFixedUpdate)
			{
				return phase == 0 && Engine.frameCount > frame;
			}
			if (wait is Coroutine nested)
			{
				return phase == 1 && nested.done;
			}
			if (wait is AsyncOperation operation)
			{
				return phase == 1 && operation.isDone;
			}
			return phase == 1 && Engine.frameCount > frame;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		bool _active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy
		{
			get { return _active && (transform.parent == null || transform.parent.host.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			Check();
			_active = value;
			Engine.ActiveChanged();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Engine.Awaken();
			return c;
		}

		public T GetComponent<T>()
		{
			Check();
			return components.OfType<T>().FirstOrDefault();
		}

		/// <summary>A copy named NAME(Clone) with copies of its components' field values.</summary>
		internal GameObject Clone()
		{
			GameObject go = new GameObject(name + "(Clone)");
			go._active = _active;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
			go.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				Component copy = c.Copy();
				copy.gameObject = go;
				if (copy is MonoBehaviour b)
				{
					b.awoken = b.started = false;
				}
				go.components.Add(copy);
			}
			Engine.Awaken();
			return go;
		}
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				Engine.ActiveChanged();
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
	}

	/// <summary>
	/// The host side: scenes by name, the frame loop, taps and GUI presses. One frame: pending Starts,
	/// FixedUpdate, Update, coroutines, OnGUI, end-of-frame coroutines, then destroyed objects go.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;

		static Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static bool _loading;
		static string _next_scene;
		static AsyncOperation _next_operation;
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static string guiLabel;
		internal static int frameCount;

		public static string sceneName { get; private set; }

		/// <summary>The objects of the loaded scene, in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects; } }

		public static void RegisterScene(string name, Action build)
		{
			_scenes[name] = build;
		}

		/// <summary>Builds the scene in place of the current one, then wakes every active behaviour.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				Gone(go);
			}
			objects.Clear();
			destroyed.Clear();
			coroutines.Clear();
			_next_scene = null;
			sceneName = name;
			_loading = true;
			try
			{
				_scenes[name]();
			}
			finally
			{
				_loading = false;
			}
			Awaken();
		}

		internal static AsyncOperation LoadLater(string name)
		{
			_next_scene = name;
			_next_operation = new AsyncOperation();
			return _next_operation;
		}

		/// <summary>Takes a built object out of the scene, as an asset to instantiate from.</summary>
		public static void MakePrefab(GameObject go)
		{
			objects.Remove(go);
		}

		public static void Frame()
		{
			frameCount++;
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			SendAll("FixedUpdate");
			RunCoroutines(0);
			SendAll("Update");
			foreach (AudioSource source in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<AudioSource>()).ToArray())
			{
				source.Advance(FrameTime);
			}
			RunCoroutines(1);
			SendAll("OnGUI");
			guiLabel = null;
			RunCoroutines(2);

			foreach (GameObject go in destroyed.ToArray())
			{
				go.transform.parent = null;
				RemoveTree(go.transform);
			}
			destroyed.Clear();
			coroutines.RemoveAll(c => c.done);

			if (_next_scene != null)
			{
				AsyncOperation operation = _next_operation;
				LoadScene(_next_scene);
				operation.isDone = true;
			}
		}

		/// <summary>Mouse down then up on the object, as a click on its collider.</summary>
		public static void Tap(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
			{
				Send(b, "OnMouseDown");
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToArray())
			{
				Send(b, "OnMouseUp");
			}
		}

		/// <summary>The GUI.Button with this label reports a press in the next OnGUI.</summary>
		public static void PressGui(string label)
		{
			guiLabel = label;
		}

		internal static void Awaken()
		{
			if (_loading)
			{
				return;
			}
			foreach (GameObject go in objects.Where(o => o.activeInHierarchy).ToArray())
			{
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		internal static void ActiveChanged()
		{
			Awaken();
			foreach (Coroutine c in coroutines.Where(c => !c.owner.host.activeInHierarchy))
			{
				c.done = true;
			}
		}

		static void RemoveTree(Transform t)
		{
			objects.Remove(t.host);
			foreach (Coroutine c in coroutines.Where(c => c.owner.host == t.host))
			{
				c.done = true;
			}
			Gone(t.host);
			foreach (Transform child in t.children)
			{
				RemoveTree(child);
			}
		}

		/// <summary>OnDestroy to each behaviour that had its Awake, then the object (and so its components) is destroyed.</summary>
		static void Gone(GameObject go)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
			{
				Send(b, "OnDestroy");
			}
			go.destroyed = true;
		}

		static MonoBehaviour[] Behaviours()
		{
			return objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>())
				.Where(b => b.awoken && b.enabled).ToArray();
		}

		static void SendAll(string message)
		{
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
			{
				if (b.gameObject.activeInHierarchy)
				{
					Send(b, message);
				}
			}
		}

		static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.done && c.Ready(phase))
				{
					c.Step();
				}
			}
		}

		static void Send(MonoBehaviour b, string message)
		{
			Type type = b.GetType();
			if (!_methods.TryGetValue((type, message), out MethodInfo method))
			{
				method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				_methods[(type, message)] = method;
			}
			try
			{
				method?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				// Unity logs a script's exception and goes on with the frame.
				Debug.LogError(e.InnerException);
			}
		}
	}
}
