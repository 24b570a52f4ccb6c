/*
 * Runs a name-entry panel, where a hint object shows each frame only while the input text is
 * empty. OK copies the text and, if it is non-empty, clears and hides the panel and opens a
 * confirmation. Confirming saves the name through GlobalData and hides the open button; cancelling
 * shows the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameInput : MonoBehaviour {

	public GameObject confirmObject;
	public GameObject tapHereObject;
	public GameObject nameOpenBtnObject;
	public GameObject fieldTextObject;
	
	public string registerName = string.Empty;	//登録する名前

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(fieldTextObject.GetComponent<Text>().text.Length > 0 ){
			tapHereObject.SetActive(false);
		}else{
			tapHereObject.SetActive(true);
		}
	}
	public void PushOk()
	{
		SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
		registerName = fieldTextObject.GetComponent<Text>().text;
		if( registerName.Length == 0 ){
			return;
		}
		// Close clears the input text, so the name must already be copied into registerName before
		// this call.
		Close();
		//確認画面を開く
		confirmObject.SetActive(true);
		confirmObject.transform.FindChild("Text").GetComponent<Text>().text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.NameRegistConfirm); 
	}

	public void ConfirmOk()
	{
		SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
		//保存
		GlobalData.SaveNiftyUserName(registerName);
		
		//ボタン非表示
		nameOpenBtnObject.SetActive(false);
		//確認画面を閉じる
		confirmObject.SetActive(false);
	}
	public void ConfirmCancel()
	{
		SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
		// The panel returns with an empty field, because Close cleared it when the confirmation
		// opened.
		this.gameObject.SetActive(true);
		confirmObject.SetActive(false);
	}

	public void Open()
	{
		SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
		this.gameObject.SetActive(true);
	}
	public void Close()
	{
		SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
		this.transform.FindChild("InputField").FindChild("Text").GetComponent<Text>().text = string.Empty;
		this.gameObject.SetActive(false);
	}
	
	public string GetRegisterName(){
		return registerName;
	}
}
