// Plays the engine's part: loads the main menu, then feeds the actions given on the command line, one second of frames after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static string scene = string.Empty;

	public static void Main(string[] args)
	{
		Scenes.Register();
		SceneManager.LoadScene("MainMenu");
		Play(1);
		foreach (string action in args)
		{
			Debug.Log("> " + action);
			Do(action);
			Play(1);
		}
	}

	/// <summary>Runs frames for that many seconds, printing the active scene whenever it changes.</summary>
	public static void Play(float seconds)
	{
		for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--)
		{
			Engine.Frame();
			if (SceneManager.GetActiveScene().name != scene)
			{
				scene = SceneManager.GetActiveScene().name;
				Debug.Log("Scene: " + scene);
			}
		}
	}

	public static void Do(string action)
	{
		string[] parts = action.Split(':', 2);
		string arg = parts.Length > 1 ? parts[1] : null;
		float[] numbers = arg?.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
		switch (parts[0])
		{
			case "esc":
				Input.PressKey(KeyCode.Escape);
				break;
			case "click":
				Input.Click();
				break;
			case "tap":
				Touch(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[0], numbers[1]));
				break;
			case "drag":
				Touch(new Vector2(numbers[0], numbers[1]), new Vector2(numbers[2], numbers[3]));
				break;
			case "wait":
				Play(numbers[0]);
				break;
			case "mode":
				UnityEngine.Object.FindObjectOfType<EGO.GameOptions>().myState = Enum.Parse<EGO.GameOptions.gameState>(arg);
				break;
			case "show":
				Show(arg);
				break;
			case "notify":
				UTNotifications.Manager.Instance.ScheduleNotification(DateTime.Now, "Notification", "Notification " + arg, int.Parse(arg), null, string.Empty);
				break;
			default:
				Click(parts[0], arg);
				break;
		}
	}

	/// <summary>A touch that begins at one point, moves to the other and ends there, a frame each.</summary>
	static void Touch(Vector2 from, Vector2 to)
	{
		Input.Touch(from, TouchPhase.Began);
		Play(0.02f);
		Input.Touch(to, TouchPhase.Moved);
		Play(0.02f);
		Input.Touch(to, TouchPhase.Ended);
	}

	/// <summary>Logs an object's state (found by a path of names from an active root): active or not, its parent and the public fields of its engine components.</summary>
	static void Show(string path)
	{
		string[] names = path.Split('/');
		Transform t = GameObject.Find(names[0])?.transform;
		for (int i = 1; i < names.Length && t != null; i++)
		{
			t = t.Find(names[i]);
		}
		if (t == null)
		{
			Debug.Log("No object " + path);
			return;
		}
		string state = path + ": " + (t.gameObject.activeSelf ? "active" : "inactive") + ", parent " + (t.parent ? t.parent.name : "none");
		foreach (Component c in t.gameObject.GetComponents<Component>().Where(c => !(c is Transform) && c.GetType().Namespace.StartsWith("UnityEngine")))
		{
			state += "; " + c.GetType().Name + string.Concat(c.GetType().GetFields().Select(f => " " + f.Name + " " + f.GetValue(c)));
		}
		Debug.Log(state);
	}

	/// <summary>Clicks a UI button: calls the method of that name on the active behaviour that has it.</summary>
	static void Click(string method, string arg)
	{
		foreach (MonoBehaviour b in Scenes.Behaviours.Where(b => b && b.isActiveAndEnabled))
		{
			MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)
					&& (arg == null || x.GetParameters()[0].ParameterType.IsPrimitive || x.GetParameters()[0].ParameterType == typeof(string)));
			if (m != null)
			{
				try
				{
					m.Invoke(b, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
				}
				catch (TargetInvocationException e)
				{
					Debug.Log("Exception in " + method + ": " + e.InnerException);
				}
				return;
			}
		}
		Debug.Log("No button for " + method);
	}
}
