using UnityEngine;

public class RecordInvisible : MonoBehaviour {
	private Vector2 outsideFrame = new Vector2(-10000,0);
	private bool outside;
	private int viewWaitCount;

	void Start () {
		outside = false;
	}
	
	// Update is called once per frame
	void Update () {
		if ( outside ){
		}
	}
}
