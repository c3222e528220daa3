/*
 * Steps a loaded level and checks what its scripts leave behind: the gear chasing a throttle
 * target, score texts, level progress, the timer string and passenger clones.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that a level's play rests on: throttle and score bands, level clearing, the timer
/// text and the passenger batches.
/// </summary>
public class RuleTests : SceneTest {

	/// <summary>
	/// Steps the fresh level 0.1 s so its scripts have already run before a test writes into them.
	/// </summary>
	static Level Load () {
		Level level = new Level ();
		Run (0.1f);
		return level;
	}

	[Fact]
	public void ThrottleBandsSetTheGearTargetAndRate () {
		Level level = Load ();
		// Rows are start gear, slider, target and rate; one frame gives start + (target − start) ×
		// FrameSeconds × rate, so slider 0.5, whose target is 1, leaves the gear at 1.
		float[][] cases = {
			new[] { 1f, 1f, 3.5f, 0.009f },
			new[] { 1f, 0.99f, 0.99f * 2.5f, 0.008f },
			new[] { 1f, 0.6f, 0.6f * 2.5f, 0.008f },
			new[] { 1f, 0.5f, 1f, 0.008f },
			new[] { 1f, 0.4f, 0.4f * 1.5f, 0.008f },
			new[] { 1f, 0.04f, 0.04f, 0.3f },
		};
		foreach (float[] band in cases) {
			TrainEngine.gearLevel = band[0];
			level.Slider.value = band[1];
			Run (FrameSeconds);
			Assert.Equal (band[0] + (band[2] - band[0]) * FrameSeconds * band[3], TrainEngine.gearLevel, 5);
		}
		// With the slider at zero a gear of 0.03 must snap to exactly 0.
		TrainEngine.gearLevel = 0.03f;
		level.Slider.value = 0f;
		Run (FrameSeconds);
		Assert.Equal (0f, TrainEngine.gearLevel);
	}

	[Fact]
	public void ScoresFollowTimeAndDistanceBands () {
		Level level = Load ();
		Global.LastStationReached = true;
		float[][] cases = { new[] { 20f, 6f }, new[] { 20.5f, 5f }, new[] { 15f, 5.5f } };
		// 20 s scores 750 and 20.5 s scores 1000; the totals leave 500 for distance 6, 1000 for 5
		// and 1250 for 5.5.
		string[][] expected = {
			new[] { "Time Score :  750", "Total Score : 1250" },
			new[] { "Time Score :  1000", "Total Score : 2000" },
			new[] { "Time Score :  750", "Total Score : 2000" },
		};
		for (int i = 0; i < cases.Length; i++) {
			level.Canvas.levelTimes[0] = cases[i][0];
			level.Train.totaldis[0] = cases[i][1];
			Run (FrameSeconds);
			Assert.Equal (expected[i][0], level.Canvas.Score.text);
			Assert.Equal (expected[i][1], level.Canvas.TotalScore.text);
		}
	}

	[Fact]
	public void LevelClearAdvancesOnceClampsAtTheLastLevelAndKeepsTheMaximum () {
		TrainSimulation.GlobalScript.setMaxLevel (3);
		Global.levelnumber = 1;
		// The second clear at the same level must not advance again, so level 1 ends at 2 with the
		// maximum still 3.
		CanvasScript.LevelClear ();
		CanvasScript.LevelClear ();
		Assert.Equal (Global.GameState.Complete, Global.gamestate);
		Assert.Equal (2, Global.levelnumber);
		Assert.Equal (2, TrainSimulation.GlobalScript.getLevelNo ());
		Assert.Equal (3, TrainSimulation.GlobalScript.getMaxLevel ());

		Global.levelnumber = 4;
		Global.clear_flag = true;
		// At level 4 a clear keeps the level, sets the success flag and raises the maximum to 4.
		CanvasScript.LevelClear ();
		Assert.Equal (4, Global.levelnumber);
		Assert.True (Global.level_5_succese_flag);
		Assert.Equal (4, TrainSimulation.GlobalScript.getMaxLevel ());
	}

	[Fact]
	public void TimerShowsMinutesAndSecondsLeft () {
		Level level = Load ();
		Global.gamestate = Global.GameState.Starting;
		// Fractions are dropped: 95.7 s reads 01:35.
		foreach (var pair in new[] { (95.7f, "01:35"), (5.5f, "00:05"), (600.5f, "10:00") }) {
			level.Canvas.levelTimes[0] = pair.Item1;
			Run (FrameSeconds);
			Assert.Equal (pair.Item2, level.Canvas.timer.text);
		}
	}

	[Fact]
	public void PassengerBatchesFollowTheStationWindows () {
		Spawner<DownPassengers> ();
		Global._state = Global.StationState.Reached;
		Global.StationNumber = 2;
		Global.door_state = true;
		// Nothing spawns before 6.9 s; batches of six arrive by 7.1, 8.6 and 9.6 s, then stop at
		// 18.
		Run (6.9f);
		Assert.Equal (0, Clones ());
		Run (0.2f);
		Assert.Equal (6, Clones ());
		Run (1.5f);
		Assert.Equal (12, Clones ());
		Run (1f);
		Assert.Equal (18, Clones ());
		Run (2f);
		Assert.Equal (18, Clones ());

		Global._state = Global.StationState.Unreached;
		Run (FrameSeconds);
		// Station 3 spawns nothing until Passenger_Number_2 is set, then one more batch of six.
		Global._state = Global.StationState.Reached;
		Global.StationNumber = 3;
		Run (5f);
		Assert.Equal (18, Clones ());
		Global.Passenger_Number_2 = 1;
		Run (2.5f);
		Assert.Equal (24, Clones ());
	}
}
