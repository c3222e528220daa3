/*
 * A script component holding only one AudioSource field, with no behaviour.
 */
using UnityEngine;

public class VehicleFollowing : MonoBehaviour {
	public AudioSource TrainCrashSound;
}
