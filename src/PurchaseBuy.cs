/*
 * Confirms the no-ads purchase. It labels the dialog with the localized message and the price,
 * sends BuyNoAds to PurchaseManager on click, and closes closeTarget.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseBuy : MonoBehaviour {

    public GameObject closeTarget;
    public float scaling;
    private Vector2 defaultSize;

    private GameSetting.PAY_TYPE payType;

    void OnEnable(){
        defaultSize = transform.localScale;
    }

    GameObject GetPurchaseManager(){
        return GameObject.Find("PurchaseManager");
    }

    void Start()
    {
        transform.parent.FindChild("Text").GetComponent<Text>().text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.RemoveADS);
    // The price goes into BuyBtn/Text, a sibling of this object, found through the parent.
    GetPurchaseManager().SendMessage("TextSetPriceNoAds", transform.parent.FindChild("BuyBtn").FindChild("Text"));
    }

    public void OnClick(){
        GetPurchaseManager().SendMessage("BuyNoAds");
        Destroy(closeTarget);
        OnPointerExit();
    }

    public void OnPointerDown(){
        transform.localScale = defaultSize * scaling;
    }

    public void OnPointerExit(){
        transform.localScale = defaultSize;
    }


    //支払いタイプをセットする
    public void SetPayType(GameSetting.PAY_TYPE set)
    {
        // Stores the type passed in by PurchaseButton.OnClick.
        payType = set;
    }
}
