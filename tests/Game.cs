// The one shared helper: starts the game afresh through the example's scenes and drives it with Engine.Frame/Engine.Run.
using EGO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static Game()
	{
		Scenes.Register();
	}

	public static GameOptions Options => Object.FindObjectOfType<GameOptions>();

	/// <summary>Leaves the current scene, so none of its behaviours runs on the cleared prefs, clears the saved prefs, sets the given ones, drops the kept managers and plays the main menu for a second.</summary>
	public static void Start(params (string key, int value)[] prefs)
	{
		if (Options)
		{
			Object.Destroy(Options.gameObject);
		}
		SceneManager.LoadScene("Loading");
		Engine.Frame();
		PlayerPrefs.DeleteAll();
		foreach ((string key, int value) in prefs)
		{
			PlayerPrefs.SetInt(key, value);
		}
		Load("MainMenu");
	}

	/// <summary>Loads a scene and plays its first second.</summary>
	public static void Load(string scene, GameOptions.gameState mode = GameOptions.gameState.normalMode)
	{
		if (Options)
		{
			Options.myState = mode;
		}
		SceneManager.LoadScene(scene);
		Engine.Run(1);
	}

	public static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name)?.GetComponent<T>();
	}

	/// <summary>What the game logs while the action runs.</summary>
	public static string Log(System.Action action)
	{
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			System.Console.SetOut(console);
		}
		return log.ToString();
	}
}
