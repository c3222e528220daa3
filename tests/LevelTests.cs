/*
 * Checks a level's rules end to end by building the example Level and advancing the engine with
 * timed runs. Load clears the shared static scene and sets Global.levelnumber before building,
 * because the scene, the Global values and TrainEngine.gearLevel are static and carry over between
 * tests. Board and DriveToFinalStation chain the button presses and waits that reach the running
 * and arrival stages. Each test then checks texts, active screens, globals or car positions at
 * time limits chosen just before and just after a threshold.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// What a level does, played on the example's level scene.
/// </summary>
public class LevelTests : SceneTest {

	Level level;

	CanvasScript canvas {
		get { return level.Canvas; }
	}

	void Load (int number = 0) {
		// The scene is static, so objects left by an earlier test would otherwise still receive
		// frames.
		Engine.Clear ();
		Global.levelnumber = number;
		level = new Level ();
		// One short run so the new scripts get their Awake and Start before a test presses
		// anything.
		Run (0.1f);
	}

	/// <summary>
	/// Skip, open the doors, let the passenger board, close them, and wait until the countdown runs.
	/// </summary>
	void Board () {
		// Opens the doors, then closes them 5 s later; the 19 s after that reach the running
		// countdown, which starts about 15 s after closing in the test below.
		canvas.skip ();
		canvas.Door ();
		Run (5f);
		canvas.Door ();
		Run (19f);
	}

	void DriveToFinalStation () {
		Board ();
		// Full slider for 60 s, then 15 s with it at zero so the train comes to rest inside KHAVA.
		level.Slider.value = 1f;
		Run (60f);
		level.Slider.value = 0f;
		Run (15f);
	}

	Transform[] Cars () {
		// Children in creation order: index 0 is the locomotive and 1 to 5 are the wagons.
		return Enumerable.Range (0, canvas.MySubwayTrain.childCount).Select (i => canvas.MySubwayTrain.GetChild (i)).ToArray ();
	}

	[Fact]
	public void LevelStartShowsItsBriefingTimerAndLevel () {
		// Builds without Load, so it checks the level index 2 scene with level 1's object switched
		// on first.
		Global.levelnumber = 2;
		level = new Level ();
		canvas.levels[1].SetActive (true);
		Run (0.1f);
		Assert.Contains ("Ipswich", canvas.LevelBriefingText.text);
		// levelTimes[2] is 210 s, which shows as 03:30.
		Assert.Equal ("03:30", canvas.timer.text);
		Assert.True (canvas.levels[2].activeSelf);
		// Starting the level hides the level object that was switched on and shows only its own.
		Assert.False (canvas.levels[1].activeSelf);
	}

	[Fact]
	public void BriefingEndsBySkipOrAfter25Seconds () {
		Load ();
		// 24.5 s is before the briefing's 25 s limit and 25.1 s is after it.
		Run (24.5f);
		Assert.False (canvas.levelMainCameras[0].activeSelf);
		Run (0.6f);
		Assert.True (canvas.levelMainCameras[0].activeSelf);
		Assert.False (canvas.BriefingText.activeSelf);
		Assert.Equal ("Open Door!", level.Texts.OpenDoor_text.text);

		Load ();
		canvas.skip ();
		Run (0.1f);
		Assert.True (canvas.levelMainCameras[0].activeSelf);
		Assert.True (canvas.Uipanel.activeSelf);
		Assert.Equal ("Open Door!", level.Texts.OpenDoor_text.text);
	}

	[Fact]
	public void PassengerBoardsAtTheStartStationThenTheCountdownStarts () {
		Load ();
		canvas.skip ();
		canvas.Door ();
		Assert.All (canvas.train_door_Obj, door => Assert.True (door.GetComponent<Animation> ().IsPlaying ("open")));
		Assert.Equal (0.5f, canvas.DoorButton.GetComponent<Image> ().color.r);
		Run (2.5f);
		Assert.False (level.Texts.LastPassenger.activeSelf);
		Run (2.5f);
		Assert.Equal ("Close Door!", level.Texts.OpenDoor_text.text);
		canvas.Door ();
		Assert.True (canvas.train_door_Obj[0].GetComponent<Animation> ().IsPlaying ("close"));
		Run (14f);
		Assert.Equal (Global.GameState.Starting, Global.gamestate);
		Run (1f);
		// Level 1 allows 120 s, so one second into the countdown the timer starts with 01:5.
		Assert.StartsWith ("01:5", canvas.timer.text);
		Assert.Equal ("Let`s Go!", level.Texts._text.text);
	}

	[Fact]
	public void SliderDrivesTheTrainAlongThePathKeepingTheGaps () {
		Load ();
		Board ();
		float[] start = Cars ().Select (car => car.position.z).ToArray ();
		level.Slider.value = 1f;
		Run (40f);
		Assert.True (TrainEngine.gearLevel > 1f);
		Transform[] cars = Cars ();
		for (int i = 0; i < cars.Length; i++) {
			Assert.True (cars[i].position.z > start[i] + 10f);
			// The cars start 12 m apart, and the gap must stay within 1 m of that while moving.
			if (i > 0) Assert.InRange (Vector3.Distance (cars[i].position, cars[i - 1].position), 11f, 13f);
		}
		Assert.True (int.Parse (canvas.distance.text.Split (' ')[0]) < 100);
	}

	[Fact]
	public void BrakeStopsTheTrainAndReleases () {
		Load ();
		Board ();
		level.Slider.value = 1f;
		Run (20f);
		canvas.BrakeEvent ();
		Assert.Same (canvas.brakeOn, canvas.brake_btn.sprite);
		Run (0.1f);
		Assert.Equal (0f, level.Slider.value);
		Assert.True (TrainEngine.gearLevel > 0f);
		Run (60f);
		Assert.Equal (0f, TrainEngine.gearLevel);
		Assert.False (Global.BrakeState);
		Assert.Same (canvas.brakeOff, canvas.brake_btn.sprite);
	}

	[Fact]
	public void HornIsSilentFor3SecondsAfterRelease () {
		Load ();
		Assert.Contains ("Horn plays horn", Logged (canvas.WhistleButton));
		canvas.WhistleRealse ();
		Run (2.5f);
		Assert.DoesNotContain ("horn", Logged (canvas.WhistleButton));
		Run (0.6f);
		Assert.Contains ("Horn plays horn", Logged (canvas.WhistleButton));
	}

	[Fact]
	public void StationsCountAndSwitchCameras () {
		Load ();
		Assert.Equal (1, Global.StationNumber);
		// z = 100 lies inside KHAVA's 30 to 330 range, so the station count becomes 2.
		level.Train.transform.position = new Vector3 (0f, 0f, 100f);
		Run (0.1f);
		Assert.Equal (2, Global.StationNumber);
		Assert.Equal ("Open Door!", level.Texts.OpenDoor_text.text);
		Assert.True (canvas.camera[1].activeSelf);
		// z = 18 is the CameraChange trigger, which switches back to camera 0 and resets the
		// station count to 1.
		level.Train.transform.position = new Vector3 (0f, 0f, 18f);
		Run (0.1f);
		Assert.True (canvas.camera[0].activeSelf);
		Assert.False (canvas.camera[1].activeSelf);
		Assert.Equal (1, Global.StationNumber);
		// The level must not fail at 4.9 s but must fail by 5.1 s.
		Run (4.8f);
		Assert.NotEqual (Global.GameState.Failed, Global.gamestate);
		Run (0.2f);
		Assert.Equal (Global.GameState.Failed, Global.gamestate);
	}

	[Fact]
	public void DoorsOpenedAtTheFinalStationClearTheLevel () {
		// Resets the stored maximum level so the next assertion sees 1 come from this run.
		TrainSimulation.GlobalScript.setMaxLevel (0);
		Load ();
		DriveToFinalStation ();
		canvas.Door ();
		Run (1f);
		Assert.Equal (1, Global.levelnumber);
		Assert.Equal (1, TrainSimulation.GlobalScript.getMaxLevel ());
		Assert.Equal ("Time Score :  1000", canvas.Score.text);
		Assert.Equal ("Total Score : 2000", canvas.TotalScore.text);
		Run (8.8f);
		Assert.False (canvas.GameSucessScreen.activeSelf);
		Run (0.4f);
		Assert.True (canvas.GameSucessScreen.activeSelf);

		// Level index 4 skips the drive by moving the train into KHAVA directly, and expects the
		// lv5 screen with the same scores as the ordinary one.
		Load (4);
		level.Train.transform.position = new Vector3 (0f, 0f, 100f);
		Run (0.1f);
		canvas.Door ();
		Run (10.2f);
		Assert.Equal (4, Global.levelnumber);
		Assert.True (canvas.GameSucessScreen_lv5.activeSelf);
		Assert.False (canvas.GameSucessScreen.activeSelf);
		Assert.Equal (canvas.Score.text, canvas.Level5_Score.text);
		Assert.Equal (canvas.TotalScore.text, canvas.Level5_TotalScore.text);
	}

	[Fact]
	public void CountdownOrMovingWithOpenDoorsFailsTheLevel () {
		Load ();
		Board ();
		// Cuts the remaining time to 0.05 s so the next 0.1 s run the countdown out.
		canvas.levelTimes[0] = 0.05f;
		Run (0.1f);
		Assert.Equal (Global.GameState.Failed, Global.gamestate);
		Run (1.8f);
		Assert.False (canvas.GameFailedScreen.activeSelf);
		Run (0.3f);
		Assert.True (canvas.GameFailedScreen.activeSelf);

		Load ();
		Board ();
		canvas.Door ();
		level.Slider.value = 0.5f;
		Run (0.5f);
		Assert.Equal (Global.GameState.Failed, Global.gamestate);
		Assert.Equal ("Wrong:You forgets to close the doors! Retry!", level.Texts._text.text);
	}

	[Fact]
	public void GearOf2Point5CrashesTheTrain () {
		Load ();
		Board ();
		level.Slider.value = 1f;
		// 2.46 only warns of low speed, while 2.5 crashes.
		TrainEngine.gearLevel = 2.46f;
		Run (0.5f);
		Assert.Equal ("Low Speed! Damage!", level.Texts.LowText.text);
		string log = Logged (() => {
			TrainEngine.gearLevel = 2.5f;
			Run (0.1f);
		});
		Assert.True (Global.Crashed);
		Assert.Equal (Global.GameState.Failed, Global.gamestate);
		Assert.Contains ("TrainEngine plays train crash", log);
		Assert.All (Cars (), car => Assert.True (car.GetComponent<TrainCrashScript> ().enabled));
		Assert.False (level.Train.enabled);
		Assert.False (Cars ()[5].GetComponent<Wagon_3> ().enabled);
	}

	[Fact]
	public void EscapePausesAndResumeRestores () {
		Load ();
		Board ();
		string log = Logged (() => {
			Engine.Press (KeyCode.Escape);
			Run (0.1f);
		});
		Assert.Equal (0f, Time.timeScale);
		Assert.True (canvas.PauseMenu.activeSelf);
		// Pausing silences the horn and mutes the train; resuming restores both.
		Assert.Equal (0f, canvas.Horn.volume);
		Assert.True (level.Train.TrainSound_out.mute);
		Assert.Contains ("Ad: interstitial 2", log);
		float paused = canvas.levelTimes[0];
		Run (2f);
		// With timeScale 0 the remaining time stays frozen.
		Assert.Equal (paused, canvas.levelTimes[0]);
		canvas.Resume ();
		Run (1f);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (canvas.PauseMenu.activeSelf);
		Assert.Equal (1f, canvas.Horn.volume);
		Assert.False (level.Train.TrainSound_out.mute);
		Assert.True (canvas.levelTimes[0] < paused);
	}

	string Loaded (Action click, int number) {
		Load (number);
		// Setting timeScale to 0.5 lets the caller check whether the load puts it back to 1.
		Time.timeScale = 0.5f;
		click ();
		Run (FrameSeconds);
		// The canvas must be destroyed, which means the load happened within one frame.
		Assert.False (level.Canvas);
		return Application.loadedLevelName;
	}

	[Fact]
	public void ButtonsLoadTheScenesTheirLevelNeeds () {
		Assert.Equal ("MainMenu", Loaded (() => canvas.Menu (), 0));
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal ("Loading", Loaded (() => canvas.Replay (), 3));
		// LevelClear first, so next takes the cleared path and advances the level number from 0 to
		// 1.
		Assert.Equal ("Loading", Loaded (() => { CanvasScript.LevelClear (); canvas.next (); }, 0));
		Assert.Equal (1, Global.levelnumber);
		Action clearThenReplay = () => { CanvasScript.LevelClear (); canvas.ClearReplay (); };
		Assert.Equal ("Level2", Loaded (clearThenReplay, 2));
		Assert.Equal (2, Global.levelnumber);
		Assert.Equal ("Level1", Loaded (clearThenReplay, 1));
		// The fifth level is replayed, not the fourth.
		Assert.Equal ("Level2", Loaded (clearThenReplay, 4));
		Assert.Equal (4, Global.levelnumber);
	}

	[Fact]
	public void PassengersLeaveInBatchesAndAreRemoved () {
		Load ();
		canvas.Door ();
		Run (2.5f);
		// Each batch adds six, one per down position, and all eighteen are gone within the last 8
		// s.
		Assert.Equal (6, Clones ());
		Run (1f);
		Assert.Equal (12, Clones ());
		Run (2f);
		Assert.Equal (18, Clones ());
		Run (8f);
		Assert.Equal (0, Clones ());

		Engine.Clear ();
		Spawner<DownPeopleScript> ();
		DeadTime dead = Make ("Dead", Vector3.zero).AddComponent<DeadTime> ();
		dead.LifeTime = 1f;
		// Sets the station globals directly, because this part of the test has no level built.
		Global._state = Global.StationState.Reached;
		Global.StationNumber = 1;
		Global.door_state = false;
		Run (0.9f);
		// A LifeTime of 1 s: the object still exists at 0.9 s and is gone by 5 s.
		Assert.True (dead.gameObject);
		Run (4.1f);
		Assert.Equal (18, Clones ());
		Assert.False (dead.gameObject);
	}

	[Fact]
	public void PassengersBoardAtTheFinalStation () {
		Load ();
		DriveToFinalStation ();
		Run (2.5f);
		Assert.False (level.Boarding.gameObject.activeSelf);
		canvas.Door ();
		Run (0.1f);
		Transform nearest = Cars ().Skip (1).OrderBy (car => Vector3.Distance (car.position, level.Missile.transform.position)).First ();
		// A dot product above 0.99 means the walker faces within about 8 degrees of the nearest
		// wagon.
		Assert.True (Vector3.Dot (level.Missile.transform.forward, (nearest.position - level.Missile.transform.position).normalized) > 0.99f);
		Run (3f);
		Assert.Equal (1, Global.Passenger_Number_2);
		Assert.False (level.Missile.gameObject.activeSelf);
	}
}
