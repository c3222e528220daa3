/*
 * Moves an AI train along the waypoints of an AIPath using seek steering. Once, at start, it
 * records the gap to a leading train, and it nudges the train back toward that gap at most every
 * two seconds. Update calls TrainMove, which picks the current waypoint and advances or wraps the
 * index inside the path radius. TrainMove then adds Steer's acceleration to velocity, adds that
 * velocity straight onto the position as a per-frame step, and turns toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITrainSimulation : MonoBehaviour
{
	public AIPath path;
	public GameObject SelfFrontTrain;
	public float speed = 20f; //meters per sec
	public float mass = 5 ;
	public bool isLooping = true; 
	float curSpeed;
	int curPathIndex;
	float pathLength;
	Vector3 targetPoint;
	Vector3 velocity;

	float RealDistance;
	float TrainDistance;
	float lastSetTime;
	Vector3 steeringForce;

	void Start()
    {
		pathLength = path.Length;
		curPathIndex = 0;
		velocity = transform.forward;
		if (SelfFrontTrain != null) {
			TrainDistance = Vector3.Distance (transform.position, SelfFrontTrain.transform.position);
		}
		lastSetTime = 0f;
    }

    void Update()
    {
        TrainMove();
    }

	void FixedUpdate()
	{
		if (SelfFrontTrain != null) {
			// The gap is corrected along the train's local z axis by the difference: a stored gap
			// of 30 and a measured 28 gives a move of 2 units backward.
			if (Time.time - lastSetTime > 2f) {
				RealDistance = Vector3.Distance (transform.position, SelfFrontTrain.transform.position);
				if (RealDistance < TrainDistance) {
					transform.Translate (0f, 0f, -(TrainDistance - RealDistance));
				}
				if (RealDistance > TrainDistance) {
					transform.Translate (0, 0f, RealDistance - TrainDistance);
				}
				lastSetTime = Time.time;
			}
		}
	}

	/// <summary>
	/// Returns (desired − current velocity) / mass, where desired points at target with length
	/// curSpeed, so it relies on TrainMove having set curSpeed this frame. For a final point closer
	/// than 10, desired shrinks with distance: at 5 it is half of curSpeed.
	/// </summary>
	public Vector3 Steer(Vector3 target,bool bFinalPoint=false)
	{
		Vector3 desiredVelocity = target-transform.position;
		float dist = desiredVelocity.magnitude;

		desiredVelocity.Normalize();

		//if it's final position, Enforce braking 
		if(bFinalPoint==true&&dist < 10f)
			desiredVelocity*=(curSpeed*(dist/10f));
		else
			desiredVelocity *=curSpeed;

		Vector3 steeringForce = desiredVelocity - velocity;
		Vector3 acceleration = steeringForce / mass;

		return acceleration;

	}

	IEnumerator TrainDelay() {
		yield return new WaitForSeconds (2f);
		TrainMove ();
	}

	void TrainMove()
	{
		curSpeed = speed*Time.deltaTime;
		targetPoint = path.GetPoint(curPathIndex);

		if(Vector3.Distance(transform.position,targetPoint)<path.Radius)
		{
			//we arrive at the target point,set next point to global curPathIndex
			if(curPathIndex<pathLength-1)
				curPathIndex++;
			else
			{	
				// When the last point is reached without looping, the early return skips steering
				// and movement, so the train stays where it is.
				if(isLooping)
					curPathIndex=0;
				else
					return;
			}
		}

		//reached at the end
		if(curPathIndex>=pathLength ) 
			return;

		if(curPathIndex>=pathLength-1 && isLooping==false)	
			velocity+=Steer(targetPoint,true);
		else
			velocity+=Steer(targetPoint);

		if(velocity!=Vector3.zero&&curSpeed>0)
		{
			transform.position+=velocity;

			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 7f);

		}
	
		
	}

}
