/*
 * Moves one wagon along a waypoint path with the engine's throttle rules and periodically corrects
 * its gap to the vehicle ahead. Update steers with the previous frame's curSpeed, then recomputes
 * gearLevel by one Lerp step starting from the static TrainEngine.gearLevel, not from its own
 * value, so the wagon follows the engine's gear. FixedUpdate adjusts spacing every three seconds,
 * or after a crash makes the wagon slowly turn and drift.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wagon_1 : MonoBehaviour
{
    public float speed = 20;
    public float gearLevel;
    public Path1 path;
    public float mass = 5.0f;
    private float RealDistance;
    private float TrainDistance;
    public Slider speedValue;
    public bool isLooping = true;
    public GameObject SelfFrontTrain;
    private float lastSetTime;
    public int tempPathIndex2, tempPathIndex3, tempPathIndex4;
    private int tempPathIndex;

    private float curSpeed;
    public int curPathIndex;

    private float pathLength;
    private Vector3 targetPoint;
    private Vector3 firstRotation;
    private Vector3 velocity;

    bool flag;


    void Start()
    {
        firstRotation = transform.eulerAngles;
        pathLength = path.Length;
        curPathIndex = 0;
        tempPathIndex = 0;
        velocity = transform.forward;        
        // The gap to SelfFrontTrain at start becomes the spacing that DistanceCalculate restores.
        TrainDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);
        lastSetTime = 0;
        speedValue.value = 0;
        curSpeed = 0;
    }

    void Update()
    {
        SafeDirection();   
        
        if (Global.BrakeState == false)
        {
            // Result stays very close to the engine's value: engine 2.0, slider 1, deltaTime 0.02
            // gives 2.0 + 1.5 × 0.00018 ≈ 2.00027. Unlike the engine, any slider above 0 counts as
            // throttle and only exactly 0 as released.
            if (speedValue.value == 1)
            {
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 3.5f, Time.deltaTime * 0.009f);
            }
            else if (speedValue.value >= 0.6f && speedValue.value < 1f)
            {
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 2.5f, Time.deltaTime * 0.008f);
            }
            else if (speedValue.value > 0.4f && speedValue.value < 0.6f)
            {
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 2.0f, Time.deltaTime * 0.008f);
            }
            else if (speedValue.value > 0f && speedValue.value <= 0.4f)
            {
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 1.5f, Time.deltaTime * 0.008f);
            }
            else if (speedValue.value == 0f)
            {
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.3f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }
            // After a crash gearLevel is pinned at 0.2 in either brake state, so the wagon keeps
            // creeping.
            if(Global.Crashed == true)
            {
                gearLevel = 0.2f;
            }

        }
        else if (Global.BrakeState == true)
        {
            // Braking zeroes the shared slider and eases down from the engine's gearLevel at rate
            // 0.07.
            speedValue.value = 0;
            gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.07f);
            if (gearLevel <= 0.01f)
            {
                gearLevel = 0;
                curSpeed = 0;
            }
            if (Global.Crashed == true)
            {
                gearLevel = 0.2f;
            }
        }
        curSpeed = gearLevel * Time.deltaTime;        
    }

   
    /// <summary>
    /// Same waypoint following as the engine, indexed by tempPathIndex; advancing happens within
    /// path.Radius, and wrap or stop depends on isLooping.
    /// </summary>
    void SafeDirection()
    { 
        pathLength = path.Length;
        
        targetPoint = path.GetPoint(tempPathIndex);
        if (Vector3.Distance(transform.position, targetPoint) < path.Radius)
        {
            if (tempPathIndex < pathLength - 1)
            {             
                tempPathIndex++;
            }
            else if (isLooping)
            {
                tempPathIndex = 0;
            }
            else
            {
                return;
            }
        }
        if (tempPathIndex >= pathLength)
            return;

        if (tempPathIndex >= pathLength - 1 && !isLooping)
        {
            velocity += Steer(targetPoint, true);
        }
        else
        {
            velocity += Steer(targetPoint);
        }
        if (velocity != Vector3.zero && curSpeed > 0)
        {
            transform.position += velocity;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);

        }         
    }

    
       


    void FixedUpdate()
    {
        if (!Global.Crashed)
        {
            DistanceCalculate();
        }
        else
        {
            CrashEffect();
        }
    }

    /// <summary>
    /// Runs at most once per three seconds, the first after three seconds of game time. It moves
    /// the wagon along its own z axis by the gap error: target 10, measured 8 translates −2;
    /// measured 12 translates +2.
    /// </summary>
    void DistanceCalculate()
    {
        if (Time.time - lastSetTime > 3f)
        {
            RealDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);
            if (RealDistance < TrainDistance)
            {
                transform.Translate(0, 0, -(TrainDistance - RealDistance));
            }

            if (RealDistance > TrainDistance)
            {
                transform.Translate(0, 0, (RealDistance - TrainDistance));
            }
            lastSetTime = Time.time;
        }
    }
    // find the correct velocity for the agent to stay on the path
    public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
    {
        // Same steering as the engine's Steer, using this wagon's curSpeed, velocity and mass.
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

    void CrashEffect()
    {
        // Crash drift: a tiny yaw and forward step each physics step, scaled by deltaTime.
        transform.Rotate(0f, Time.deltaTime * 0.01f, 0f);
        transform.Translate(Vector3.forward * Time.deltaTime * 0.01f);
    }

 
}
