/*
 * When the train stands at station 1 with open doors and zero gear, a passenger whose forward ray
 * hits the train within 20 units runs toward it; touching the train deactivates it.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	RaycastHit hit;
	if (Global._state == Global.StationState.Reached && Global.door_state == true && Global.StationNumber == 1 && TrainEngine.gearLevel == 0f)
	{

		if(Physics.Raycast(transform.position,transform.forward,out hit, 20f))
		{
			
			if(hit.collider.gameObject.tag == "Train")
			{
				transform.Translate (Vector3.forward*Time.deltaTime*.1f);

				GetComponent<Animation>().CrossFade("Run");
				
			}
		}
	}
	}
	void OnCollisionEnter(Collision Col){
		if(Col.gameObject.tag == "Train"){
			this.gameObject.SetActive(false);
		}
	}
}
