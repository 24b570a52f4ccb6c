/*
 * Base for scene controllers: subclasses put per-frame work in UpdateAction and pause or resume
 * work in the two Action hooks, while the base queues an interstitial ad for the frame after a
 * resume and reactivates the Facebook SDK.
 */
using UnityEngine;

using Facebook.Unity;

public class MainBase : MonoBehaviour
{
	protected bool nextFrameAdReward = false;
	protected bool nextFrameAdInterStitial = false;

	private bool lockNextInterStitial;

	private void Update() {
		UpdateAction();

		if (this.nextFrameAdInterStitial)
		{
			this.nextFrameAdInterStitial = false;
			if (!GlobalData.GetNoAds()){
				// Locked before showing, so a pause and resume while the ad is up only clears the
				// lock instead of queueing another ad.
				LockNextInterstitial();
				if (UseCBManager.ShowAdInterStitial ()){
					Debug.Log ("ShowAdInterStitial Successfully!");
				}else{
					Debug.Log ("Can't found AdInterStitial - Caching");
					this.lockNextInterStitial = false;
					UseCBManager.StartUpChartBoost();
				}
			}
		}
	}

	protected virtual void UpdateAction(){}

	private void CloseScene(){
	}

	protected virtual void ActionApplicationPause()
	{
	}

	protected virtual void ActionApplicationResume()
	{

	}

	public void LockNextInterstitial() {
		this.lockNextInterStitial = true;
	}

	void OnApplicationPause(bool pauseStatus) 
	{
		if(pauseStatus == true)
		{
			ActionApplicationPause();
		}
		else
		{
			// A resume while locked is consumed: the hook is skipped and no ad is queued.
			if (this.lockNextInterStitial) {
				this.lockNextInterStitial = false;
			} else {
				ActionApplicationResume();
				this.nextFrameAdInterStitial = true;
			}
		}
		GlobalData.SetScreenOperation();
		if (!pauseStatus) {
			if (!FB.IsInitialized) {
				FB.Init (() => {FB.ActivateApp ();}, null, null);

			} else {
				FB.ActivateApp ();
			}

		}


	}
	
	void OnApplicationFocus(bool focusStatus) 
	{
		if (focusStatus == true)
		{
			ActionApplicationResume ();
		}
		else
		{
			ActionApplicationPause ();
		}
		GlobalData.SetScreenOperation();
	}

	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}

	public virtual void ActionDidCloseRewardedVideo(bool result){
	}

	public virtual void ActionRewardFailedOkButton(){
	}
}
