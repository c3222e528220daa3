// Stand-in for the label widget of the NGUI asset: a component holding its text.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}
