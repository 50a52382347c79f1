// Stand-in for the Unity engine's object model: objects, game objects, components and transforms, with their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return !(o is null) && !o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (!a || !b)
			{
				return !a && !b;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object u ? this == u : o == null && !this;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		/// <summary>
		/// Only a GameObject can be cloned here. Unity also accepts a component, clones its object
		/// and returns the matching component of the copy.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject copy = Engine.Copy(original as GameObject, null);
			Engine.RefreshTree(copy);
			return copy as T;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			GameObject copy = Engine.Copy((GameObject)original, parent);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.RefreshTree(copy);
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				Engine.pendingDestroy.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.kept = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components)
					{
						if (c is T t && !c.destroyed)
						{
							return t;
						}
					}
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, kept, asset;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }

		public GameObject gameObject => this;

		public bool activeSelf => active;

		public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				if (!Engine.building)
				{
					Debug.Log(name + (value ? " shown" : " hidden"));
				}
				Engine.RefreshTree(this);
			}
		}

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.OfType<T>().ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is Behaviour b)
			{
				Engine.behaviours.Add(b);
			}
			Engine.Refresh(c);
			return c;
		}

		/// <summary>
		/// Names are compared whole, so a path such as "a/b" never matches, whereas Unity's Find
		/// follows such paths.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		/// <summary>
		/// An unknown tag just gives null when nothing carries it. Unity throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public string tag => gameObject.tag;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : class
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, live;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				isEnabled = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// The coroutine starts and runs to its first yield even on an inactive object. Unity
		/// refuses to start it there and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Time.time + time));
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Transform : Component
	{
		Vector3 localPos, localScl = Vector3.one;
		Quaternion localRot = Quaternion.identity;
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }

		public Quaternion localRotation { get => localRot; set => localRot = value.Normalized(); }

		public Vector3 localScale { get => localScl; set => localScl = value; }

		public Vector3 position
		{
			get => parentT == null ? localPos : parentT.TransformPoint(localPos);
			set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRot : parentT.rotation * localRot;
			set => localRot = parentT == null ? value.Normalized() : Quaternion.Inverse(parentT.rotation) * value.Normalized();
		}

		internal Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

		public Vector3 eulerAngles => rotation.eulerAngles;

		internal Transform root => parentT == null ? this : parentT.root;

		public Transform parent { get => parentT; set => SetParent(value); }

		public void SetParent(Transform newParent)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = newParent;
			parentT?.children.Add(this);
			position = pos;
			rotation = rot;
			Vector3 p = parentT == null ? Vector3.one : parentT.lossyScale;
			localScl = new Vector3(p.x == 0 ? 0 : scale.x / p.x, p.y == 0 ? 0 : scale.y / p.y, p.z == 0 ? 0 : scale.z / p.z);
			Engine.RefreshTree(gameObject);
		}

		/// <summary>
		/// Only direct children are matched by whole name. Unity's Transform.Find also follows
		/// "a/b" paths.
		/// </summary>
		public Transform Find(string n)
		{
			return children.FirstOrDefault(c => c.name == n);
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			return position + rotation * Vector3.Scale(lossyScale, p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}
	}
}
