/*
 * Builds a complete, playable scene for one level inside the constructor, by creating game
 * objects, adding the game's scripts and filling in the fields those scripts read. The helpers
 * Make, Label, Car, Follow, Trigger and Person each create one kind of object. Every object joins
 * the engine's scene as soon as it is constructed, but scripts wake and start only on a later
 * Engine.Frame, so every field set here is in place before any script's Awake or Start reads it.
 * The doors, the leaving passengers and the station triggers take their positions from CarZ, so
 * they line up with the cars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one level scene in code, wired as the level scenes wire the scripts: the GUI manager,
/// the train on a straight track, the start station (VLADI), a camera switch, the final station
/// (KHAVA), the doors and the passengers. The track runs along +z; the platforms lie on +x.
/// </summary>
public class Level {

	/// <summary>
	/// Handles to the built scripts, kept so Program and LevelTests can press buttons, move the
	/// slider and read texts without searching the scene.
	/// </summary>
	public CanvasScript Canvas;
	public GUITextManager Texts;
	public TrainEngine Train;
	public Slider Slider;
	public DownPassengers Leaving;
	public PeopleUpScript Boarding;
	public CubeShootMissile Missile;
	/// <summary>
	/// Every component made by Label, in creation order. Program.Status casts each one to GUIText,
	/// Text or UILabel, so Label should only be given one of those three types.
	/// </summary>
	public List<Component> Labels = new List<Component> ();

	/// <summary>
	/// With these values car centres are 12 m apart: CarZ(1) is -12 and CarZ(5) is -60, which
	/// leaves 2 m between the 10 m bodies.
	/// </summary>
	const float CarLength = 10f, CarGap = 2f;

	public Level () {
		GameObject manager = Make ("GUIManager", Vector3.zero);
		Canvas = manager.AddComponent<CanvasScript> ();
		Texts = manager.AddComponent<GUITextManager> ();

		// Both cameras start inactive. Index 0 is reused below as Texts.RoomCamera.
		Canvas.camera = new[] { Make ("CabCamera", Vector3.zero, false), Make ("StationCamera", Vector3.zero, false) };
		Canvas.ControllRoom = new[] { Make ("ControlRoom", Vector3.zero, false) };
		Canvas.TrainLight = Make ("TrainLight", Vector3.zero);
		Canvas.PauseMenu = Make ("PauseMenu", Vector3.zero, false);
		Canvas.GameFailedScreen = Make ("GameFailedScreen", Vector3.zero, false);
		Canvas.GameSucessScreen = Make ("GameSucessScreen", Vector3.zero, false);
		Canvas.GameSucessScreen_lv5 = Make ("GameSucessScreen_lv5", Vector3.zero, false);
		Canvas.Uipanel = Make ("UIPanel", Vector3.zero, false);
		Canvas.DoorButton = Make ("DoorButton", Vector3.zero);
		Canvas.DoorButton.AddComponent<Image> ();
		Canvas.RunningUIButtons = new GameObject[4];
		for (int i = 0; i < 4; i++) Canvas.RunningUIButtons[i] = Make ("RunningButton" + i, Vector3.zero, false);
		Canvas.levels = new GameObject[5];
		Canvas.levelBriefing = new GameObject[5];
		Canvas.levelMainCameras = new GameObject[5];
		Texts.BriefingCameras = new GameObject[5];
		// One of each per level, so index i belongs to Global.levelnumber i, which runs from 0 to
		// 4.
		for (int i = 0; i < 5; i++) {
			Canvas.levels[i] = Make ("Level" + (i + 1), Vector3.zero, false);
			Canvas.levels[i].AddComponent<AudioSource> ().clip = new AudioClip ("typing");
			Canvas.levelBriefing[i] = Make ("LevelBriefing" + (i + 1), Vector3.zero);
			// The briefing is a child of its level object, and activeInHierarchy follows the
			// parent, so the briefing shows only while that level object, which starts inactive,
			// is active.
			Canvas.levelBriefing[i].transform.SetParent (Canvas.levels[i].transform);
			Canvas.levelMainCameras[i] = Make ("LevelCamera" + (i + 1), Vector3.zero, false);
			Texts.BriefingCameras[i] = Make ("BriefingCamera" + (i + 1), Vector3.zero);
		}
		// Always the first briefing camera, whatever the level number.
		Canvas.BrifingCamera = Texts.BriefingCameras[0];
		Canvas.BriefingText = Make ("BriefingText", Vector3.zero);
		// Parented under BriefingText, so the label counts as shown only while BriefingText is
		// active.
		Canvas.LevelBriefingText = Label<UILabel> ("BriefingLabel", Canvas.BriefingText);
		Canvas.SkipButton = Make ("SkipButton", Vector3.zero);
		Canvas.BriefingImage = Make ("BriefingImage", Vector3.zero);
		Canvas.TrainSpeedSlider = Make ("TrainSpeedSlider", Vector3.zero, false);
		Slider = Canvas.TrainSpeedSlider.AddComponent<Slider> ();
		Canvas.HornSound = new AudioClip ("horn");
		Canvas.Horn = Make ("Horn", Vector3.zero).AddComponent<AudioSource> ();
		Canvas.brake_btn = Make ("BrakeButton", Vector3.zero).AddComponent<Image> ();
		Canvas.brakeOn = new Sprite { name = "brakeOn" };
		Canvas.brakeOff = new Sprite { name = "brakeOff" };
		Canvas.brake_btn.sprite = Canvas.brakeOff;
		// With a null parent the label sits at the scene root and stays visible to Status for as
		// long as it exists.
		Canvas.timer = Label<Text> ("Timer", null);
		Canvas.distance = Label<Text> ("Distance", null);
		// These score labels hang under the success screens, so Status lists them only while their
		// screen is shown.
		Canvas.Score = Label<Text> ("Score", Canvas.GameSucessScreen);
		Canvas.TotalScore = Label<Text> ("TotalScore", Canvas.GameSucessScreen);
		Canvas.Level5_Score = Label<Text> ("Level5Score", Canvas.GameSucessScreen_lv5);
		Canvas.Level5_TotalScore = Label<Text> ("Level5TotalScore", Canvas.GameSucessScreen_lv5);
		// Seconds allowed, indexed by level number; LevelTests expects the third level's 210 to
		// read 03:30.
		Canvas.levelTimes = new float[] { 120f, 150f, 210f, 240f, 300f };
		Canvas.admob = Make ("Admob", Vector3.zero);

		Texts._text = Label<GUIText> ("Message", null);
		Texts.LowText = Label<GUIText> ("LowSpeedMessage", null);
		Texts.OpenDoor_text = Label<GUIText> ("DoorMessage", null);
		Texts.camera_screen = Make ("BriefingScreen", Vector3.zero);
		// Texts receives the same objects as Canvas rather than copies, so hiding one from either
		// script hides it for both.
		Texts.UIControlPanel = Canvas.Uipanel;
		Texts.BriefingText = Canvas.BriefingText;
		Texts.SkipButton = Canvas.SkipButton;
		Texts.RoomCamera = Canvas.camera[0];
		Texts.LevelCameras = Canvas.levelMainCameras;
		Texts.RunningUIButton = Canvas.RunningUIButtons;

		// The track: waypoints every 20 m ahead of the train.
		Path1 path = Make ("Path", Vector3.zero).AddComponent<Path1> ();
		// Waypoints run from z = 20 to z = 2000, all children of the path object and in order
		// along +z.
		for (int i = 1; i <= 100; i++) Make ("Waypoint" + i, new Vector3 (0f, 0f, 20f * i)).transform.SetParent (path.transform);

		// The train: the locomotive at z = 0, five wagons behind it, each following the car ahead.
		Canvas.MySubwayTrain = Make ("MySubwayTrain", Vector3.zero).transform;
		// The locomotive is tagged Player while the wagons are tagged Train, so only the wagons
		// match the missile's TargetTag set below.
		GameObject locomotive = Car ("TrainEngine", 0, "Player");
		Train = locomotive.AddComponent<TrainEngine> ();
		Train.path = path;
		Train.speedValue = Slider;
		Train.TrainRunSound_out = new AudioClip ("train run");
		Train.TrainCrash = new AudioClip ("train crash");
		Train.TrainSound_out = locomotive.AddComponent<AudioSource> ();
		Train.TrainCrashSound = locomotive.AddComponent<AudioSource> ();
		Train.MyTrain = Canvas.MySubwayTrain;
		Train.UIControlPanel = Canvas.Uipanel;
		Train.GUIManager = manager;
		// One distance per level, indexed like levelTimes.
		Train.totaldis = new float[] { 130f, 160f, 220f, 250f, 310f };
		Train.dis = Canvas.distance;
		Canvas.MyTrain = locomotive.transform;
		Canvas.MytrainEngine = Train;
		Canvas.TrainRunSound = locomotive;
		Canvas.trainSound = locomotive;
		GameObject ahead = locomotive;
		// Each wagon follows the car made just before it. Wagons 1 and 2 get Wagon_1, wagons 3 and
		// 4 get Wagon_2, and wagon 5 gets Wagon_3.
		for (int i = 1; i <= 5; i++) {
			GameObject wagon = Car ("Wagon_passenger_WS_0" + i, i, "Train");
			if (i <= 2) Follow (wagon.AddComponent<Wagon_1> (), path, ahead);
			else if (i <= 4) Follow (wagon.AddComponent<Wagon_2> (), path, ahead);
			else Follow (wagon.AddComponent<Wagon_3> (), path, ahead);
			// Moves the chain along, so the next wagon follows this one.
			ahead = wagon;
		}

		// The doors, by the first three wagons on the platform side.
		Canvas.train_door_Obj = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// i / 2 picks wagons 1, 1, 2, 2, 3, 3, and even i sits 2.5 m behind the wagon centre,
			// odd i 2.5 m ahead. For example, i = 3 gives CarZ(2) + 2.5 = -21.5, at x = 1.5 on the
			// platform side.
			GameObject door = Make ("Door" + (i + 1), new Vector3 (1.5f, 0f, CarZ (1 + i / 2) + (i % 2 == 0 ? -2.5f : 2.5f)));
			door.AddComponent<Animation> ();
			door.AddComponent<OpenPlay> ();
			Canvas.train_door_Obj[i] = door;
		}

		// The stations: VLADI around the standing train, CameraChange on the way, KHAVA 300 m long.
		Canvas.Stations = new[] {
			Trigger ("VLADI", new Vector3 (2f, 0f, -30f), new Vector3 (12f, 6f, 80f)),
			Trigger ("KHAVA", new Vector3 (2f, 0f, 180f), new Vector3 (12f, 6f, 300f)),
		};
		// Not stored anywhere; the trigger is known only by its tag. Its 2 m depth spans z from 17
		// to 19.
		Trigger ("CameraChange", new Vector3 (0f, 0f, 18f), new Vector3 (6f, 6f, 2f));

		// The start station: a passenger facing the first wagon, and those who leave the train.
		GameObject passenger = Person ("Passenger", new Vector3 (2f, 0f, CarZ (1) - 2f), -90f);
		passenger.AddComponent<CharacterAnimation> ();
		Texts.LastPassenger = passenger;
		Texts.passengers = passenger.transform;
		Leaving = Make ("DownPassengers", Vector3.zero).AddComponent<DownPassengers> ();
		Leaving.DownPositions = new Transform[6];
		Leaving.Passengers = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// The same z values as the doors, 1.5 m further out at x = 3, facing +x, away from the
			// track.
			Leaving.DownPositions[i] = Make ("DownPosition" + (i + 1), new Vector3 (3f, 0f, CarZ (1 + i / 2) + (i % 2 == 0 ? -2.5f : 2.5f))).transform;
			Leaving.DownPositions[i].rotation = Quaternion.Euler (0f, 90f, 0f);
			Leaving.Passengers[i] = Person ("LeavingPassenger" + (i + 1), Vector3.zero, 90f);
			Leaving.Passengers[i].AddComponent<DownPassengerMovement> ();
			// Made at the origin and left inactive.
			Leaving.Passengers[i].SetActive (false);
		}
		// Spans the same z range as VLADI, but is only 2 m wide at x = 5.
		Trigger ("StationIn", new Vector3 (5f, 0f, -30f), new Vector3 (2f, 6f, 80f));

		// The final station: two passengers facing the track.
		Boarding = Person ("FinalPassenger", new Vector3 (2f, 0f, 40f), -90f).AddComponent<PeopleUpScript> ();
		GameObject walker = Person ("FinalPassenger2", new Vector3 (2f, 0f, 28f), -90f);
		Missile = walker.AddComponent<CubeShootMissile> ();
		Missile.TargetTag = new[] { "Train" };
		Missile.AimDirection = 0.5f;
		// Position and rotation are copied from the walker before parenting, because SetParent
		// changes neither.
		Missile.Rayposition = Make ("RayPosition", walker.transform.position);
		Missile.Rayposition.transform.rotation = walker.transform.rotation;
		Missile.Rayposition.transform.SetParent (walker.transform);
	}

	/// <summary>
	/// Negative because the wagons trail the locomotive along -z: index 0 gives 0 and index 3 gives
	/// -36.
	/// </summary>
	static float CarZ (int index) {
		return -index * (CarLength + CarGap);
	}

	/// <summary>
	/// The active state is set last. A new object's scripts are not awake yet, so SetActive(false)
	/// here triggers no OnDisable.
	/// </summary>
	static GameObject Make (string name, Vector3 position, bool active = true) {
		GameObject gameObject = new GameObject (name);
		gameObject.transform.position = position;
		gameObject.SetActive (active);
		return gameObject;
	}

	/// <summary>
	/// Every label made here is recorded in Labels, so Status can report it.
	/// </summary>
	T Label<T> (string name, GameObject parent) where T : Component {
		GameObject gameObject = Make (name, Vector3.zero);
		if (parent != null) gameObject.transform.SetParent (parent.transform);
		T label = gameObject.AddComponent<T> ();
		Labels.Add (label);
		return label;
	}

	/// <summary>
	/// The collider's length equals CarLength. TrainCrashScript starts disabled; LevelTests expects
	/// every car's copy enabled after a crash.
	/// </summary>
	GameObject Car (string name, int index, string tag) {
		GameObject car = Make (name, new Vector3 (0f, 0f, CarZ (index)));
		car.tag = tag;
		car.transform.SetParent (Canvas.MySubwayTrain);
		car.AddComponent<BoxCollider> ().size = new Vector3 (3f, 4f, CarLength);
		car.AddComponent<TrainCrashScript> ().enabled = false;
		return car;
	}

	/// <summary>
	/// Takes dynamic so the three wagon types can share this code by field name alone. A misspelt
	/// or missing field fails only at run time, with a binder exception.
	/// </summary>
	void Follow (dynamic wagon, Path1 path, GameObject ahead) {
		wagon.path = path;
		wagon.speedValue = Slider;
		wagon.SelfFrontTrain = ahead;
	}

	/// <summary>
	/// The object's name and tag are both the given tag, and its trigger box is centred on the
	/// position.
	/// </summary>
	static Transform Trigger (string tag, Vector3 position, Vector3 size) {
		GameObject station = Make (tag, position);
		station.tag = tag;
		BoxCollider box = station.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = true;
		return station.transform;
	}

	/// <summary>
	/// The heading is a turn in degrees about y: 90 faces +x, and -90 faces -x.
	/// </summary>
	static GameObject Person (string name, Vector3 position, float heading) {
		GameObject person = Make (name, position);
		person.transform.rotation = Quaternion.Euler (0f, heading, 0f);
		person.AddComponent<BoxCollider> ().size = new Vector3 (0.6f, 2f, 0.6f);
		person.AddComponent<Animation> ();
		return person;
	}
}
