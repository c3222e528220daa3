/*
 * Drives the locomotive along waypoints from a throttle slider and the shared brake state, and
 * tracks level progress in Global fields. Each Update first moves the train with SafeDirection and
 * Steer using the previous frame's curSpeed, then eases the static gearLevel toward a slider-based
 * target; wagon scripts read that static value. Station trigger hits lead to the level-clear or
 * level-failed screens, and FixedUpdate keeps the running sound matched to the slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrainEngine : MonoBehaviour
{
    public float speed = 20;
    public Path1 path;
    public float mass = 5.0f;
    public Slider speedValue;
    public bool isLooping = true;

	[HideInInspector]
    public float colorDumping = 2.5f;
	
	public AudioClip TrainRunSound_out;
    public AudioClip TrainCrash;
	
	float MaxSound = 1.0f;	
	float Minsound = 0.5f;
    public AudioSource TrainSound_out;
	public AudioSource TrainCrashSound;
    public Transform MyTrain;
    public GameObject UIControlPanel;
    public GameObject GUIManager;

    public static float  gearLevel = 0;

    private float curSpeed;
    [HideInInspector]
    public int curPathIndex;

    private float pathLength;
    private Vector3 targetPoint;
    private Vector3 firstRotation;
    private Vector3 velocity;
    private bool StrongFlag;
    public GameObject admob;
    private bool khavaEntered;

    bool LastDirection;
    public float[] totaldis;
    float t_dis;
    public Text dis;
    private float v;

    /// <summary>
    /// Clears the shared level state and the static gearLevel, which would otherwise keep its value
    /// across scene loads.
    /// </summary>
    void Start()
    {   
        Debug.Log(gameObject.name);
        StationDistanceCalc();
        firstRotation = transform.eulerAngles;
        pathLength = path.Length;
        curPathIndex = 0;
        velocity = transform.forward;
        gearLevel =0;
        speedValue.value = 0;
        curSpeed = 0;
        StrongFlag = false;

        Global.DirectionState = false;
        Global.StationNumber = 0;
        Global.Passenger_Number_2 = 0;
        Global.Crashed = false;
        Global.Level3FirstChangePath = false;
        Global._state = Global.StationState.Unreached;
        Global.UIHide = false;

        Global.dicator_flag = false;
        admob = GameObject.Find("Admob");
    }
    void StationDistanceCalc()
    {
        switch (Global.levelnumber)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                break;
        }    
        
    }

    void Update()
    {
        SafeDirection();


        if (Global.BrakeState == false)
        {
            if (StrongFlag == false)
            {
                // Throttle bands ease gearLevel toward slider × multiplier very slowly: slider 0.5
                // targets 1.0, and from 0 at deltaTime 0.02 one frame gives 1.0 × 0.00016 =
                // 0.00016. Value 0.4 falls in the ×1.5 band, 0.6 in ×2.5, and only exactly 1 uses
                // ×3.5.
                if (speedValue.value == 1)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 3.5f, Time.deltaTime* 0.009f);
                }
                else if(speedValue.value >= 0.6f && speedValue.value < 1f)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 2.5f, Time.deltaTime * 0.008f);
                }
                else if (speedValue.value > 0.4f && speedValue.value < 0.6f)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 2.0f, Time.deltaTime * 0.008f);
                }
                else if (speedValue.value > 0.05f && speedValue.value <= 0.4f)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 1.5f, Time.deltaTime * 0.008f);
                }
                else if (speedValue.value <= 0.05)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.3f);
                    if (gearLevel <= 0.03f)
                    {
                        gearLevel = 0;
                        curSpeed = 0;
                    }
                }
            }
            else if(speedValue.value <= 0.05)
            {
                gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 1.5f);
                if (gearLevel <= 0.03f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }
        }
        else if (Global.BrakeState == true)
        {
            // Braking also zeroes the slider, so the throttle reads 0 after the brake lifts;
            // gearLevel snaps to 0 below 0.01.
            if (StrongFlag == false)
            {
                speedValue.value = 0;
                gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.09f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }
            else
            {
                speedValue.value = 0;
                gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 1.1f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }
        }
        // Per-frame step length used next frame by Steer: gearLevel 2 at deltaTime 0.02 gives
        // 0.04.
        curSpeed = gearLevel * Time.deltaTime;
        // Remaining distance falls by deltaTime × (gearLevel + 1), e.g. 0.06 per frame at
        // gearLevel 2 and deltaTime 0.02; the label shows it truncated to whole metres.
        if ((gearLevel > 0.0f) && (totaldis[Global.DisLevelNumber] >= 0.0f))
        {
            totaldis[Global.DisLevelNumber] -= Time.deltaTime * (gearLevel + 1.0f);
        }
        dis.text = ((int)totaldis[Global.DisLevelNumber]).ToString() + " M";

    }

	/// <summary>
	/// Switches to the next waypoint within path.Radius of the current one; past the last it wraps
	/// to 0 when looping or returns without moving. Position changes only while curSpeed is
	/// positive, and rotation turns gradually toward the velocity.
	/// </summary>
	void SafeDirection()
    {
        pathLength = path.Length;
        targetPoint = path.GetPoint(curPathIndex);
        if (Vector3.Distance(transform.position, targetPoint) < path.Radius)
        {
            if (curPathIndex < pathLength - 1)
            {
                curPathIndex++;
            }
            else if (isLooping)
            {
                curPathIndex = 0;
            }
            else
            {
                return;
            }
        }
        if (curPathIndex >= pathLength)
            return;

        // On a non-looping path the last waypoint uses Steer's slowing mode.
        if (curPathIndex >= pathLength - 1 && !isLooping)
            velocity += Steer(targetPoint, true);
        else
            velocity += Steer(targetPoint);

        if (velocity != Vector3.zero && curSpeed > 0)
        {
            transform.position += velocity;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f); 
        }        
    }

    /// <summary>
    /// Level clear is raised only after KHAVA has been entered and Global.ClearLevelFlag is set,
    /// and is called on every physics step while both hold.
    /// </summary>
    void FixedUpdate()
    {
        SoundFunction();

        //레벨 클리어 예외처리
        if (khavaEntered == true && Global.ClearLevelFlag == true)
        {
            CanvasScript.LevelClear();
        }
    }

    // find the correct velocity for the agent to stay on the path
    public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
    {
        // Desired velocity points at the target with length curSpeed, scaled by dist/10 near a
        // final point (dist 4 keeps 40%); the gap to the current velocity divided by mass is
        // returned, so mass 5 closes a fifth of it per call.
        Vector3 desiredVelocity = (target - transform.position);
        float dist = desiredVelocity.magnitude;

        desiredVelocity.Normalize();
        
        if (bFinalPoint && dist < 10.0f)
        {
            desiredVelocity *= (curSpeed * (dist / 10.0f));
        }
        else
        {
            desiredVelocity *= curSpeed;
        }            

        Vector3 steeringForce = desiredVelocity - velocity;
        Vector3 acceleration = steeringForce / mass;       

        return acceleration;
    }
     
     void SoundFunction()
     {       
       // Loads and starts the running clip only when another clip is set, then eases volume and
       // pitch toward the slider value.
       if(TrainSound_out.clip != TrainRunSound_out)
       {         
          TrainSound_out.clip = TrainRunSound_out;
          TrainSound_out.Play();           
       }         
       if(speedValue.value > 0)
       {
          TrainSound_out.volume = Mathf.Lerp(TrainSound_out.volume,speedValue.value,Time.deltaTime * 0.05f);
          TrainSound_out.pitch = Mathf.Lerp(TrainSound_out.pitch,speedValue.value,Time.deltaTime * 0.07f);
       }
       else if(speedValue.value == 0)
       {
          TrainSound_out.volume = Mathf.Lerp(TrainSound_out.volume,speedValue.value,Time.deltaTime * 0.05f);
          TrainSound_out.pitch = Mathf.Lerp(TrainSound_out.pitch,speedValue.value,Time.deltaTime * 0.09f);
       }         
     }

    void OnTriggerEnter(Collider col_In)
    {

        switch (col_In.gameObject.tag)
        {
            case "KHAVA":
                Global.StationNumber++;
                Global._state = Global.StationState.Reached;
                // The second station reached also opens the doors; khavaEntered enables the
                // level-clear check in FixedUpdate.
                if (Global.StationNumber == 2)
                {
                    Global.OpenDoor_flag = true;
                    
                }
                GUIManager.SendMessage("LastStationCameraChanging", true, SendMessageOptions.DontRequireReceiver);
                khavaEntered = true;
                break;
            case "VLADI":
                Global.StationNumber++;
                Global._state = Global.StationState.Reached;
                break;
            case "CameraChange":
                GUIManager.SendMessage("LastStationCameraChanging_1", true, SendMessageOptions.DontRequireReceiver);
                break;
            default:
                break;
        }
    }
    void OnTriggerExit(Collider exit_col)
    {
        // Leaving KHAVA undoes its station count and shows the level-failed screen after 5
        // seconds.
        if (exit_col.gameObject.tag == "KHAVA")
        {
            Global.StationNumber--;
            StartCoroutine("TrainFailed");
           
        }
    }

    IEnumerator TrainFailed()
    {
        yield return new WaitForSeconds(5);
        CanvasScript.LevelFailed();
    }

    static Dictionary<string, int> io;

}
