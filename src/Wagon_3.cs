/*
 * Moves a wagon along the waypoints of path and keeps it a fixed distance behind SelfFrontTrain.
 * Each frame, Update turns the speed slider, brake and crash flags into gearLevel, blended from
 * TrainEngine.gearLevel, and then into curSpeed. SafeDirection steers toward the current waypoint
 * using Steer and curSpeed. FixedUpdate corrects the gap to the front car every few seconds. Start
 * must run first, because it records the gap that later corrections restore.
 */
using UnityEngine;
using UnityEngine.UI;
public class  Wagon_3: MonoBehaviour
{
	public Path1 path;
	public Slider speedValue;
	public float gearLevel;
	public float speed = 20.0f;
	public float mass = 5.0f;
	public bool isLooping = true;
	public GameObject SelfFrontTrain;
	float curSpeed;
	public int curPathIndex;
	public int tempPathIndex2;
	public int tempPathIndex3;
	public int tempPathIndex4;
	int tempPathIndex;
	float pathLength;
	Vector3 targetPoint;
	Vector3 firstRotation;
	Vector3 velocity;
	float RealDistance;
	float TrainDistance;
	float lastSetTime;
	bool flag;

	void Start ()
	{
		firstRotation = transform.eulerAngles;
		pathLength = path.Length;
		curPathIndex = 0;
		tempPathIndex = 0;
		velocity = transform.forward;
		// The starting gap becomes the target spacing for DistanceCalculate.
		TrainDistance = Vector3.Distance (transform.position, SelfFrontTrain.transform.position);
		lastSetTime = 0f;
		speedValue.value = 0f;
		curSpeed = 0;
	}
		
	void Update ()
	{
		SafeDirection ();
		bool bBrakeState = Global.BrakeState;   		//让玩家点击暂停，速度变为0
		if (!bBrakeState) {  
			//火车正常速度
		if (speedValue.value == 1f) {
			// Each slider band has its own multiplier. For example, a value of 0.5 targets 1.0,
			// reached very slowly because the blend factor is tiny.
			gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 3.5f , Time.deltaTime * 0.009f );
		} else if (speedValue.value >= 0.6f && speedValue.value < 1f) {
			gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 2.5f , Time.deltaTime * 0.008f );
		}  else if (speedValue.value > 0.4f && speedValue.value < 0.6f) {
        	gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 2f , Time.deltaTime * 0.008f );
        } else if (speedValue.value > 0f && speedValue.value <= 0.4f) {
			gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 1.5f , Time.deltaTime * 0.008f );
		} else if (speedValue.value == 0 ) {
			// At zero the blend is much faster, and values below 0.01 snap to 0.
			gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value , Time.deltaTime * 0.3f);
			if(gearLevel <= 0.01f ){
			gearLevel = 0;	
			curSpeed = 0;
			}
		    }
		if (Global.Crashed) {
			gearLevel = 0.2f;
		} 
	}
	else if(bBrakeState == true){
			// Braking also resets the slider, so motion resumes from zero after release.
			speedValue.value = 0f;
			gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value , Time.deltaTime * 0.07f);
			if(gearLevel <= 0.01f ){
			gearLevel = 0;	
			curSpeed = 0;
			}
		if (Global.Crashed) {
			gearLevel = 0.2f;
		} 
	}
		// curSpeed is the desired velocity magnitude that Steer uses.
		curSpeed = gearLevel * Time.deltaTime;

	}

	void SafeDirection(){
		pathLength = path.Length;
		targetPoint = path.GetPoint (tempPathIndex);
		// Inside path.Radius, the wagon advances to the next waypoint. At the last waypoint it
		// wraps to 0 if looping, or otherwise stops steering.
		if (Vector3.Distance (transform.position, targetPoint) < path.Radius) {
				if (tempPathIndex < pathLength - 1) {
					tempPathIndex++;
				} else if (isLooping) {
					tempPathIndex = 0;
				}else {
					return;
				}
		}

		if (tempPathIndex >= pathLength)
		return;

		if (tempPathIndex >= pathLength - 1 && !isLooping)
		velocity += Steer(targetPoint,true);
		else
		velocity += Steer (targetPoint);
			
		// velocity is added to position directly as a per-frame displacement.
		if(velocity != Vector3.zero && curSpeed > 0){
	   transform.position += velocity ;
	   transform.rotation = Quaternion.Slerp (transform.rotation,
							Quaternion.LookRotation (velocity), Time.deltaTime * 5.5f);  
		}
	}
	void FixedUpdate(){
	if (!Global.Crashed) {
			DistanceCalculate ();
		} 
	}
	/// <summary>
	/// 距离校准计算， 用于矫正车厢距离
	/// </summary>
	void DistanceCalculate(){
		// With TrainDistance 8 and a measured distance of 10, the wagon moves 2 units along its
		// local z axis.
		if (Time.time - lastSetTime > 3.0f) {
			RealDistance = Vector3.Distance (transform.position, SelfFrontTrain.transform.position);
				if(RealDistance < TrainDistance){
					transform.Translate(0 , 0 , -(TrainDistance - RealDistance));
					}
				if(RealDistance > TrainDistance){
					transform.Translate(0 , 0 , RealDistance - TrainDistance);	
				}
			lastSetTime = Time.time;
			}
	}
	public Vector3 Steer(Vector3 target,bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = target - transform.position;
		float dist = desiredVelocity.magnitude;
		desiredVelocity.Normalize();
		// Near a non-looping end point, speed scales down. At distance 5, it drops to half of
		// curSpeed.
		if( bFinalPoint && dist < 10 )

		desiredVelocity *= ( curSpeed * (dist/10.0f) );
		else
		desiredVelocity *= curSpeed;

		Vector3 steeringForce = desiredVelocity - velocity;
		// With mass 5, each call closes a fifth of the velocity gap.
		Vector3 acceleration = steeringForce/mass;
		return acceleration;
   }
}
