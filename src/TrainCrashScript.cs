using UnityEngine;

/// <summary>
/// The crash. Each car holds one, disabled; CanvasScript enables it once the gear reaches 2.5. On the
/// locomotive it also plays the crash sound.
/// </summary>
public class TrainCrashScript : MonoBehaviour {

	void OnEnable () {
		Global.Crashed = true;
		CanvasScript.LevelFailed ();
		TrainEngine engine = GetComponent<TrainEngine> ();
		if (engine != null) {
			engine.TrainCrashSound.clip = engine.TrainCrash;
			engine.TrainCrashSound.Play ();
		}
	}
}
