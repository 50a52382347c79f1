// Stand-in for the Unity engine's data and device services: saved prefs, JSON, resources, application, screen, input and log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		const string File = "playerprefs.json";
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		static Store store;

		class Store
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}

		static Store Data => store ??= System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Store>(System.IO.File.ReadAllText(File), options) : new Store();

		/// <summary>
		/// Every setter and DeleteAll call this, so each change is written to playerprefs.json at
		/// once. Unity keeps prefs in memory until PlayerPrefs.Save or quit.
		/// </summary>
		static void Save()
		{
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(store, options));
		}

		public static int GetInt(string key) => Data.ints.TryGetValue(key, out int v) ? v : 0;

		public static float GetFloat(string key) => Data.floats.TryGetValue(key, out float v) ? v : 0;

		public static string GetString(string key) => Data.strings.TryGetValue(key, out string v) ? v : string.Empty;

		public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

		public static void SetInt(string key, int value)
		{
			Data.ints[key] = value;
			Save();
		}

		public static void SetFloat(string key, float value)
		{
			Data.floats[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			Data.strings[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			store = new Store();
			Save();
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		/// <summary>
		/// System.Text.Json writes public fields and public properties but no private fields.
		/// Unity's JsonUtility writes public and [SerializeField] fields and no properties.
		/// </summary>
		public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, Sprite> blanks = new Dictionary<string, Sprite>();

		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject go)
			{
				go.asset = true;
				Engine.RefreshTree(go);
			}
		}

		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;

		public static T Load<T>(string path) where T : Object
		{
			if (Load(path) is T found)
			{
				return found;
			}
			// An unknown path gives a blank sprite named after the path, cached per path. Unity
			// returns null for a missing asset.
			if (typeof(T) == typeof(Sprite))
			{
				if (!blanks.TryGetValue(path, out Sprite blank))
				{
					blanks[path] = blank = new Sprite { name = path };
				}
				return blank as T;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return assets.Where(a => a.Key.StartsWith(path + "/")).Select(a => a.Value).OfType<T>().ToArray();
		}

		public static void UnloadUnusedAssets()
		{
			Debug.Log("Unused assets unloaded");
		}
	}

	public enum SystemLanguage
	{
		English,
		German,
		Portuguese,
		Spanish,
		French,
		Italian,
		Unknown
	}

	public static class Application
	{
		public static string version => typeof(Application).Assembly.GetName().Version.ToString();

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "en": return SystemLanguage.English;
					case "de": return SystemLanguage.German;
					case "pt": return SystemLanguage.Portuguese;
					case "es": return SystemLanguage.Spanish;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
		}

		/// <summary>
		/// Quit only logs and the run goes on, while a Unity player exits.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
		}
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope => false;
	}

	public static class Screen
	{
		public static int width => 1920;

		public static int height => 1080;
	}

	public static class AudioListener
	{
		public static bool pause { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public class Compass
	{
		public bool enabled { get => false; set { } }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<UnityEngine.Touch> touches = new List<UnityEngine.Touch>();
		static bool click;

		public static Compass compass { get; } = new Compass();

		public static int touchCount => touches.Count;

		public static void PressKey(KeyCode key) => keys.Add(key);

		public static void Click() => click = true;

		public static void Touch(Vector2 position, TouchPhase phase) => touches.Add(new UnityEngine.Touch { position = position, phase = phase });

		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

		public static bool GetMouseButtonDown(int button) => button == 0 && click;

		public static UnityEngine.Touch GetTouch(int index) => touches[index];

		internal static void Clear()
		{
			keys.Clear();
			touches.Clear();
			click = false;
		}
	}

	public class HideInInspector : Attribute
	{
	}

	public class SerializeField : Attribute
	{
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public class HelpURLAttribute : Attribute
	{
		public HelpURLAttribute(string url)
		{
		}
	}
}
