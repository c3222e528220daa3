using UnityEngine;

public class OpenPlay : MonoBehaviour {
	Animation animation;
	// Use this for initialization
	void Start () {
		animation = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void Open_Func(bool flag){
		if(flag){
			// A false flag does nothing; "open" must be a clip on this object's Animation.
			animation.CrossFade("open");
		
		}
	}
	
	public void Close_Func(bool flag){
		if(flag){
			// A false flag does nothing; "close" must be a clip on this object's Animation.
			animation.CrossFade("close");
			
		}
	}
}
