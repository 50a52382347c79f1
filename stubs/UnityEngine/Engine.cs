// Stand-in for the Unity player loop: the host registers scenes and drives frames; coroutines, invokes, visibility, destroys and scene loads run here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
		internal static Scene activeScene = new Scene { name = string.Empty, buildIndex = -1 };
		internal static int pendingScene = -1;
		internal static bool building;
		static int frameCount;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void AddScene(string name, System.Action build)
		{
			scenes.Add((name, build));
		}

		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			for (int i = (int)Math.Ceiling(seconds / deltaTime - 0.001); i > 0; i--)
			{
				Frame(deltaTime);
			}
		}

		public static void Frame(float deltaTime = 0.02f)
		{
			frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (Ready(b) && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			// Only Start and Update are called each frame. Unity also calls FixedUpdate and
			// LateUpdate, which never run here.
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (Ready(b) && b.started)
				{
					Call(b, "Update");
				}
			}
			Resume(false);
			foreach (var inv in invokes.ToArray())
			{
				if (Time.time >= inv.time - 0.0001f)
				{
					invokes.Remove(inv);
					if (inv.owner.gameObject.activeInHierarchy)
					{
						Call(inv.owner, inv.method);
					}
				}
			}
			SendVisibility();
			Resume(true);
			foreach (Object o in pendingDestroy.ToArray())
			{
				DestroyNow(o);
			}
			pendingDestroy.Clear();
			if (pendingScene >= 0)
			{
				LoadNow(pendingScene);
			}
			Input.Clear();
		}

		static bool Ready(Behaviour b)
		{
			return b.live && !b.destroyed && b.gameObject.activeInHierarchy;
		}

		static void Call(Behaviour b, string method)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
				{
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, method)] = m;
			}
			try
			{
				// A type without the named method is skipped silently. That holds for Invoke names
				// too, whereas Unity logs an error when an Invoke target cannot be found.
				m?.Invoke(b, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log("Exception in " + type.Name + "." + method + ": " + e.InnerException);
			}
		}

		internal static void Refresh(Component c)
		{
			if (!(c is Behaviour b) || building || b.destroyed)
			{
				return;
			}
			bool act = b.gameObject.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			bool want = act && b.enabled && !b.destroyed;
			if (!act)
			{
				coroutines.RemoveAll(r => r.owner == b);
				invokes.RemoveAll(i => i.owner == b);
			}
			if (want != b.live)
			{
				b.live = want;
				Call(b, want ? "OnEnable" : "OnDisable");
			}
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				Refresh(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				RefreshTree(child.gameObject);
			}
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext())
				{
					c.done = true;
					coroutines.Remove(c);
					return;
				}
			}
			catch (Exception e)
			{
				Debug.Log("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frameCount;
			if (c.wait is WaitForSeconds w)
			{
				c.until = Time.time + w.seconds;
			}
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !coroutines.Contains(c))
				{
					continue;
				}
				bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
					: !endOfFrame && (c.wait is Coroutine other ? other.done
					: c.frame < frameCount && (!(c.wait is WaitForSeconds) || Time.time >= c.until - 0.0001f));
				if (ready)
				{
					Step(c);
				}
			}
		}

		/// <summary>
		/// A renderer counts as seen when any enabled camera has its object's position on screen,
		/// not its bounds as in Unity. Only OnBecameVisible is sent; unlike Unity,
		/// OnBecameInvisible never is.
		/// </summary>
		static void SendVisibility()
		{
			Camera[] cameras = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Camera>()).Where(c => c.enabled).ToArray();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Renderer r in go.components.OfType<Renderer>().ToArray())
				{
					bool visible = r.enabled && go.activeInHierarchy && cameras.Any(cam => cam.Sees(go.transform.position));
					if (visible && !r.visible)
					{
						foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
						{
							if (Ready(b))
							{
								Call(b, "OnBecameVisible");
							}
						}
					}
					r.visible = visible;
				}
			}
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed)
			{
				return;
			}
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.components.ToArray())
				{
					DestroyNow(c);
				}
				go.transform.parent?.children.Remove(go.transform);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = (Component)o;
			if (comp is Behaviour b)
			{
				coroutines.RemoveAll(r => r.owner == b);
				invokes.RemoveAll(i => i.owner == b);
				if (b.live)
				{
					b.live = false;
					Call(b, "OnDisable");
				}
				behaviours.Remove(b);
			}
			comp.destroyed = true;
			if (!(comp is Transform))
			{
				comp.gameObject.components.Remove(comp);
			}
		}

		static void LoadNow(int index)
		{
			pendingScene = -1;
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.kept && !go.asset)
				{
					DestroyNow(go);
				}
			}
			activeScene = new Scene { name = scenes[index].name, buildIndex = index };
			building = true;
			try
			{
				scenes[index].build();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null)
				{
					RefreshTree(go);
				}
			}
		}

		/// <summary>A copy of the tree under parent, named as a clone, not yet awake: the caller places it, then refreshes it.</summary>
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject go = Copy(original, map, parent);
			go.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					{
						// Every instance field, public or private, is copied, with references into
						// the copied tree remapped. Unity's Instantiate copies only serialized
						// fields and leaves the others at their defaults.
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v = f.GetValue(pair.Key);
							f.SetValue(pair.Value, v is Object u && map.TryGetValue(u, out Object mapped) ? mapped : v);
						}
					}
					if (pair.Value is Behaviour b)
					{
						b.awoken = b.started = b.live = false;
						behaviours.Add(b);
					}
				}
			}
			return go;
		}

		static GameObject Copy(GameObject original, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, layer = original.layer, active = original.active };
			map[original] = go;
			map[original.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = go;
					go.components.Add(n);
					map[c] = n;
				}
			}
			foreach (Transform child in original.transform.children)
			{
				Copy(child.gameObject, map, go.transform);
			}
			return go;
		}
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }

		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene()
		{
			return Engine.activeScene;
		}

		public static void LoadScene(string sceneName)
		{
			int index = Engine.scenes.FindIndex(s => s.name == sceneName);
			if (index < 0)
			{
				Debug.Log("Error: scene '" + sceneName + "' couldn't be loaded because it is not registered");
				return;
			}
			Engine.pendingScene = index;
		}

		/// <summary>
		/// This loads at the end of the frame exactly like LoadScene and returns nothing. Unity's
		/// version returns an AsyncOperation for tracking progress.
		/// </summary>
		public static void LoadSceneAsync(string sceneName)
		{
			LoadScene(sceneName);
		}
	}
}
