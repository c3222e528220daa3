/*
 * Reads commands from standard input and runs a level until input ends or the main menu is loaded.
 * Each command may change the slider, call a CanvasScript method or queue a key press, then steps
 * the engine one or more frames and prints a status line. When a level load destroys the canvas,
 * the level is rebuilt in place.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays one level from typed commands, one a line: wait SECONDS, slider VALUE, click METHOD (a
/// CanvasScript button method), key escape. Frames run at 1/60 s; a status follows each command.
/// </summary>
public static class Program {

	const float FrameSeconds = 1f / 60f;
	static Level level;

	public static void Main (string[] args) {
		// args[0] is the zero-based level index, and text that is not an integer throws. The
		// banner shows it plus one.
		Global.levelnumber = args.Length > 0 ? int.Parse (args[0]) : 0;
		level = new Level ();
		Console.WriteLine ("Level " + (Global.levelnumber + 1) + ". Commands: wait SECONDS, slider VALUE, click METHOD, key escape.");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine ("> " + line.Trim ());
			int frames = 1;
			switch (words[0]) {
			case "wait":
				// Seconds become whole frames: 0.5 s gives 30 frames, and anything under half a
				// frame still runs one.
				frames = Math.Max (1, (int)Math.Round (float.Parse (words[1], CultureInfo.InvariantCulture) / FrameSeconds));
				break;
			case "slider":
				level.Slider.value = float.Parse (words[1], CultureInfo.InvariantCulture);
				break;
			case "click":
				// GetMethod finds public methods only. Invoking with no arguments throws
				// TargetParameterCountException for a method that takes parameters.
				MethodInfo button = typeof (CanvasScript).GetMethod (words[1]);
				if (button == null) {
					Console.WriteLine ("No button calls " + words[1]);
					continue;
				}
				button.Invoke (level.Canvas, null);
				break;
			// Any other key falls through to Unknown command.
			case "key" when words.Length > 1 && words[1] == "escape":
				Engine.Press (KeyCode.Escape);
				break;
			default:
				Console.WriteLine ("Unknown command");
				continue;
			}
			// Stops early once the canvas is destroyed, which happens when a scene load clears the
			// scene.
			for (int i = 0; i < frames && level.Canvas; i++) Engine.Frame (FrameSeconds);
			if (!level.Canvas) {
				if (Application.loadedLevelName == "MainMenu") {
					Console.WriteLine ("Main menu: the game ends.");
					return;
				}
				level = new Level ();
				Console.WriteLine ("Level " + (Global.levelnumber + 1) + " built again.");
			}
			Console.WriteLine (Status ());
		}
	}

	static string Status () {
		string status = string.Format (CultureInfo.InvariantCulture, "t={0:F2}s {1} | timer {2} | distance {3} | gear {4:F3} | station {5} | doors {6} | train z={7:F1}",
			Time.time, Global.gamestate, level.Canvas.timer.text, level.Canvas.distance.text, TrainEngine.gearLevel,
			Global.StationNumber, Global.door_state ? "open" : "closed", level.Train.transform.position.z);
		// Only labels whose object is shown in the hierarchy are listed, so those under a hidden
		// success screen are skipped.
		foreach (Component label in level.Labels.Where (label => label.gameObject.activeInHierarchy)) {
			string text = label is GUIText ? ((GUIText)label).text : label is Text ? ((Text)label).text : ((UILabel)label).text;
			if (!string.IsNullOrEmpty (text)) status += "\n  " + label.gameObject.name + ": " + text;
		}
		foreach (GameObject screen in new[] { level.Canvas.PauseMenu, level.Canvas.GameFailedScreen, level.Canvas.GameSucessScreen, level.Canvas.GameSucessScreen_lv5 }) {
			if (screen.activeSelf) status += "\n  screen shown: " + screen.name;
		}
		return status;
	}
}
