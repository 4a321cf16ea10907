/*
 * Loads the scene once through Engine.Load with Scene.Build, then passes each line from standard
 * input to Run until input ends. Run splits the line on single spaces and dispatches on its first
 * word: step advances the engine that many frames, hit and leave deliver a contact inside one new
 * frame, and click and show look objects up in Engine.objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine host's part: loads the scene, then reads one command a line from standard input and
/// runs the frames, taps, clicks and contacts it names.
/// </summary>
public static class Host {
	public static void Main () {
		Engine.Load (Scene.Build);
		string line;
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	public static void Run (string line) {
		// Splitting on single spaces means a doubled space gives an empty word, so "step  5"
		// yields three words and is reported as unknown.
		string[] words = line.Trim ().Split (' ');
		// Keeps every word after the first, so click accepts names that contain spaces, such as
		// Reset Stats.
		string rest = string.Join (" ", words.Skip (1));
		switch (words[0]) {
		case "step":
			int steps;
			if (words.Length != 2 || !int.TryParse (words[1], out steps)) {
				goto default;
			}
			for (int i = 0; i < steps; i++) {
				Engine.Step ();
			}
			break;
		case "tap":
			Input.Tap ();
			break;
		case "click":
			Click (rest);
			break;
		case "hit":
		case "leave":
			// Both names must be single words naming active objects, since GameObject.Find skips
			// inactive ones.
			GameObject a = words.Length == 3 ? GameObject.Find (words[1]) : null, b = words.Length == 3 ? GameObject.Find (words[2]) : null;
			if (a == null || b == null) {
				goto default;
			}
			// The contact runs inside the next Engine.Step, before FixedUpdate, and is dropped if
			// the time scale is 0.
			Engine.Step (() => Contact (a, b, words[0] == "hit"));
			break;
		case "focus":
			Engine.objects.ToList ().ForEach (o => o.SendMessage ("OnApplicationFocus", true));
			break;
		case "show":
			Show ();
			break;
		case "":
			break;
		default:
			Console.WriteLine ("unknown command or name: " + line);
			break;
		}
	}

	/// <summary>Trigger messages where either collider is a trigger, else collision messages.</summary>
	static void Contact (GameObject a, GameObject b, bool enter) {
		Collider2D ca = a.GetComponent<Collider2D> (), cb = b.GetComponent<Collider2D> ();
		if (ca == null || cb == null || !ca.enabled || !cb.enabled) {
			return;
		}
		// A leave always sends trigger exits, even between two non-trigger colliders.
		if (!enter) {
			a.SendMessage ("OnTriggerExit2D", cb);
			b.SendMessage ("OnTriggerExit2D", ca);
		} else if (ca.isTrigger || cb.isTrigger) {
			a.SendMessage ("OnTriggerEnter2D", cb);
			b.SendMessage ("OnTriggerEnter2D", ca);
		} else {
			a.SendMessage ("OnCollisionEnter2D", new Collision2D (b));
			b.SendMessage ("OnCollisionEnter2D", new Collision2D (a));
		}
	}

	static void Click (string name) {
		// Unlike Find, this also matches inactive objects. The control then ignores the click
		// itself, so nothing is printed.
		GameObject obj = Engine.objects.FirstOrDefault (o => o.name == name);
		if (obj != null && obj.GetComponent<Button> () != null) {
			obj.GetComponent<Button> ().OnPointerClick (null);
		} else if (obj != null && obj.GetComponent<Toggle> () != null) {
			obj.GetComponent<Toggle> ().OnPointerClick (null);
		} else {
			Console.WriteLine ("no button named " + name);
		}
	}

	/// <summary>The active canvas, each active text and control, and the objects in the world.</summary>
	static void Show () {
		Console.WriteLine ("canvas: " + (Scene.canvases.FirstOrDefault (c => GameObject.Find (c + " Canvas") != null) ?? "none"));
		foreach (GameObject obj in Engine.objects.Where (o => o.activeInHierarchy && o.GetComponent<Text> () != null)) {
			Selectable control = obj.GetComponent<Selectable> ();
			Toggle toggle = control as Toggle;
			Console.WriteLine (("  " + (control == null ? obj.name + ": " : "[" + obj.name + "] ") + obj.GetComponent<Text> ().text).TrimEnd ()
				+ (toggle != null ? (toggle.isOn ? " (on)" : " (off)") : "") + (control != null && !control.interactable ? " (not interactable)" : ""));
		}
		// Lists only active root objects and leaves out the canvases already reported.
		Console.WriteLine ("objects: " + string.Join (", ", Engine.objects.Where (o => o.transform.parent == null && o.activeInHierarchy
			&& !o.name.EndsWith (" Canvas")).Select (o => o.name)));
	}
}
