/*
 * Moves a second wagon along a waypoint path with the same throttle rules as the engine and keeps
 * its gap to the vehicle ahead. Update steers with the previous frame's curSpeed, then sets
 * gearLevel by one Lerp step from the static TrainEngine.gearLevel, so it stays near the engine's
 * gear. FixedUpdate corrects spacing every three seconds until Global.Crashed is set, after which
 * only path steering moves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wagon_2 : MonoBehaviour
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

        velocity = transform.forward;
        // The start-time gap to SelfFrontTrain is the spacing DistanceCalculate restores.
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
            // Bands match the engine's thresholds except that any value above 0 counts as
            // throttle; slider 0.3 targets 0.45, and from engine 1.0 at deltaTime 0.02 the result
            // is 1.0 − 0.55 × 0.00016 ≈ 0.99991.
            if (speedValue.value == 1)
            {
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 3.5f, Time.deltaTime * 0.009f);
            }
            else if (speedValue.value >= 0.6f && speedValue.value < 1)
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
            // A crash pins gearLevel at 0.2 in either brake state, so path steering keeps the
            // wagon creeping.
            if (Global.Crashed == true)
            {
                gearLevel = 0.2f;
            }

        }
        else if (Global.BrakeState == true)
        {
            // Braking zeroes the shared slider and decays from the engine's value at rate 0.07,
            // snapping to 0 below 0.01.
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
    /// Follows waypoints by tempPathIndex, switching within path.Radius and wrapping or stopping by
    /// isLooping; position changes only while curSpeed is positive.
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




    /// <summary>
    /// Spacing correction runs only while Global.Crashed is false.
    /// </summary>
    void FixedUpdate()
    {
        if (!Global.Crashed)
        {
            DistanceCalculate();
        }

    }

    void DistanceCalculate()
    {
        // At most every three seconds the wagon moves along its own z axis by the gap error:
        // target 10 and measured 11.5 translates +1.5.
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
        // Desired velocity toward the target with length curSpeed, scaled by dist/10 near a final
        // point, minus current velocity, divided by mass.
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


}
