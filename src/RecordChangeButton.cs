/*
 * Toggles the recording setting, showing on/off sprites and pressed variants. When Everyplay is
 * unsupported, the button turns gray and recording is forced off. After that the sprite stays
 * frozen, and clicks only show a not-supported message.
 */
using UnityEngine;
using UnityEngine.UI;


public class RecordChangeButton : MonoBehaviour {

    public Image image;

    public Sprite onBtnSprite;       //オン
    public Sprite onPushBtnSprite;   //オンプッシュ
    public Sprite offBtnSprite;      //オフ
    public Sprite offPushBtnSprite;  //オフプッシュ

    public GlobalData.BGM_TYPE pushSE;

    /// <summary>
    /// Set true in Awake and false in Start when Everyplay is unsupported. While false, ChangeState
    /// and ChangePushState leave the sprite alone.
    /// </summary>
    public bool supported;

    // Use this for initialization
    void Awake()
    {
        // Must be true before ChangeState, or the first sprite would never be set.
        supported = true;
        ChangeState();
    }

    void Start()
    {
        if (!Everyplay.IsSupported())
        {
            if (image != null)
            {
                // Gray tint marks the button as unavailable. The tint goes on the assigned image,
                // or on this object's own Image when none is set.
                image.color = new Color(0.5f, 0.5f, 0.5f);
            }
            else
            {
                gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(0.5f, 0.5f, 0.5f);
            }
            GlobalData.SetRecordFlag(false);
            // Runs before supported is cleared, so the sprite can still switch to off. From then
            // on it stays fixed.
            ChangeState();
            supported = false;
        }
    }

    public void OnClick()
    {
        if (!supported)
        {
            DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.NotSupportEveryplay));
            return;
        }
        GlobalData.SoundPlay(pushSE);
        // Flips the stored flag, then redraws from it.
        GlobalData.SetRecordFlag(!GlobalData.GetRecordFlag());
        ChangeState();

    }

    //基本状態
    public void OnMouseDown()
    {
        // Shows the pressed variant of the current state. Exit restores the plain sprite.
        ChangePushState();
    }

    public void OnMouseExit()
    {
        ChangeState();
    }

    //最初のチェンジ
    private void ChangeState()
    {
        // Sprite comes from the current record flag. If image is not assigned, this object's own
        // Image is used.
        if (!supported)
        {
            return;
        }

        if (image != null)
        {
            if (GlobalData.GetRecordFlag())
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
            if (GlobalData.GetRecordFlag())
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
        if (!supported)
        {
            return;
        }
        if (image != null)
        {
            if (GlobalData.GetRecordFlag())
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
            if (GlobalData.GetRecordFlag())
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
