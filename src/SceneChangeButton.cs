/*
 * Plays the sound and stops the activity indicator. Then it records the next scene number and
 * loads that scene.
 */
using UnityEngine;

public class SceneChangeButton : MonoBehaviour {

	public GlobalData.GD_SCENE_NUMBER nextScene;
    public GlobalData.BGM_TYPE pushSE;

    public void OnClick() {
        GlobalData.SoundPlay(pushSE);
        Handheld.StopActivityIndicator();
		GlobalData.SetNowSceneNumber(nextScene);
		GlobalHelper.LoadScene(nextScene);
	}
}
