/*
 * Sets up the terms dialog. On Start it sizes the black border from the screen size, centres
 * itself on screen and fills its four texts from LanguageManager. Accepting sets
 * GlobalData.TermConfirmed, which OpenWindowButton checks before reopening this dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class TermDialog : MonoBehaviour {

    public Image blackBorder;
    public Text txtContent;
    public Text txtBtnPolicy;
    public Text txtBtnAccept;
    public Text txtBtnDecline;

    // Use this for initialization
    void Start(){
        blackBorder.rectTransform.localScale = new Vector2(Screen.width, Screen.height);

        RectTransform ownRect = this.gameObject.transform.GetComponent<RectTransform>();
        ownRect.position = new Vector2(Screen.width / 2, Screen.height / 2);

        txtContent.text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.TermNotice);
        txtBtnPolicy.text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Policy);
        txtBtnAccept.text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Accept);
        txtBtnDecline.text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Decline);
	}

    public void OnBtnDeclineClicked(){
        // Declining only closes the dialog; TermConfirmed is left unchanged.
        Destroy(this.gameObject);
    }
    /// <summary>
    /// Only the flag is set here; the dialog object is not destroyed by this method.
    /// </summary>
    public void OnBtnAcceptClicked() {
        GlobalData.TermConfirmed = true;
    }
}
