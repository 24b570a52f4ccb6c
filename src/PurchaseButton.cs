/*
 * Acts as the shop's no-ads button. It fills in the price, shrinks while pressed, and turns itself
 * into a sold-out mark once no-ads is owned. A click opens the purchase confirmation and passes
 * this button's payType to that dialog's PurchaseBuy.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseButton : MonoBehaviour {

    public GameObject closeTarget;
    public float scaling;
    private Vector3 defaultSize;
    public GameSetting.PAY_TYPE payType;
    public Sprite soldOutNoAds;

    void OnEnable()
    {
        // Saved each time the button is enabled, so press and exit always return to this scale.
        defaultSize = transform.localScale;

        bool noAdsFlag = false;
        // Needs an active object named PurchaseManager. That object writes the price into this
        // button's Text child.
        GameObject.Find("PurchaseManager").SendMessage("TextSetPriceNoAds", transform.FindChild("Text"));

        //広告フラグと判定して切り替え
        noAdsFlag = GlobalData.GetNoAds();
        //SOLDOUTに切り替える
        if(noAdsFlag)
        {
            transform.FindChild("OffMark").gameObject.SetActive(true);
            transform.FindChild("SoldOut").gameObject.SetActive(true);
            // Once no-ads is owned, only this component is removed, so the button no longer opens
            // the purchase dialog. The marks stay visible.
            Destroy(this);
        }
    }


    public void OnClick(){
        GameObject obj = DialogManager.OpenTemplateDialog(DialogManager.DIALOG_TYPE.PURCHASE_CONFIRM);
        // The confirmation dialog must have a BuyBtn child that carries PurchaseBuy.
        obj.transform.FindChild("BuyBtn").GetComponent<PurchaseBuy>().SetPayType(payType);

        Destroy(closeTarget);
        OnPointerExit();

        GlobalData.SoundPlay(GlobalData.BGM_TYPE.SE_ENTER);
    }

    public void OnPointerDown(){
        transform.localScale = defaultSize * scaling;
    }

    public void OnPointerExit(){
        transform.localScale = defaultSize;
    }
}
