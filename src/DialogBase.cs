/*
 * Backs a dialog prefab. Its setters fill the text and toggle the buttons, and SetText grows the
 * Text and Frame rects by the change in newline count and lowers OkBtn. OK sends the stored
 * message name to the current scene object, then the dialog destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogBase : MonoBehaviour {

	public Vector2 InButtonSpace;

	//テキストの改行数
	private int nowLineCount;
	//OKボタンが押されたときに飛ばすメッセージ
	private string okSendMessage;

	// Use this for initialization
	void Start () {
		this.nowLineCount = 1;
	}

	//OKボタンが選択されたときに呼ばれる
	public void OnClickOK(){
		// An empty message makes OK only close the dialog. A null one throws, so SetSendMessage
		// must run first.
		if (this.okSendMessage.Length > 0) {
			// Unity's SendMessage calls the method of this name on the scene object's components.
			GlobalData.GetScene().SendMessage(this.okSendMessage);
		}
		Destroy (this.gameObject);
	}
	//NOボタンが選択されたときに呼ばれる
	public void OnClickClose(){
		Destroy (this.gameObject);
	}

	// Update is called once per frame
	void Update () {
	
	}
		
	//======================================================
	//                      set method
	//======================================================

	private void SetActive(bool set){
		if (set) {
			this.transform.FindChild ("WindowBack").gameObject.SetActive (true);
			this.transform.gameObject.SetActive (true);
		} else {
			this.transform.FindChild ("WindowBack").gameObject.SetActive (false);
			this.transform.gameObject.SetActive (false);
		}
	}
		
	//NOボタン表示
	public void SetCloseButton(bool enable){
		this.transform.FindChild ("Frame/CloseBtn").gameObject.SetActive (enable);
	}

	public void SetOkButton(bool enable){
		this.transform.FindChild ("OkBtn").gameObject.SetActive (enable);
	}

	//テキストセット
	public void SetText(string set){

		this.transform.FindChild ("Text").GetComponent<Text> ().text = set;

		int count = 0;
		for (int i = 0; i < set.Length; i++) {
			if (set [i] == '\n') {
				count++;
			}
		}
		// The height of one line: font size times line spacing.
		float height = this.transform.FindChild ("Text").GetComponent<Text> ().fontSize * this.transform.FindChild ("Text").GetComponent<Text> ().lineSpacing;
		// The height changes by the lines added since the last call. For example, fontSize 30,
		// spacing 1, nowLineCount 1 and text with three newlines give 60.
		float addHeight = height * (count - this.nowLineCount);
		this.nowLineCount = count;

		Vector2 size = this.transform.FindChild ("Text").GetComponent<RectTransform> ().sizeDelta;
		size.y += addHeight;
		this.transform.FindChild ("Text").GetComponent<RectTransform> ().sizeDelta = size;

		size = this.transform.FindChild ("Frame").GetComponent<RectTransform> ().sizeDelta;
		size.y += addHeight;
		this.transform.FindChild ("Frame").GetComponent<RectTransform> ().sizeDelta = size;


		Vector2 pos = this.transform.FindChild ("OkBtn").GetComponent<RectTransform> ().localPosition;
		// OkBtn moves down by half the growth, which is 30 in that example.
		pos.y -= (addHeight / 2f);
		this.transform.FindChild ("OkBtn").GetComponent<RectTransform> ().localPosition = pos;

	}

	//OKボタンが押されたときに飛ばすメッセージをセットする
	public void SetSendMessage(string set){
		this.okSendMessage = set;
	}
}
