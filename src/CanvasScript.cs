/*
 * Runs one level of the train game: level setup and briefing, the countdown, and the camera, UI
 * and sound changes from briefing to driving to a result screen. Update polls shared Global state
 * every frame and reacts to failure, completion, crashes and time running out. skip or
 * TypingSoundStop enable pausing, and the room-camera coroutines set StartTrainRun and start
 * StartingDelay. StartingDelay switches Global.gamestate to Starting, which starts the timer.
 * LevelFailed and LevelClear are static so other scripts can end the level. LevelClear advances
 * Global.levelnumber, which next, Replay and ClearReplay later read.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

public class CanvasScript : MonoBehaviour {

	public GameObject[] camera;
	public GameObject[] ControllRoom;
	public GameObject TrainLight;
	public GameObject PauseMenu;
	public GameObject GameFailedScreen;
	public GameObject GameSucessScreen;
	public GameObject GameSucessScreen_lv5;
	public GameObject TrainRunSound;
	public GameObject Uipanel;
	public GameObject DoorButton;

    public GameObject[] RunningUIButtons;

	public GameObject[] levels;
	public GameObject[] levelBriefing;

	public GameObject[] levelMainCameras;
	public UILabel LevelBriefingText;
	public GameObject BrifingCamera;
	public GameObject BriefingText;
	public GameObject SkipButton;
	public GameObject BriefingImage;
	public GameObject TrainSpeedSlider;
	/// <summary>
	/// True while the horn may sound; WhistleRealse clears it and Update sets it again three
	/// seconds later.
	/// </summary>
	private bool WhistleLimit=true;
    /// <summary>
    /// Cleared when AutoRoomCameraShowDelay finishes; after that Update no longer starts that
    /// coroutine.
    /// </summary>
    private bool limit_flag=true;
	public Transform MyTrain;
	public Transform[] Stations;
	public GameObject trainSound;
	public TrainEngine MytrainEngine;
	public Transform MySubwayTrain;
	public AudioClip HornSound;
	public AudioSource Horn;
	public Image brake_btn;
	public Sprite brakeOn;
	public Sprite brakeOff;
	private int currentActiveObject;
	public int nextactiveobject;
	public Text timer;
	public Text distance;

	public Text Score;
	public Text TotalScore;
    public Text Level5_Score;
    public Text Level5_TotalScore;

	/// <summary>
	/// Seconds left for each level, counted down in place by Update; ScoreCalc reads what is left
	/// to pick the time score.
	/// </summary>
	public float[] levelTimes;
	private int HornNumber;
	private float WhistleTime;
    public GameObject admob;
	private SmoothFollow maincamera;
	int TotalDistance;
	int CurrentDistance;

	private int timescore;
	private int disScore;

    /// <summary>
    /// Set once the briefing is skipped or its typing sound stopped; only then does Escape open the
    /// pause menu.
    /// </summary>
    private bool skip_flag=false;

    public GameObject[] train_door_Obj;
    int remainingSeconds;
	// Use this for initialization
	void Start () {
		GameLevelSetting();
		// AudioListener.pause silences or restores all game audio according to the saved sound
		// setting.
		if (Global.SoundState==true) {
			AudioListener.pause=false;
		} else {
			AudioListener.pause=true;
		}

		// The scene opens in the briefing state, and the countdown in Update only runs in
		// Starting.
		Global.gamestate = Global.GameState.Briefing;

		Global.StartTrainRun = false;
		Global.door_state = false;

		Global.ClearLevelFlag = false;
		// clear_flag lets LevelClear advance the level number only once per run.
		Global.clear_flag=true;
	}

	void GameLevelSetting()
	{
		// Each case shows the level object for Global.levelnumber and hides the previous one. It
		// records the level in DisLevelNumber for scoring and replay and sets a timer label and
		// briefing text for that level's limit. Values outside 0–4 change nothing.
		switch (Global.levelnumber) {
		case 0:
			levels [Global.levelnumber].SetActive (true);
			Global.DisLevelNumber=0;
			timer.text = "02:00";
			LevelBriefingText.text = "Good morning driver.  Head for Paddington station.  Better be quick, you only have 120 seconds to get there. Hint: it’s the next stop.";
			break;
		case 1:
			levels [Global.levelnumber].SetActive (true);
			Global.DisLevelNumber=1;
			levels [Global.levelnumber - 1].SetActive (false);
			timer.text = "02:30";
			LevelBriefingText.text = "Good work driver.  Well we have a 2 stop run for you now.  Remember those stopping distances; I know they can be tricky.  Head for Harington and then on to central station.  Good luck.";
			break;
		case 2:
			levels [Global.levelnumber].SetActive (true);
			Global.DisLevelNumber=2;
			levels [Global.levelnumber - 1].SetActive (false);
			timer.text = "03:30";
			LevelBriefingText.text = "Ok hotshot.  Here’s tougher one for you.  Head for Ipswich and then on to Piccadilly, followed by Liverpool Street.  210 seconds max.  Clock is ticking.";
			break;
		case 3:
			levels [Global.levelnumber].SetActive (true);
			Global.DisLevelNumber=3;
			levels [Global.levelnumber - 1].SetActive (false);
			timer.text = "04:00";
			LevelBriefingText.text = "Looks like you’re a decent driver!..  Well let’s see how you cope with 4 stops at once.  240 seconds are available.  Just make the next 4 stops and see if you can make it in time.";
			break;
		case 4:
			levels [Global.levelnumber].SetActive (true);
			Global.DisLevelNumber=4;
			levels [Global.levelnumber - 1].SetActive (false);
			timer.text = "05:00";
			LevelBriefingText.text = "Wow, I can’t believe your making these runs on your first day.  The all time record for 5 stops is 300 seconds.  If you can get that one beat then I’ll bow down to you forever.  Just take the next 5 stops if you fancy the challenge, good luck!..";
			break;
		}
	}

	/// <summary>
	/// Formats seconds as zero-padded MM:SS, writes the result to the timer label and returns it;
	/// for example 125.7 gives nM 2 and nS 5, shown as 02:05.
	/// </summary>
	string GetTimeString(float sec)
	{
		string NowTimeString = "00:00:00"; //目前時間

		int nM = (int)sec/60;
		int nS = (int)sec - nM*60;
		int mS = (int)((sec-(int)sec)*100);
		string strM,strS,strMs;
		strMs=mS.ToString();
		if(mS<10){
			strMs="0"+mS.ToString();
		}
		strS =  nS.ToString();
		if(nS<10){
			strS="0"+nS.ToString();
		}
		strM =  nM.ToString();
		if(nM<10){
			strM="0"+nM.ToString();
		}
		NowTimeString = strM + ":" + strS;

		timer.text = NowTimeString;
		return NowTimeString;
	}
		
	// Update is called once per frame
	void Update () {

            if (skip_flag == true) {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Pause ();
                }
            }

            // Runs every frame but only writes scores once the last station has been reached.
            ScoreCalc ();

		switch (Global.gamestate) {
		case Global.GameState.Failed:

			StartCoroutine ("GameFailed");

			break;
		case Global.GameState.Complete:

			// The success screen waits for LastStationReached, which Door sets when the doors open
			// at station 2.
			if (Global.LastStationReached == true) {
				StartCoroutine ("GameSuccess");
			}
			break;
		case Global.GameState.Starting:
			break;
		}

		// With the gear at zero the brake is released and the button goes back to its off sprite.
		if (TrainEngine.gearLevel == 0f) {
			Global.BrakeState = false;
			brake_btn.sprite = brakeOff;
		}

		// After a whistle release, WhistleTime adds up to 3 seconds before the horn is allowed
		// again.
		if (!WhistleLimit)
		{
			if(WhistleTime<3f){
				WhistleTime+=Time.deltaTime;
			}else{
				WhistleLimit=true;
				WhistleTime=0f;
			}
		}

		// Counts down only while driving; remainingSeconds keeps the whole seconds left, so 59.8
		// becomes 59.
		if (Global.gamestate == Global.GameState.Starting && levelTimes [Global.levelnumber] >= 0f) {
			levelTimes [Global.levelnumber] -= Time.deltaTime;
			GetTimeString (levelTimes [Global.levelnumber]);
            remainingSeconds = (int)levelTimes [Global.levelnumber];
		}
		// The level fails when time runs out or when the train moves with its doors open.
		if (levelTimes [Global.levelnumber] < 0f) {
			CanvasScript.LevelFailed ();
		}
		if (Global.door_state && TrainEngine.gearLevel > 0f) {
			CanvasScript.LevelFailed ();
		}

		// A gear level of 2.5 or more counts as a crash. For each named car of the subway train,
		// its driving script is disabled and its TrainCrashScript enabled; children with other
		// names are left alone.
		if (TrainEngine.gearLevel >= 2.5f) {
			foreach (Transform child in MySubwayTrain) {
				if (child.gameObject.name == "TrainEngine") {
					child.gameObject.GetComponent<TrainEngine> ().enabled = false;
					child.gameObject.GetComponent<TrainCrashScript> ().enabled = true;
				}
				if (child.gameObject.name == "Wagon_passenger_WS_01") {
					child.gameObject.GetComponent<Wagon_1> ().enabled = false;
					child.gameObject.GetComponent<TrainCrashScript> ().enabled = true;
				}
				if (child.gameObject.name == "Wagon_passenger_WS_02") {
					child.gameObject.GetComponent<Wagon_1> ().enabled = false;
					child.gameObject.GetComponent<TrainCrashScript> ().enabled = true;
				}
				if (child.gameObject.name == "Wagon_passenger_WS_03") {
					child.gameObject.GetComponent<Wagon_2> ().enabled = false;
					child.gameObject.GetComponent<TrainCrashScript> ().enabled = true;
				}
				if (child.gameObject.name == "Wagon_passenger_WS_04") {
					child.gameObject.GetComponent<Wagon_2> ().enabled = false;
					child.gameObject.GetComponent<TrainCrashScript> ().enabled = true;
				}
				if (child.gameObject.name == "Wagon_passenger_WS_05") {
					child.gameObject.GetComponent<Wagon_3> ().enabled = false;
					child.gameObject.GetComponent<TrainCrashScript> ().enabled = true;
				}

			}
		}

        if (limit_flag == true) {
            if (Global.CloseTextEnd_flag) {
                StartCoroutine ("AutoRoomCameraShowDelay");
            }
        }
    }
	/// <summary>
	/// Indexes by DisLevelNumber because LevelClear may already have advanced levelnumber. The time
	/// score is 750 if 20 seconds or less remain and 1000 otherwise. The distance score is 500 if
	/// totaldis is at least 6 and 1000 if it is at most 5; for example, 30 s left and totaldis 4
	/// give 2000. A totaldis between 5 and 6 leaves the total label unwritten.
	/// </summary>
	void ScoreCalc()
	{		
		if (Global.LastStationReached == true) {
			if (levelTimes [Global.DisLevelNumber] <= 20f) {
				timescore = 750;
				Score.text = "Time Score :  " + timescore.ToString ();
			} else if (levelTimes [Global.DisLevelNumber] > 20f) {
				timescore = 1000;
				Score.text = "Time Score :  " + timescore.ToString ();
			}
			if (MytrainEngine.totaldis [Global.DisLevelNumber] >= 6f) {
				disScore = 500;
				TotalScore.text = "Total Score : " + (disScore+timescore).ToString ();
			}
			if (MytrainEngine.totaldis [Global.DisLevelNumber] <= 5f) {
				disScore = 1000;
				TotalScore.text ="Total Score : " + (disScore+timescore).ToString ();
			}
		}
	}
	/// <summary>
	/// After two seconds, switches from the level camera to the control-room camera, starts
	/// StartingDelay and marks the run as started.
	/// </summary>
	IEnumerator RoomCameraShowDelay()
	{
      yield return new WaitForSeconds(2);
        camera [0].SetActive (true);
        levelMainCameras [Global.levelnumber].SetActive (false);
        ControllRoom [0].SetActive (true);
        StartCoroutine ("StartingDelay");
        Global.StartTrainRun = true;
		Global.OpenDoor_flag=false;
	}

    /// <summary>
    /// Does the same switch as RoomCameraShowDelay, but after seven seconds, and then clears
    /// limit_flag.
    /// </summary>
    IEnumerator AutoRoomCameraShowDelay() {
        yield return new WaitForSeconds (7);
        camera[0].SetActive(true);
        levelMainCameras[Global.levelnumber].SetActive(false);

        ControllRoom[0].SetActive(true);
        StartCoroutine("StartingDelay");
        Global.StartTrainRun = true;
        Global.OpenDoor_flag = false;
		limit_flag=false;
    }

    /// <summary>
    /// Five seconds later the state becomes Starting, which starts the countdown; the speed slider
    /// and the two driving buttons appear and the door button hides.
    /// </summary>
    IEnumerator StartingDelay()
	{
		yield return new WaitForSeconds(5);
		Global.gamestate=Global.GameState.Starting;
		TrainSpeedSlider.SetActive(true);
        RunningUIButtons[0].SetActive(true);
        RunningUIButtons[1].SetActive(true);

        DoorButton.SetActive(false);
	}

	void FixedUpdate(){
	}
	/// <summary>
	/// Toggles the shared brake flag and shows it on the button sprite.
	/// </summary>
	public void BrakeEvent(){
		Global.BrakeState=!Global.BrakeState;

		if (Global.BrakeState) {
			brake_btn.sprite=brakeOn;
		} else {
			brake_btn.sprite=brakeOff;
		}
	}
	public void WhistleButton(){
		if (WhistleLimit) {
			Horn.PlayOneShot (HornSound);
		}
	}

	/// <summary>
	/// Called when the whistle is released; this starts the three-second lockout counted in Update.
	/// </summary>
	public void WhistleRealse(){
		WhistleLimit=false;
	}

	/// <summary>
	/// Acts only while Global._state is Reached. Opening sends Open_Func to the six door objects,
	/// greys the button and sets ClearLevelFlag; at station 2 it also marks the last station
	/// reached. Closing sends Close_Func, turns the button white again and clears ClearLevelFlag.
	/// </summary>
	public void Door(){
		if (Global._state == Global.StationState.Reached) {
			Global.door_state = !Global.door_state;
			if (Global.door_state) {
                train_door_Obj [0].SendMessage ("Open_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [1].SendMessage ("Open_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [2].SendMessage ("Open_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [3].SendMessage ("Open_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [4].SendMessage ("Open_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [5].SendMessage ("Open_Func", true, SendMessageOptions.DontRequireReceiver);


				DoorButton.GetComponent<Image> ().color = new Color (0.5f, 0.5f, 0.5f, 1f);

				if (Global.StationNumber == 2) {
					Global.LastStationReached = true;
				} 
				Global.ClearLevelFlag=true;
			} else {
                train_door_Obj [0].SendMessage ("Close_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [1].SendMessage ("Close_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [2].SendMessage ("Close_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [3].SendMessage ("Close_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [4].SendMessage ("Close_Func", true, SendMessageOptions.DontRequireReceiver);
                train_door_Obj [5].SendMessage ("Close_Func", true, SendMessageOptions.DontRequireReceiver);
				DoorButton.GetComponent<Image> ().color = new Color (1f, 1f, 1f, 1f);
				Global.ClearLevelFlag=false;
			}
		} 
	}
	public void Pause(){
		// A timeScale of zero stops the countdown and the WaitForSeconds coroutines; Resume and
		// Menu set it back to 1.
		Time.timeScale = 0f;
		Horn.volume=0f;
		PauseMenu.SetActive (true);
		trainSound.GetComponent<AudioSource>().mute=true;
		ConsoliAds.Instance.ShowAd(2);
	}

	/// <summary>
	/// Ends the briefing: hides its text, image, skip button and level briefing, and turns off the
	/// level's audio source. It then shows the level camera and UI panel and sets OpenDoor_flag.
	/// </summary>
	public void skip(){
        skip_flag = true;
		Global.BrifingEndflag=false;
		BriefingText.SetActive (false);
		levelBriefing [Global.levelnumber].SetActive (false);
		levels [Global.levelnumber].GetComponent<AudioSource> ().enabled = false;
		BriefingImage.SetActive (false);
		SkipButton.SetActive (false);
		levelMainCameras [Global.levelnumber].SetActive (true);
		Uipanel.SetActive (true);
		Global.OpenDoor_flag=true;

	}

	public void Resume(){
		Time.timeScale = 1f;
		// The camera's volume is only restored when it has an AudioSource.
		if (camera[0].GetComponent<AudioSource> () != null) {
			camera[0].GetComponent<AudioSource> ().volume = 1f;
		}
		Horn.volume=1f;
		PauseMenu.SetActive (false);
		trainSound.GetComponent<AudioSource>().mute=false;
	}

	public void Menu(){
		Time.timeScale = 1f;
		Application.LoadLevel("MainMenu");
	}

	public void Replay(){
		Time.timeScale = 1f;
		// Each level from 0 to 4 reloads through the Loading scene with levelnumber unchanged;
		// other values load nothing.
		switch (Global.levelnumber) {
		case 0:
			Application.LoadLevel("Loading");
			break;
		case 1:
			Application.LoadLevel("Loading");
			break;
		case 2:
			Application.LoadLevel("Loading");
			break;
		case 3:
			Application.LoadLevel("Loading");
			break;
		case 4:
			Application.LoadLevel("Loading");
			break;
		}
	}

	/// <summary>
	/// After two seconds, shows the fail screen and silences the running sound and its crash clip.
	/// </summary>
	IEnumerator GameFailed(){
		yield return new WaitForSeconds(2);
		GameFailedScreen.SetActive(true);
		TrainRunSound.GetComponent<AudioSource>().volume=0f;
		TrainRunSound.GetComponent<TrainEngine>().TrainCrashSound.clip=null;
	}

	public static void LevelFailed(){
		Global.gamestate = Global.GameState.Failed;
	}
	/// <summary>
	/// Marks the level complete and, once per run through clear_flag, advances levelnumber. Past 4
	/// it stays at 4 and the fifth-level flag is set: clearing level 4 gives 5, which is then set
	/// back to 4. The result is passed to setMaxLevel when it is higher and always to setLevelNo.
	/// </summary>
	public static void LevelClear(){
		Global.gamestate = Global.GameState.Complete;
		if (Global.clear_flag) {
			Global.levelnumber++;
            if (Global.levelnumber > 4)
            {
                Global.level_5_succese_flag = true;
                Global.levelnumber = 4;
            }
			Global.clear_flag=false;
		}

		if (TrainSimulation.GlobalScript.getMaxLevel () < Global.levelnumber) {
			TrainSimulation.GlobalScript.setMaxLevel (Global.levelnumber);
		}
		TrainSimulation.GlobalScript.setLevelNo (Global.levelnumber);
	}

	/// <summary>
	/// After ten seconds, shows the normal success screen, or after the fifth level the dedicated
	/// screen with the score labels copied over. Crash clips are cleared on whichever engine
	/// component is present.
	/// </summary>
	IEnumerator GameSuccess(){
		yield return new WaitForSeconds(10);
        if (!Global.level_5_succese_flag)
        {
            GameSucessScreen.SetActive(true);
        }
        else {
            GameSucessScreen_lv5.SetActive(true);
            Level5_Score.text=Score.text;
            Level5_TotalScore.text=TotalScore.text;
        }
		TrainRunSound.GetComponent<AudioSource>().volume=0f;
		if (TrainRunSound.GetComponent<VehicleFollowing> () != null) {
			TrainRunSound.GetComponent<VehicleFollowing>().TrainCrashSound.clip=null;
		}
		if (TrainRunSound.GetComponent<TrainEngine> () != null) {
			TrainRunSound.GetComponent<TrainEngine>().TrainCrashSound.clip=null;
		}
	}

	/// <summary>
	/// LevelClear has already advanced the level number, or kept it at 4 after the fifth level, so
	/// it is first set back to the level just played. Indices 0–1 load "Level1" and 2–4 load "Level2".
	/// </summary>
	public void ClearReplay(){
		Global.levelnumber = Global.DisLevelNumber;
		switch (Global.levelnumber) {
		case 0:
			Application.LoadLevel("Level1");
			break;
		case 1:
			Application.LoadLevel("Level1");
			break;
		case 2:
			Application.LoadLevel("Level2");
			break;
		case 3:
			Application.LoadLevel("Level2");
			break;
		case 4:
			Application.LoadLevel("Level2");
			break;
		}
	}

	/// <summary>
	/// LevelClear has already advanced levelnumber, so loading Loading with it unchanged starts the
	/// next level; a value of 0 loads nothing.
	/// </summary>
	public void next(){
		switch (Global.levelnumber) {
		case 1:
			Application.LoadLevel("Loading");
			Global.levelnumber=1;
			break;
		case 2:
			Application.LoadLevel("Loading");
			Global.levelnumber=2;
				break;
		case 3:
			Application.LoadLevel("Loading");
			Global.levelnumber=3;
				break;
		case 4:
			Application.LoadLevel("Loading");
			Global.levelnumber=4;
            break;
        }
    }

    /// <summary>
    /// Silences the briefing's typing audio and, like skip, enables the Escape pause.
    /// </summary>
    public void TypingSoundStop(){
        skip_flag = true;
        levels[Global.levelnumber].GetComponent<AudioSource>().enabled = false;
    }

	/// <summary>
	/// When flag is true, switches to the second camera and hides the control room; the _1 variant
	/// switches back.
	/// </summary>
	void LastStationCameraChanging(bool flag){
		if (flag) {
			camera [1].SetActive (true);
			camera [0].SetActive (false);
			ControllRoom [0].SetActive (false);
			
		}
	}

	void LastStationCameraChanging_1(bool flag){
		if (flag) {
			
			camera [1].SetActive (false);
			camera [0].SetActive (true);
			ControllRoom [0].SetActive (true);

		}
	}

    IEnumerator ShowAdmobDelay()
    {
        yield return new WaitForSeconds(0.05f);
    }
}
