using UnityEngine;

public class Boot2Main : MonoBehaviour {
	private float nextCounter;
	private bool isMoveSceen = true;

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
		if (nextCounter <= 0 && this.isMoveSceen) {
			SceneConductor.MoveScene (SceneConductor.SCENE_NUMBER.BOOTSCENE);
			isMoveSceen = false;
		}

		nextCounter -= Time.deltaTime;
	}

}
