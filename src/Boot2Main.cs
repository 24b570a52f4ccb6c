using UnityEngine;

public class Boot2Main : MonoBehaviour {
	private float nextCounter;
	private bool isMoveScene = true;

	private void CloseScene(){
	}

	// Use this for initialization
	void Start () {
		// Short pause before the move to the boot scene.
		nextCounter = 0.3f;
	}

	// Update is called once per frame
	void Update () {
		// The flag makes the scene move fire once even though the counter keeps falling below
		// zero.
		if (nextCounter <= 0 && this.isMoveScene) {
			SceneConductor.MoveScene (SceneConductor.SCENE_NUMBER.BOOTSCENE);
			isMoveScene = false;
		}

		nextCounter -= Time.deltaTime;
	}

}
