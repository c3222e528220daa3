using UnityEngine;

public class AITrainWhistle : MonoBehaviour {

	public AudioClip AIHorn;
	public AudioSource AIHornsource;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Plays the horn once each time an object tagged "Player" enters this trigger.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
		if (col.gameObject.tag == "Player") {
			AIHornsource.PlayOneShot (AIHorn);
		}
	}
}
