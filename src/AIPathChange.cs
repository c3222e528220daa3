using UnityEngine;

public class AIPathChange : MonoBehaviour {

	//路徑存放區
	public Transform[] pointA;
	public bool isDebug = true;
	
	public float Radius = 2f;//半徑 用來判斷 Agent 和 路徑點的距離
	
	private void Awake(){
		GetPathFunction(); //自動偵測 路徑點的總數
	}
	
	//計算路徑點的總數
	public float Length{
		get{
			return pointA.Length;  //路徑有幾個點
		}
	}
	
	//自動獲取路徑點
	void GetPathFunction(){
		int count = transform.childCount;
		pointA = new Transform[count];
		// Keeps the Hierarchy order: child 0 becomes the first waypoint.
		for (int j = 0; j < count; j++) {
			pointA[j] = transform.GetChild(j) ;  //會自動由 Hierachy 的 0開始
		}
	}
	
	//獲取路徑點
	public Vector3 GetPoint(int index){
		// Index must be from 0 to Length - 1.
		return pointA [index].transform.position;
	}
	
	//畫線函式
	void OnDrawGizmos(){
		if (!isDebug) {return;} //已指定是否 debug
		//畫出 AI 的路徑線
		for (int i = 0; i < pointA.Length; i++) {
			// A path with fewer than two points draws no lines.
			if(i+1 <pointA.Length){
				Debug.DrawLine(pointA[i].transform.position,pointA[i+1].transform.position,Color.red);
			}
		}
	}
}
