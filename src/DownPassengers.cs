/*
 * Spawns waves of six passenger prefabs at matching positions after the train stops at a reached
 * station, repeating the wave while a per-stop timer runs through a fixed window. Update polls the
 * shared Global state every frame. DownTime builds up only while the stop conditions hold.
 * mandowned and mandownedtime allow one wave per timeslice, and an Unreached state clears all of
 * them for the next station.
 */
using UnityEngine;
using Holoville.HOTween;

public class DownPassengers : MonoBehaviour {

	/// <summary>
	/// Passengers and DownPositions are read in pairs at indexes 0 through 5, so both need at least
	/// six entries.
	/// </summary>
	public Transform[] DownPositions;
	public GameObject[] Passengers;
	public float DownTime;
	bool mandowned = false;
	float mandownedtime;
	public float timeslice = 1f;

	// Use this for initialization
	void Start () {
		// timeslice is set to 1 here and again on every Unreached reset, replacing whatever the
		// inspector held.
		DownTime = 0.0f;
		timeslice = 1.0f;
		mandowned = false;
		mandownedtime = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		DownFunction ();
	}

	void DownFunction()
	{
		switch(Global._state)
		{
		case Global.StationState.Reached:
		{
			// Station numbers other than 1, 2 and 3 fall through without spawning or advancing the
			// timer.
			switch(Global.StationNumber)
			{
			case 1:
			{
				// The timer advances only while the doors are open, gear is zero and DownTime is
				// below 5. Waves start once it passes 2, so with timeslice 1 they come near 2, 3
				// and 4 seconds.
				if(Global.door_state == true && TrainEngine.gearLevel == 0.0f && DownTime < 5f)
				{
					DownTime += Time.deltaTime;
					if(DownTime > 2f)
					{
						if(!mandowned)
						{
							Instantiate(Passengers[0], DownPositions[0].position, Quaternion.LookRotation(DownPositions[0].forward));
							Instantiate(Passengers[1], DownPositions[1].position, Quaternion.LookRotation(DownPositions[1].forward));
							Instantiate(Passengers[2], DownPositions[2].position, Quaternion.LookRotation(DownPositions[2].forward));
							Instantiate(Passengers[3], DownPositions[3].position, Quaternion.LookRotation(DownPositions[3].forward));
							Instantiate(Passengers[4], DownPositions[4].position, Quaternion.LookRotation(DownPositions[4].forward));
							Instantiate(Passengers[5], DownPositions[5].position, Quaternion.LookRotation(DownPositions[5].forward));

							// The check below cannot pass in this same frame because timeslice is
							// positive. Once DownTime exceeds mandownedtime + timeslice, the flag
							// clears and the next frame spawns another wave.
							mandowned = true;
							mandownedtime = DownTime;
						}

						if(mandowned)
						{
							if(DownTime > mandownedtime + timeslice)
							{
								mandowned = false;
							}
						}
					}
				}
				break;
			}
			case 2:
			{
				// Station 2 uses a later window: no waves before 7 seconds, and the timer stops at
				// 10.
				if(Global.door_state == true &&  TrainEngine.gearLevel == 0.0f && DownTime < 10f)
				{
					DownTime += Time.deltaTime;
					if(DownTime > 7f)
					{
						if(!mandowned)
						{
							Instantiate(Passengers[0], DownPositions[0].position, Quaternion.LookRotation(DownPositions[0].forward));
							Instantiate(Passengers[1], DownPositions[1].position, Quaternion.LookRotation(DownPositions[1].forward));
							Instantiate(Passengers[2], DownPositions[2].position, Quaternion.LookRotation(DownPositions[2].forward));
							Instantiate(Passengers[3], DownPositions[3].position, Quaternion.LookRotation(DownPositions[3].forward));
							Instantiate(Passengers[4], DownPositions[4].position, Quaternion.LookRotation(DownPositions[4].forward));
							Instantiate(Passengers[5], DownPositions[5].position, Quaternion.LookRotation(DownPositions[5].forward));
							mandowned = true;
							mandownedtime = DownTime;
						}

						if(mandowned)
						{
							if(DownTime > mandownedtime + timeslice)
							{
								mandowned = false;
							}
						}
					}

				}
				break;
			}
			case 3:
			{
				// Station 3 waits for Global.Passenger_Number_2 to be positive instead of the door
				// state.
				if(Global.Passenger_Number_2 > 0 && TrainEngine.gearLevel == 0.0f && DownTime < 5f)
				{
					DownTime += Time.deltaTime;
					if(DownTime > 2f)
					{
						if(!mandowned)
						{
							Instantiate(Passengers[0], DownPositions[0].position, Quaternion.LookRotation(DownPositions[0].forward));
							Instantiate(Passengers[1], DownPositions[1].position, Quaternion.LookRotation(DownPositions[1].forward));
							Instantiate(Passengers[2], DownPositions[2].position, Quaternion.LookRotation(DownPositions[2].forward));
							Instantiate(Passengers[3], DownPositions[3].position, Quaternion.LookRotation(DownPositions[3].forward));
							Instantiate(Passengers[4], DownPositions[4].position, Quaternion.LookRotation(DownPositions[4].forward));
							Instantiate(Passengers[5], DownPositions[5].position, Quaternion.LookRotation(DownPositions[5].forward));
							mandowned = true;
							mandownedtime = DownTime;
						}

						if(mandowned)
						{
							if(DownTime > mandownedtime + timeslice)
							{
								mandowned = false;
							}
						}
					}

				}
				break;
			}
			}
			break;
		} 
		// Leaving the station zeroes the timer and wave throttle, so the next Reached stop starts
		// a fresh window.
		case Global.StationState.Unreached:
		{
			DownTime = 0.0f;
			timeslice = 1f;
			mandowned = false;
			mandownedtime = 0.0f;
			break;
		}
		}
	}
}
