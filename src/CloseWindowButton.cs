/*
 * Button handler that plays the chosen sound, then destroys the assigned window object.
 */
using UnityEngine;

public class CloseWindowButton : MonoBehaviour {
	public GameObject closeTarget;

	public GlobalData.BGM_TYPE pushSE;

	// Use this for initialization
	void Start () {
	}
	
	public void OnClick(){
		GlobalData.SoundPlay(pushSE);
		Destroy(closeTarget);
	}
}
