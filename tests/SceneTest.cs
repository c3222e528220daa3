using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts share static state (Global, TrainEngine.gearLevel, the scene), so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene and the static state that a fresh game has.
/// </summary>
public abstract class SceneTest {

	protected const float FrameSeconds = 1f / 60f;

	protected SceneTest () {
		Engine.Clear ();
		Time.timeScale = 1f;
		AudioListener.pause = false;
		TrainEngine.gearLevel = 0f;
		Global.levelnumber = 0;
		Global.clear_flag = true;
		Global.LastStationReached = false;
		Global.level_5_succese_flag = false;
		Global.BrakeState = false;
		Global.door_state = false;
		Global.Crashed = false;
		Global.Passenger_Number_2 = 0;
		Global.StationNumber = 0;
		Global._state = Global.StationState.Unreached;
	}

	protected static void Run (float seconds) {
		for (int i = 0; i < Math.Round (seconds / FrameSeconds); i++) Engine.Frame (FrameSeconds);
	}

	/// <summary>
	/// What the action writes to the console: sounds, ads and scene loads.
	/// </summary>
	protected static string Logged (Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return log.ToString ();
	}

	protected static GameObject Make (string name, Vector3 position, string tag = "Untagged") {
		GameObject gameObject = new GameObject (name);
		gameObject.transform.position = position;
		gameObject.tag = tag;
		return gameObject;
	}

	protected static BoxCollider Box (GameObject gameObject, bool trigger) {
		BoxCollider box = gameObject.AddComponent<BoxCollider> ();
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A DownPassengers or DownPeopleScript with six positions along x and an inactive passenger prefab.
	/// </summary>
	protected static T Spawner<T> () where T : MonoBehaviour {
		GameObject prefab = Make ("Leaving", Vector3.zero);
		prefab.SetActive (false);
		dynamic spawner = Make (typeof (T).Name, Vector3.zero).AddComponent<T> ();
		spawner.Passengers = Enumerable.Repeat (prefab, 6).ToArray ();
		spawner.DownPositions = Enumerable.Range (0, 6).Select (i => Make ("Position" + i, new Vector3 (i, 0f, 0f)).transform).ToArray ();
		return spawner;
	}

	protected static int Clones () {
		return GameObject.FindGameObjectsWithTag ("Untagged").Count (gameObject => gameObject.name.EndsWith ("(Clone)"));
	}
}
