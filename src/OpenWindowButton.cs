/*
 * Plays the configured sound, then opens the chosen template dialog. If the terms were already
 * confirmed and the terms dialog is requested, it goes straight to the ranking scene instead.
 */
using UnityEngine;

public class OpenWindowButton : MonoBehaviour {

    public DialogManager.DIALOG_TYPE dialogType;

    public GlobalData.BGM_TYPE pushSE;
	// Use this for initialization
	void Start () {
	
	}

    public void OnClick()
    {
        GlobalData.SoundPlay(pushSE);
        if (GlobalData.TermConfirmed && dialogType == DialogManager.DIALOG_TYPE.TERMDIALOG)
        {
            // Before loading, the activity indicator is stopped and the scene number is recorded.
            Handheld.StopActivityIndicator();
            GlobalData.SetNowSceneNumber(GlobalData.GD_SCENE_NUMBER.RANKINGSCENE);
            GlobalHelper.LoadScene(GlobalData.GD_SCENE_NUMBER.RANKINGSCENE);
        }
        else
        {
            DialogManager.OpenTemplateDialog(dialogType);
        }
    }
}
