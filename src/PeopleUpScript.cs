/*
 * Makes a waiting passenger run toward the stopped train at station 2, then hides the passenger on
 * contact with it.
 */
using UnityEngine;

public class PeopleUpScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		// The ray reaches 20 units along the object's forward axis, so the passenger only moves
		// when facing the train.
		if(Global._state == Global.StationState.Reached && Global.StationNumber == 2 && TrainEngine.gearLevel == 0.0f && Physics.Raycast(transform.position, transform.forward, out hit, 20f))
		{		
			if(hit.collider.gameObject.tag == "Train")
			{
				transform.Translate(Vector3.forward * Time.deltaTime * 0.1f);
				GetComponent<Animation>().CrossFade("Run");
			}		
		}
	}

	void OnCollisionEnter(Collision Col)
	{
		if(Col.gameObject.tag == "Train")
		{
			gameObject.SetActive(false);
		}
	}
}
