using UnityEngine;

public class DeadTime : MonoBehaviour
{
	public float LifeTime = 3f;

    // Use this for initialization
    void Start ()
	{
        // Removes the object LifeTime seconds after it spawns (3 by default).
        Destroy(gameObject, LifeTime);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

}
