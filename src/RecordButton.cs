/*
 * Locks the next interstitial and plays the sound. It then tags the last Everyplay recording with
 * the current score and replays it.
 */
using UnityEngine;

public class RecordButton : MonoBehaviour {

    public GlobalData.BGM_TYPE pushSE;
    // Use this for initialization

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnClick()
    {
        GlobalData.SendLockNextInterstitial();
        //まずはインタースティシャルの監視を停止して
        GlobalData.SoundPlay(pushSE);
        Everyplay.SetMetadata("score", GlobalData.GetCurrentScore());
        Everyplay.PlayLastRecording();
    }
}
