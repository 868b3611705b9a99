// Stand-in for the Unity engine's player loop. Not Unity API: Boot and Run are the one entry that the
// host and the tests use to start a scene and step frames with the input they set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Input held during the frames of one Engine.Run call.</summary>
	public sealed class InputState
	{
		public HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public bool mouseButton;
		public Vector3? mousePosition;
		public Touch[] touches = new Touch[0];
		public Dictionary<string, float> axes = new Dictionary<string, float>();
	}

	public static class Engine
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		internal static bool Loading;
		internal static bool CreatingAssets;
		internal static int PendingScene = -1;
		internal static bool QuitRequested;

		/// <summary>Destroys everything, resets the clock and prefs, and loads the given scene.</summary>
		public static void Boot(int scene, string persistentDataPath)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			s_objects.Clear();
			s_coroutines.Clear();
			s_toDestroy.Clear();
			QuitRequested = false;
			PendingScene = -1;
			Time.Reset();
			Input.Set(null);
			Application.persistentDataPath = persistentDataPath;
			System.IO.Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.Load();
			LoadScene(scene);
		}

		/// <summary>Runs the given number of frames with the input held; false once the program has quit.</summary>
		public static bool Run(int frames, InputState input = null)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				Time.Advance();
				Input.Set(input);
				List<Behaviour> live = LiveBehaviours().ToList();
				foreach (Behaviour b in live)
				{
					if (!b.m_started && Alive(b))
					{
						b.m_started = true;
						Call(b, "Start");
					}
				}
				// Physics is stepped exactly once per frame here, before Update; Unity steps
				// physics zero or more times per frame on its fixed timestep.
				Physics.Step();
				foreach (Behaviour b in live)
					if (Alive(b))
						Call(b, "Update");
				StepCoroutines(false);
				foreach (Behaviour b in live)
					if (Alive(b))
						Call(b, "LateUpdate");
				StepCoroutines(true);
				foreach (KeyValuePair<Object, float> pending in s_toDestroy.ToArray())
				{
					if (pending.Value <= Time.time)
					{
						s_toDestroy.Remove(pending);
						if (pending.Key)
							DestroyNow(pending.Key);
					}
				}
				if (PendingScene >= 0)
				{
					int scene = PendingScene;
					PendingScene = -1;
					LoadScene(scene);
				}
			}
			return !QuitRequested;
		}

		/// <summary>Sends a message with its argument to every live script, as the engine does for OnApplicationPause.</summary>
		public static void Broadcast(string message, object argument)
		{
			foreach (Behaviour b in LiveBehaviours().ToList())
				if (Alive(b))
					Call(b, message, argument);
		}

		static void LoadScene(int scene)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_isAsset && go.transform.parent == null && !go.m_keepOnLoad && !go.m_destroyed)
					DestroyNow(go);
			s_objects.RemoveAll(go => go.m_destroyed);
			SceneManagement.SceneManager.s_current = scene;
			Debug.Log("Engine: loads scene " + scene);
			SceneBuilder.Build(scene);
		}

		internal static bool IsEngineType(Type type)
		{
			return type.Namespace != null && type.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return s_objects.Where(go => !go.m_destroyed && !go.m_isAsset).ToList();
		}

		internal static void Register(GameObject go)
		{
			s_objects.Add(go);
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (GameObject go in SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_components.ToArray())
						if (c is Behaviour b && b.enabled && !b.m_destroyed)
							yield return b;
		}

		static bool Alive(Behaviour b)
		{
			return !b.m_destroyed && b.enabled && b.gameObject.activeInHierarchy;
		}

		internal static object Call(Component target, string message, params object[] args)
		{
			Type type = target.GetType();
			string key = type.FullName + "." + message + "/" + args.Length;
			MethodInfo method;
			if (!s_methods.TryGetValue(key, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				s_methods[key] = method;
			}
			if (method == null)
				return null;
			object result;
			try
			{
				result = method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
			// Any message method that returns an IEnumerator, Awake and Update included, is run
			// here as a coroutine; Unity runs Start this way but logs an error for Awake or Update
			// written as coroutines.
			if (result is IEnumerator routine && target is MonoBehaviour mb)
				StartCoroutine(mb, routine);
			return result;
		}

		/// <summary>Sends a physics message to the scripts on an object.</summary>
		internal static void SendToScripts(GameObject go, string message, object argument)
		{
			if (go == null || !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour b && b.enabled && !b.m_destroyed)
					Call(b, message, argument);
		}

		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				Awaken(c);
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.activeInHierarchy)
					Activate(child.gameObject);
		}

		internal static void Awaken(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.m_destroyed || !b.gameObject.activeInHierarchy)
				return;
			if (!b.m_awoken)
			{
				b.m_awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b.m_onEnableCalled && !b.m_destroyed && b.gameObject.activeInHierarchy)
				Enable(b);
		}

		internal static void Enable(Behaviour b)
		{
			b.m_onEnableCalled = true;
			Call(b, "OnEnable");
		}

		internal static void Disable(Behaviour b)
		{
			if (!b.m_onEnableCalled)
				return;
			b.m_onEnableCalled = false;
			Call(b, "OnDisable");
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Behaviour b)
					Disable(b);
				if (c is MonoBehaviour mb)
					StopCoroutines(mb);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf)
					Deactivate(child.gameObject);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_toDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy)
					Deactivate(go);
				foreach (Transform child in go.transform.m_children.ToArray())
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_components.ToArray())
					DestroyComponent(c);
				if (go.transform.m_parent != null)
					go.transform.m_parent.m_children.Remove(go.transform);
				go.m_destroyed = true;
				s_objects.Remove(go);
				return;
			}
			Component component = obj as Component;
			if (component is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			if (component != null)
			{
				if (component is Behaviour b)
					Disable(b);
				DestroyComponent(component);
				component.gameObject.m_components.Remove(component);
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
				StopCoroutines(mb);
			if (c is Behaviour b && b.m_awoken)
				Call(b, "OnDestroy");
			c.m_destroyed = true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_owner == (object)owner)
				{
					co.m_done = true;
					s_coroutines.Remove(co);
				}
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done || (co.m_waitFor is WaitForEndOfFrame) != endOfFrame)
					continue;
				if (co.m_waitFor is Coroutine other && !other.m_done)
					continue;
				if (co.m_waitFor is WaitForSeconds && Time.time < co.m_resumeAt)
					continue;
				if (co.m_waitFor == null && co.m_resumeAt >= Time.frameCount)
					continue;
				Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					co.m_stack.Clear();
					co.m_stack.Push(top);
				}
				if (co.m_done)
					return;
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0)
					{
						co.m_done = true;
						s_coroutines.Remove(co);
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				if (current is Coroutine other && other.m_done)
					continue;
				co.m_waitFor = current is YieldInstruction ? current : null;
				co.m_resumeAt = current is WaitForSeconds wait ? Time.time + wait.m_Seconds : Time.frameCount;
				return;
			}
		}
	}
}
