// Stand-in for the SmoothFollow camera script of Unity's standard assets; no camera is drawn here.
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
}
