/*
 * Opens the share screen with the score and a share background, then hides the back and OK
 * buttons. A frame countdown in Update captures a screenshot and then brings the buttons back.
 * OnPushShare, inherited from the base class, shares a file with the same name.
 */
using UnityEngine;
using SocialConnector;

public class ShareScreenDialog : ShareScreenShot {

	private const int SCREEN_SHOT_SAVE = 3;

	public FontSprite imgScore;		//imageの文字テクスチャ

	public GameObject bg;

	private int screenShotCount;	//SSを摐るカウンター

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//最後の処理
		if(screenShotCount > 0){
			screenShotCount--;

			// Counting down from 3, the capture runs on the second frame after OpenSS. The buttons
			// return on the third, so they stay out of the image.
			if(screenShotCount == SCREEN_SHOT_SAVE - 2){	//SS摐る
				Application.CaptureScreenshot ("screenShot.png");
			}else if(screenShotCount == SCREEN_SHOT_SAVE - 3){
				this.transform.FindChild("BackBtn").gameObject.SetActive(true);
				this.transform.FindChild("OkBtn").gameObject.SetActive(true);

			}
		}

	}

	//スコア表示
	public void OpenSS(){
		//画像の文字セット
		int score = GlobalData.GetScore();
		imgScore.SetFontObject( score.ToString () );

		//表示
		this.gameObject.SetActive (true);

		bg.transform.GetComponent<BackGround> ().SetShareScreenShotBackground ();

		//SS摐る前に
		this.transform.FindChild("BackBtn").gameObject.SetActive(false);
		this.transform.FindChild("OkBtn").gameObject.SetActive(false);

		screenShotCount = SCREEN_SHOT_SAVE;
	}

	public void CloseSS(){
		SoundHelper.SoundPlay (SoundHelper.BGM_TYPE.SE_ENTER);
		this.gameObject.SetActive (false);
	}

}
