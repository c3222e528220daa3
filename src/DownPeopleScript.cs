/*
 * Spawns waves of six passenger prefabs at paired positions while the train stands still at a
 * reached station, timed by a per-stop counter. It follows the same pattern as the door-driven
 * spawner, but stations 1 and 2 ignore the door state. Both of those stations use the same
 * 2-to-5-second window. Update calls DownFunction every frame, and an Unreached state resets the
 * timer and throttle.
 */
using UnityEngine;

public class DownPeopleScript : MonoBehaviour {

	/// <summary>
	/// Indexes 0 through 5 of both arrays are used together, so each needs at least six elements.
	/// </summary>
	public Transform[] DownPositions;
	public GameObject[] Passengers;
	public float DownTime;
	bool mandowned = false;
	float mandownedtime;
	public float timeslice = 1f;

	// Use this for initialization
	void Start () {
		// timeslice is forced to 1 here and on each Unreached reset, so waves are spaced one
		// second apart.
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
			switch(Global.StationNumber)
			{
			case 1:
			{
				// Only zero gear and DownTime below 5 gate this station. Spawning begins after 2
				// seconds, e.g. waves near 2, 3 and 4 seconds.
				if(TrainEngine.gearLevel == 0.0f && DownTime < 5f)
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

							// The wave time is stored so the block below clears mandowned only
							// after a full timeslice, not in this frame.
							mandowned = true;
							mandownedtime = DownTime;
						}

						if(mandowned)
						{
							if(DownTime > mandownedtime + timeslice)
							{
								// Clearing the flag lets the next frame spawn another wave if
								// DownTime is still below 5.
								mandowned = false;
							}
						}
					}
				}
				break;
			}
			case 2:
			{
				if(TrainEngine.gearLevel == 0.0f && DownTime < 5f)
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
			case 3:
			{
				// Station 3 also needs Global.Passenger_Number_2 above zero.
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
		// The timer and throttle return to zero on leaving, ready for the next station.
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
