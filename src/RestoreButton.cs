/*
 * Plays the configured sound, then sends RestorePurchases to the object named PurchaseManager.
 */
using UnityEngine;

public class RestoreButton : MonoBehaviour {

    public GlobalData.BGM_TYPE pushSE;

    // Use this for initialization
    void Start()
    {

    }

    public void OnClick()
    {
        GlobalData.SoundPlay(pushSE);
        GameObject.Find("PurchaseManager").SendMessage("RestorePurchases");
    }
}
