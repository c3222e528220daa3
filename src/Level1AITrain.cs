using UnityEngine;
using System.Collections;

public class Level1AITrain : MonoBehaviour {
	public AIPathChange path; //Reference to the path script, In Unity Inspector we will assign which Path script we want to follow
	//Actual speed and vector values
	private float curSpeed;
	private int curPathIndex; //Index count of each Path element
	private float pathLength; //Length of the Path
	private Vector3 targetPoint;
	private Vector3 velocity;
	private Vector3 steeringForce;
	
	//Input varible for GameObjet's velocity and moving speed
	public float speed = 20.0f;
	public float mass = 5.0f;
	public bool isLooping = true;
	
	// Use this for initialization
	void Start () {
		pathLength = path.Length; //Get the length from the AIPath script
		curPathIndex = 0;
		velocity = transform.forward;
	}

	// Update is called once per frame
	void Update () {
		// Every frame starts a new coroutine that waits 2 s and then moves once. Movement begins
		// after 2 s and then runs once per frame, two seconds behind.
		StartCoroutine("AITrainDelay");
	}

	public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = target - transform.position;
		float dist = desiredVelocity.magnitude;
		
		desiredVelocity.Normalize ();
		
		//If we are arriving at the last Path elemtn then we would slow down gradually
		if (bFinalPoint && dist < 10.0f) 
		{
			// Within 10 units of the final point, speed scales with distance. At 5 units it is
			// half of curSpeed.
			desiredVelocity *= (curSpeed * (dist/10.0f));
		}
		else
		{
			desiredVelocity *= curSpeed;
		}
		
		Vector3 steeringForce = desiredVelocity - velocity;
		// Dividing by mass closes only part of the gap per call. With mass 5, velocity moves a
		// fifth of the way toward the desired velocity.
		Vector3 acceleration = steeringForce / mass;
		
		return acceleration;
	}

	IEnumerator AITrainDelay()
	{
		yield return new WaitForSeconds(2.0f);

		TrainMove();
	}

	void TrainMove()
	{
		// curSpeed already includes deltaTime, so velocity is a per-frame step and is added to
		// position unscaled.
		curSpeed = speed * Time.deltaTime;
		
		targetPoint = path.GetPoint(curPathIndex);
		if (Vector3.Distance(transform.position, targetPoint) < path.Radius)
		{
			if(curPathIndex < (pathLength - 1))
				curPathIndex ++;
			else
			{
				// A non-looping train stops for good once the last waypoint is within Radius.
				if(isLooping) 
					curPathIndex = 0;
				else
					return;
			}
		}
		//If the GameObkect would stop when the last Path element is reached 
		if(curPathIndex >= pathLength)
		{
			return;
		}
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
}
