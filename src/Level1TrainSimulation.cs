using UnityEngine;
using UnityEngine.UI;

public class Level1TrainSimulation : MonoBehaviour {

	/// <summary>
	/// Same waypoint steering as Level1AITrain, but speed comes from the slider and brake.
	/// </summary>
	public AIPath path; //Reference to the path script, In Unity Inspector we will assign which Path script we want to follow
	public Slider speedValue;
	public float gearLevel;
	//Actual speed and vector values
	private float curSpeed;
	private int curPathIndex; //Index count of each Path element
	private float pathLength; //Length of the Path
	private Vector3 targetPoint;
	private Vector3 firstRotation;
	private Vector3 velocity;
	private Vector3 steeringForce;
	
	//Input varible for GameObjet's velocity and moving speed
	public float speed = 20.0f;
	public float mass = 5.0f;
	public bool isLooping = true;
	
	// Use this for initialization
	void Start () {
		firstRotation = transform.eulerAngles;
		pathLength = path.Length; //Get the length from the AIPath script
		curPathIndex = 0;
		velocity = transform.forward;
	}

	// Update is called once per frame
	void Update () {
		if(Global.BrakeState == false)
		{
			// Each slider band eases gearLevel toward its own target. At full slider the target is
			// 10, but t is deltaTime × 0.002. At 60 fps that adds about 0.0003 per frame from
			// zero.
			if(speedValue.value == 1)
			{
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 10, Time.deltaTime * 0.002f);
			}
			else if(speedValue.value >= 0.6f && speedValue.value < 1f)
			{
				// Band edges: 0.4 falls in the lowest band (target 1.0), and 0.6 falls in this one
				// (target 2.7).
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 4.5f, Time.deltaTime * 0.008f);
			}
			else if(speedValue.value > 0.4f && speedValue.value < 0.6f)
			{
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 3, Time.deltaTime * 0.008f);
			}
			else if(speedValue.value > 0 && speedValue.value <= 0.4f)
			{
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 2.5f, Time.deltaTime * 0.008f);
			}
			else if(speedValue.value == 0)
			{
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.08f);
				// Lerp never reaches zero by itself. Snapping below 0.01 lets the train come to a
				// full stop.
				if(gearLevel <= 0.01f)
				{
					gearLevel = 0.0f;
					curSpeed = 0.0f;
				}
			}
		}
		else if(Global.BrakeState == true)
		{
			// Braking also pushes the slider back to 0 and decays faster than coasting, 0.1
			// against 0.08.
			speedValue.value = 0;
			gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.1f);
			if(gearLevel <= 0.01f)
			{
				gearLevel = 0.0f;
				curSpeed = 0.0f;
			}
		}
		// Scaled by deltaTime so velocity becomes a per-frame step added straight to position.
		curSpeed = gearLevel * Time.deltaTime;
		targetPoint = path.GetPoint(curPathIndex);
		if (Vector3.Distance(transform.position, targetPoint) < path.Radius)
		{
				if(curPathIndex < (pathLength - 1))
				{
					curPathIndex ++;
				}
				else
				{
					if(isLooping) 
						curPathIndex = 0;
					else
						return;
				}
		}
		if(curPathIndex >= pathLength)
		{
			return;
		}
		// The arrival slowdown applies only on the last waypoint of a non-looping path.
		if (curPathIndex >= pathLength - 1 && !isLooping)
			velocity += Steer(targetPoint,true);
		else
			velocity += Steer(targetPoint,false);
		
		if (velocity != Vector3.zero && curSpeed > 0)
		{
			transform.position += velocity;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 2.5f);
		}
	}

	public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = target - transform.position;
		float dist = desiredVelocity.magnitude;
		
		desiredVelocity.Normalize ();
		
		//If we are arriving at the last Path elemtn then we would slow down gradually
		if (bFinalPoint && dist < 10.0f) 
		{
			desiredVelocity *= (curSpeed * (dist/10.0f));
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
