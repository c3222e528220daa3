// Stand-in for the waypoint-mover asset: the "StartMove" message sets it moving forward along its
// transform at its speed.
using UnityEngine;

public class hoMove : MonoBehaviour {
	public float speed = 5f;
	bool moving;

	void StartMove () {
		moving = true;
	}

	void Update () {
		if (moving) transform.Translate (Vector3.forward * speed * Time.deltaTime);
	}
}
