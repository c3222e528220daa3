/*
 * Fades timed text messages in and out for a train game: a start prompt, a failure for moving with
 * doors open, a low-speed warning, and open/close door prompts. Each message has its own
 * elapsed-time counter, and the counter's value is used as the text alpha. Start schedules a
 * 25-second coroutine that ends the briefing, swaps cameras and raises Global.OpenDoor_flag, which
 * enables the open-door prompt in Update. Update reads Global state and TrainEngine.gearLevel
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class GUITextManager : MonoBehaviour
{

	public GUIText _text;
	public GUIText LowText;
	public GUIText OpenDoor_text;
	public GameObject camera_screen;
	public GameObject UIControlPanel;
	public GameObject BriefingText;
	public GameObject SkipButton;
	public GameObject RoomCamera;
	public GameObject[] LevelCameras;
	public GameObject[] BriefingCameras;
	public GameObject LastPassenger;
	public GameObject[] RunningUIButton;
	public Transform passengers;

	float Showtime = 0;

	float FailedNotifyTime = 0;

	float LowSpeedTime = 0;

	float OpenDoorTime = 0;

	bool flag = true;

	void Start ()
	{	

		StartCoroutine ("UIControlShowTimeDelay");
		Global.BrifingEndflag = true;

		Global.OpenDoor_flag = false;
		Global.CloseTextEnd_flag = false;
	}

	void Update ()
	{
		
		//Draw 2 D Text
		if (Global.StartTrainRun) {
			if (Showtime < 5f) {
				Showtime += Time.deltaTime;
				if (Showtime < 3f) {
					// Alpha is the elapsed time itself, so it rises from 0 to 1 during the first
					// second and stays at or above 1 until 3 s.
					_text.color = new Color (_text.color.r, _text.color.g, _text.color.b, Showtime);
				} else if (Showtime > 3f && Showtime < 5f) {
					// Fades out over 2 s: at 3 s the alpha is 1.8 and at 4.8 s it is 0. At exactly
					// 3 s neither branch changes the color.
					_text.color = new Color (_text.color.r, _text.color.g, _text.color.b, 5f - Showtime - 0.2f);
				}
				_text.text = "Let`s Go!";
			}

			//Failed message
		if (Global.door_state == true && TrainEngine.gearLevel > 0f && FailedNotifyTime < 10f) {
				// This counter only advances while the doors are open and the gear is above zero,
				// and it stops once it reaches 10.
				FailedNotifyTime += Time.deltaTime;
				if (FailedNotifyTime < 5f) {
					_text.color = new Color (_text.color.r, _text.color.g, _text.color.b, FailedNotifyTime);
				} else if (FailedNotifyTime > 5f && FailedNotifyTime < 10f) {
					_text.color = new Color (_text.color.r, _text.color.g, _text.color.b, 10f - FailedNotifyTime - 0.2f);
				}
				_text.fontSize = 20;
				_text.text = "Wrong:You forgets to close the doors! Retry!";

			}

			//Draw 2 D Text for low speed 
			if (TrainEngine.gearLevel > 2.45f && LowSpeedTime < 5f) {
				LowSpeedTime += Time.deltaTime;
				if (LowSpeedTime < 3f) {
					LowText.color = new Color (LowText.color.r, LowText.color.g, LowText.color.b, LowSpeedTime);
				} else if (LowSpeedTime > 3f && LowSpeedTime < 5f) {
					LowText.color = new Color (LowText.color.r, LowText.color.g, LowText.color.b, 5f - LowSpeedTime - 0.2f);
				}
				LowText.text = "Low Speed! Damage!";
			}
			if (TrainEngine.gearLevel < 2.45f) {
				// Resetting here lets the warning fade in again the next time the gear rises above
				// 2.45. At exactly 2.45 neither branch runs.
				LowSpeedTime = 0;
				LowText.text = string.Empty;
			}

		}

		//Draw 2 D Text for Open Door message
		if (Global.OpenDoor_flag == true) {

			if (OpenDoorTime < 5f) {
				OpenDoorTime += Time.deltaTime;
				if (OpenDoorTime < 3f) {
					OpenDoor_text.color = new Color (OpenDoor_text.color.r, OpenDoor_text.color.g, OpenDoor_text.color.b, OpenDoorTime);
				} else if (OpenDoorTime > 3f && OpenDoorTime < 5f) {
					OpenDoor_text.color = new Color (OpenDoor_text.color.r, OpenDoor_text.color.g, OpenDoor_text.color.b, 5f - OpenDoorTime - 0.2f);
				}
				OpenDoor_text.text = "Open Door!";
			}

			if (Global.StationNumber == 2 && TrainEngine.gearLevel == 0 && OpenDoorTime < 15) {
	
				// OpenDoorTime is shared with the block above. While it is under 5, both blocks
				// add deltaTime in the same frame, and afterwards this block keeps counting toward
				// 15.
				OpenDoorTime += Time.deltaTime;
				if (OpenDoorTime < 13) {
					OpenDoor_text.color = new Color (OpenDoor_text.color.r, OpenDoor_text.color.g, OpenDoor_text.color.b, OpenDoorTime);
				} else if (OpenDoorTime > 13 && OpenDoorTime < 15) {
					OpenDoor_text.color = new Color (OpenDoor_text.color.r, OpenDoor_text.color.g, OpenDoor_text.color.b, 15 - OpenDoorTime - 0.2f);
				}

				OpenDoor_text.text = "Open Door!";
				// RunningUIButton needs at least four entries.
				RunningUIButton [0].SetActive (false);
				RunningUIButton [1].SetActive (false);
				RunningUIButton [2].SetActive (true);
				RunningUIButton [3].SetActive (false);
			}

		}
		if (LastPassenger.activeSelf == false) {
			// While LastPassenger is inactive, a new coroutine starts on every frame.
			StartCoroutine ("CloseDoorMessageDelay");
		}

	}

	IEnumerator UIControlShowTimeDelay ()
	{
		yield return new WaitForSeconds (25f);
		if (UIControlPanel != null) {
			UIControlPanel.SetActive (true);	
		}
		if (Global.BrifingEndflag == true) {
			camera_screen.SetActive (false);
			BriefingText.SetActive (false);
			// Both camera arrays need an entry at Global.levelnumber.
			BriefingCameras [Global.levelnumber].SetActive (false);
			LevelCameras [Global.levelnumber].SetActive (true);
			SkipButton.SetActive (false);
			Global.OpenDoor_flag = true;
		}
	}

	IEnumerator CloseDoorMessageDelay ()
	{
		yield return new WaitForSeconds (2f);

		if (OpenDoorTime < 10f) {
			// Each coroutine adds one frame's deltaTime once, so the close-door fade only moves
			// forward because Update keeps starting new coroutines.
			OpenDoorTime += Time.deltaTime;
			if (OpenDoorTime < 7f) {
				OpenDoor_text.color = new Color (OpenDoor_text.color.r, OpenDoor_text.color.g, OpenDoor_text.color.b, OpenDoorTime);
			} else if (OpenDoorTime > 7f && OpenDoorTime < 10f) {
				OpenDoor_text.color = new Color (OpenDoor_text.color.r, OpenDoor_text.color.g, OpenDoor_text.color.b, 10f - OpenDoorTime - 0.2f);
			}
			OpenDoor_text.text = "Close Door!";
			Global.CloseTextEnd_flag = true;
		}

	}



}
