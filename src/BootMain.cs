using UnityEngine;
using ChartboostSDK;

public class BootMain : MonoBehaviour {
	public GameObject loading;
	private float nextCounter; // Jump to next view
	private bool initFlag;
	private float TIMEOUT_TIMER = 20f; // TimeOut Timer Time Setting
	private const int CACHECOUNT = 2;

	private const float INIT_WAIT_TIMER = 1.5f; // After init count calc
	private const float CACHE_WAIT_TIMER = 0.2f; // After init count calc
	private const float ERROR_TIMER = 1.5f; // Error Message Delay Time
	private const float NOADS_TIMER = 1.5f; // Have NoAdsOption skip Chartboost init 

	private bool timeOutError;
	private bool errorView;

	// Use this for initialization
	void Start () {
		// 念のため
		Input.multiTouchEnabled = false;
			
		initFlag = false;
		// Stays true until the init callback fires, so a dialog shown without any callback reads
		// as a timeout rather than a connect error.
		timeOutError = true;
		errorView = false;

		// With no ads the boot only waits briefly and then goes to the game from the timeout
		// branch without showing a dialog.
		if (GlobalData.GetNoAds () == true) {
			nextCounter = NOADS_TIMER;
		} else {
			// Chartboost Show Banner Ads
			GlobalData.RequestBanner ();
			nextCounter = TIMEOUT_TIMER; // Set TimeOut Wait
		}
	}

	void Update () {
		if (initFlag == true) {
			// Move to next scene (MainScene)
			if (nextCounter <= 0) {
				Debug.Log ("BootScene   SuccessCount");
				SceneConductor.MoveScene (SceneConductor.SCENE_NUMBER.GAMESCENE);
			}
		} else if (UseCBManager.CheckInterstitialDidCache()) {
			initFlag = true;
			nextCounter = CACHE_WAIT_TIMER;

			Debug.Log("Did cached Interstitial - Jump to game");
		} else if (nextCounter <= 0 && errorView == false) {
			Debug.Log ("BootScene   TimeOut =========");
			errorView = true;

			if (GlobalData.GetNoAds () == true) {
				// NoAds use check Advertisement
				SceneConductor.MoveScene (SceneConductor.SCENE_NUMBER.GAMESCENE);
			} else {
				Debug.Log ("BootScene   TimeOut ====SHOW DIALOG=====");

				// Show Error Dialog 
				if (timeOutError) {
					DialogManager.OpenDialog (LanguageManager.GetMessage (LanguageManager.MESSAGE_ID.TimeOutError), false, "ActionConnectionError");
				} else {
					DialogManager.OpenDialog (LanguageManager.GetMessage (LanguageManager.MESSAGE_ID.ConnectError), false, "ActionConnectionError");
				}
			}
		}
		// The counter runs down every frame in every state, so each branch that sets it starts a
		// new wait.
		nextCounter -= Time.deltaTime;
	}

	private void CloseScene(){
		GlobalData.SetNowSceneMode (GlobalData.GD_SCENE_NUMBER.BOOTSCENE);
	}

	private void MoveScene(GlobalData.GD_SCENE_NUMBER num){
		CloseScene ();
		GlobalData.SetNowSceneNumber (num);
		GlobalHelper.LoadScene (num);
	}


	/// <summary>
	/// The dialog's OK button calls this by name through SendMessage. Reloading the boot scene
	/// restarts the whole wait.
	/// </summary>
	public void ActionConnectionError(){
		// Retry Connect Chartboost
		UseCBManager.StartUpChartBoost();
		SceneConductor.MoveScene (SceneConductor.SCENE_NUMBER.BOOTSCENE);
	}

	/// <summary>
	/// Subscribe and unsubscribe are paired so a reloaded scene does not leave an old handler on
	/// the static event.
	/// </summary>
	private void OnEnable() {
		// Listen to the didInitialize event
		Chartboost.didInitialize += didInitialize;
	}

	private void OnDisable() {
		// Remove event handlers
		Chartboost.didInitialize -= didInitialize;
	}
		
	void didInitialize(bool status) {
		if (status == true) {
			UseCBManager.StartUpChartBoost();

			nextCounter = INIT_WAIT_TIMER;
			initFlag = true;
		} else {
			// A failed init skips the cache path, so after this short wait the timeout branch
			// shows the connect error.
			nextCounter = INIT_WAIT_TIMER;
		}
		timeOutError = false;
	}
}
