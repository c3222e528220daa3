/*
 * Moves a passenger onto the train at station 2. While the train is stopped there with doors open,
 * the passenger picks the nearest tagged object ahead and walks toward it. With no target, it
 * walks forward when a ray from Rayposition hits the train. Touching the train adds one to
 * Global.Passenger_Number_2 and deactivates the passenger.
 */
using UnityEngine;

public class CubeShootMissile : MonoBehaviour
{

	public string[] TargetTag;
	public float Speed = 80.0f;
	public float SpeedMax = 80.0f;
	public float SpeedMult = 1.0f;
	public float explosionRadius = 1.0f;
	public float explosionPower = 3.0f;
	public float AimDirection = 15.0f;
	public GameObject Rayposition;
	private GameObject target;
	private GameObject tmpTarget;
	private float Damping = 10000.0f;

	void Start()
	{

	}

	/// <summary>
	/// An object qualifies only when the dot product of the unit heading and forward is at least
	/// AimDirection, which is at most 1. tmpTarget keeps the nearest pick across tags and frames,
	/// and target is never reset to null here.
	/// </summary>
	void LookAtTarget()
	{
		for (int i = 0; i < TargetTag.Length; i++)
		{
			if (GameObject.FindGameObjectsWithTag(TargetTag[i]).Length > 0)
			{
				GameObject[] EnemyObject = GameObject.FindGameObjectsWithTag(TargetTag[i]);
				float minDistance = int.MaxValue;
				for (int j = 0; j < EnemyObject.Length; j++)
				{
					if (EnemyObject[j])
					{
						Vector3 heading = (EnemyObject[j].transform.position - transform.position).normalized;
						float dot = Vector3.Dot(heading, transform.forward);
						float CorrDistance = Vector3.Distance(EnemyObject[j].transform.position, transform.position);
						if (dot >= AimDirection)
						{
							if (minDistance > CorrDistance)
							{
								minDistance = CorrDistance;
								tmpTarget = EnemyObject[j];
							}
						}
					}
				}
				if (tmpTarget != null)
				{
					target = tmpTarget;
				}
			}
		}
	}

	void Update()
	{
		if (Global._state == Global.StationState.Reached && Global.door_state == true && Global.StationNumber == 2 && TrainEngine.gearLevel == 0f){
		LookAtTarget ();
		RaycastHit hit;
		if (target == null && Physics.Raycast(Rayposition.transform.position,Rayposition.transform.forward,out hit, 20f))
		{
			Debug.DrawRay(Rayposition.transform.position, Rayposition.transform.forward,Color.blue, 10f);
			if(hit.collider.gameObject.tag == "Train")
			{
				transform.Translate (Vector3.forward*Time.deltaTime*.1f);

				GetComponent<Animation>().CrossFade("Run");
				
			}
		}
		}

		// Once a target is set, the passenger keeps chasing it whatever the station state, facing
		// it fully through LookAt.
		if (target != null)
		{
			Quaternion LookAtRotation = Quaternion.LookRotation(target.transform.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, LookAtRotation, Time.deltaTime * Damping);
			transform.LookAt(target.transform);
			transform.Translate (Vector3.forward*Time.deltaTime*.1f);

			GetComponent<Animation>().CrossFade("Run");
		}
	}

	void OnCollisionEnter(Collision Col)
	{
		if (Col.gameObject.tag == "Train")
		{
			Global.Passenger_Number_2++;
			this.gameObject.SetActive(false);
		}
	}
}
