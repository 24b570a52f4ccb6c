/*
 * Wraps Chartboost interstitials over four locations checked in a fixed order: GameOver,
 * HomeScreen, GameScreen, Default. StartUpChartBoost requests a cache for each location lacking
 * one unless the no-ads flag is set, CheckInterstitialDidCache reports whether any is ready, and
 * ShowAdInterStitial shows the first ready one.
 */
using UnityEngine;
using ChartboostSDK;
using UnityEngine.SceneManagement;

public class UseCBManager : MonoBehaviour
{

	public static bool adRewardCompleteFlag;

    public static bool adShowRewardFlag;

	/// <summary>
	/// Starts true and is cleared by PurchaseManager.BuyNoAds before a purchase begins.
	/// </summary>
	public static bool adInterstitialFlag = true;
	

	public static void StartUpChartBoost()
	{
		if (GlobalData.GetNoAds()){
			Debug.Log ("GlobalData.GetNoAds(): " + GlobalData.GetNoAds());
			return;
		}

		if (!Chartboost.hasInterstitial (CBLocation.GameOver)) {
			Chartboost.cacheInterstitial (CBLocation.GameOver);
		}
        if (!Chartboost.hasInterstitial(CBLocation.HomeScreen))
        {
            Chartboost.cacheInterstitial(CBLocation.HomeScreen);
        }
        if (!Chartboost.hasInterstitial(CBLocation.GameScreen))
        {
            Chartboost.cacheInterstitial(CBLocation.GameScreen);
        }
        if (!Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }
    }

	public static bool CheckInterstitialDidCache (){
		if (Chartboost.hasInterstitial (CBLocation.GameOver)) {
			return true;
		}
		if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
		{
			return true;
		}
		if (Chartboost.hasInterstitial(CBLocation.GameScreen))
		{
			return true;
		}
		if (Chartboost.hasInterstitial(CBLocation.Default))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows at most one ad per call; false means none is cached, and MainBase then clears its lock
	/// and calls StartUpChartBoost.
	/// </summary>
	public static bool ShowAdInterStitial(){
		if (Chartboost.hasInterstitial (CBLocation.GameOver)) {
			Chartboost.showInterstitial (CBLocation.GameOver);
			return true;
		}
        if (Chartboost.hasInterstitial(CBLocation.HomeScreen))
        {
            Chartboost.showInterstitial(CBLocation.HomeScreen);
            return true;
        }
        if (Chartboost.hasInterstitial(CBLocation.GameScreen))
        {
            Chartboost.showInterstitial(CBLocation.GameScreen);
            return true;
        }
        if (Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.showInterstitial(CBLocation.Default);
            return true;
        }
        return false;
	}
}
