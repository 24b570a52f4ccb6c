/*
 * Plays the enter sound, then opens the address stored in GameSetting.URL_PASS at the url enum's
 * index.
 */
using UnityEngine;

public class OpenURLButton : MonoBehaviour {

    public GameSetting.URL_TYPE url;

	// Use this for initialization
	void Start () {
	
	}
    public void OnClick()
    {
        SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
        Application.OpenURL(GameSetting.URL_PASS[(int)url]);
    }
}
