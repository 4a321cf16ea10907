using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene with the start's own commands, on saved values of the test's own.
/// </summary>
public abstract class Play : IDisposable {
	readonly StringWriter output = new StringWriter ();
	readonly TextWriter console = Console.Out;
	protected readonly int now = (int)(DateTime.UtcNow - new DateTime (2015, 1, 1)).TotalSeconds;

	protected Play () {
		PlayerPrefs.path = Path.GetTempFileName ();
		MainScript.itIsRestart = false;
		Time.timeScale = 1;
		UnityEngine.Random.InitState (7);
		Application.systemLanguage = SystemLanguage.English;
		Advertisement.result = ShowResult.Finished;
		Console.SetOut (output);
	}

	public void Dispose () {
		Console.SetOut (console);
		File.Delete (PlayerPrefs.path);
	}

	/// <summary>Launches the game, runs the commands and returns all that was printed.</summary>
	protected string Boot (params string[] commands) {
		Engine.Load (Scene.Build);
		return Run (commands);
	}

	protected string Run (params string[] commands) {
		foreach (string command in commands) {
			Host.Run (command);
		}
		return output.ToString ();
	}

	protected void Menu () { Boot ("hit Player Ground", "step 30"); }
	protected void Start () { Menu (); Run ("click Play", "step 1"); }

	/// <summary>Steps until something with the tag falls, and gives the first of them.</summary>
	protected GameObject Drop (string tag) {
		for (int i = 0; i < 5000 && GameObject.FindGameObjectsWithTag (tag).Length == 0; i++) {
			Run ("step 1");
		}
		return GameObject.FindGameObjectsWithTag (tag)[0];
	}

	/// <summary>Uses and picks up boxes until one gives a power-up with the tag.</summary>
	protected GameObject Unbox (string tag) {
		for (int i = 0; i < 50; i++) {
			Run ("click Use Box", "hit Player Box(Clone)");
			if (Engine.objects.Last ().tag == tag) {
				return Engine.objects.Last ();
			}
		}
		throw new Exception ("no box gave " + tag);
	}

	protected void Die () { Run ("hit Player " + Drop ("Rock").name, "step 30"); }
	protected GameObject Find (string name) { return Engine.objects.First (o => o.name == name); }
	protected T Get<T> (string name) where T : class { return Find (name).GetComponent<T> (); }
	protected string Text (string name) { return Get<Text> (name).text; }
	protected MainScript Main { get { return Get<MainScript> ("_GameController"); } }
	protected string Canvas { get { return Scene.canvases.SingleOrDefault (c => Find (c + " Canvas").activeSelf); } }
}
