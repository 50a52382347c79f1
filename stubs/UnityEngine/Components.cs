// Stand-in for the Unity engine's built-in components: state the scripts set and read, a pinhole camera and box raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public float speed = 1;

		public void SetBool(string name, bool value)
		{
			if (GetBool(name) != value)
			{
				Debug.Log("Animator " + gameObject.name + ": " + name + " = " + value);
			}
			bools[name] = value;
		}

		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play only sets isPlaying and logs, with no sound. isPlaying then stays true until Stop
		/// is called, whereas in Unity it turns false once the clip ends.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			Debug.Log("Sound " + gameObject.name + " plays");
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class ParticleSystem : Component
	{
		bool emission;

		public bool enableEmission
		{
			get => emission;
			set
			{
				if (emission != value)
				{
					Debug.Log("Particles " + gameObject.name + ": emission " + (value ? "on" : "off"));
				}
				emission = value;
			}
		}

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		internal bool visible;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = new Color(1, 1, 1, 1);
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public enum RenderMode
	{
		ScreenSpaceOverlay,
		ScreenSpaceCamera,
		WorldSpace
	}

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
	}

	public class RectTransform : Component
	{
		public Vector2 sizeDelta;

		/// <summary>
		/// The rect is always centred on the pivot here. Unity places it by the RectTransform's
		/// pivot.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + p.x / p.z * Focal, Screen.height / 2f + p.y / p.z * Focal, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1);
			return new Ray(transform.position, transform.rotation * local);
		}

		internal bool Sees(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return s.z > 0 && s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Only enabled BoxColliders are tested, and each box is treated as aligned to the world
		/// axes, ignoring the object's rotation. A ray starting inside a box hits it at distance 0,
		/// whereas Unity tests every collider shape, oriented, and ignores colliders that contain
		/// the ray origin.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = ~0)
		{
			hitInfo = default;
			float best = maxDistance;
			bool found = false;
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
				{
					continue;
				}
				foreach (BoxCollider box in go.components.OfType<BoxCollider>())
				{
					if (box.enabled && Enter(ray, go.transform.TransformPoint(box.center), Vector3.Scale(box.size, go.transform.lossyScale), out float t) && t <= best)
					{
						best = t;
						found = true;
						hitInfo = new RaycastHit { point = ray.origin + ray.direction * t, transform = go.transform };
					}
				}
			}
			return found;
		}

		static bool Enter(Ray ray, Vector3 center, Vector3 size, out float enter)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] c = { center.x, center.y, center.z }, h = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (Math.Abs(o[i] - c[i]) > h[i])
					{
						enter = 0;
						return false;
					}
					continue;
				}
				float t1 = (c[i] - h[i] - o[i]) / d[i], t2 = (c[i] + h[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			enter = near;
			return near <= far;
		}
	}
}
