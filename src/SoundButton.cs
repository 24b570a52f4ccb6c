/*
 * Toggles the global sound setting and shows on/off sprites, with pressed variants while held.
 * Awake draws the current state. A click flips the flag, plays the sound and redraws. Mouse down
 * shows the pressed sprite for the current state, and exit restores the plain one.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

    public Image image;

    public Sprite onBtnSprite;       //オン
    public Sprite onPushBtnSprite;   //オンプッシュ
    public Sprite offBtnSprite;      //オフ
    public Sprite offPushBtnSprite;  //オフプッシュ

    public GlobalData.BGM_TYPE pushSE;

    // Use this for initialization
    void Awake()
    {
        ChangeState();
    }

    public void OnClick()
    {
        // The flag is flipped before the sound plays and before the sprite is redrawn from it.
        GlobalData.ChangeStateSound();
        GlobalData.SoundPlay(pushSE);
        ChangeState();
    }

    //基本状態
    public void OnMouseDown()
    {
        ChangePushState();
    }

    public void OnMouseExit()
    {
        ChangeState();
    }

    //最初のチェンジ
    private void ChangeState()
    {
        // Uses the assigned image if there is one, otherwise the Image on this object. The sprite
        // always reflects the flag read at this moment.
        if (image != null)
        {
            if (GlobalData.GetSoundFlag())
            {
                image.sprite = onBtnSprite;
            }
            else
            {
                image.sprite = offBtnSprite;
            }
        }
        else
        {
            if (GlobalData.GetSoundFlag())
            {
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = onBtnSprite;
            }
            else
            {
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = offBtnSprite;
            }
        }
    }

    //プッシュ用
    private void ChangePushState()
    {
        // Same source choice as ChangeState, but with the pressed sprites.
        if (image != null)
        {
            if (GlobalData.GetSoundFlag())
            {
                image.sprite = onPushBtnSprite;
            }
            else
            {
                image.sprite = offPushBtnSprite;
            }
        }
        else
        {
            if (GlobalData.GetSoundFlag())
            {
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = onPushBtnSprite;
            }
            else
            {
                gameObject.GetComponent<UnityEngine.UI.Image>().sprite = offPushBtnSprite;
            }
        }
    }
}
