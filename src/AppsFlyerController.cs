/*
 * Starts AppsFlyer tracking when this persistent singleton starts. The SDK's attribution results
 * come back through the public string callbacks below, which only log them.
 */
using UnityEngine;

/// <summary>
/// Apps flyer controller.
/// </summary>
public class AppsFlyerController : SingletonMonoAwake<AppsFlyerController> {

	bool tokenSent;

	// Use this for initialization
	void Start () {
		// Keeps the app running while it is unfocused.
		Application.runInBackground = true;
		AppsFlyer.setIsDebug (true);

		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");

		AppsFlyer.setAppID ("YOUR_APP_ID");

		AppsFlyer.loadConversionData ("AppsFlyerController");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void didReceiveConversionData(string conversionData) {
		print ("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
		// The classification rests only on whether the conversion text contains "Non"; any other
		// text is logged as organic.
		if (conversionData.Contains ("Non")) {
			print ("Non-Organic Install");
		} else {
			print ("Organic Install");

		}

	}

	public void didReceiveConversionDataWithError(string error) {
		print ("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);

	}

	public void onAppOpenAttribution(string validateResult) {
		print ("AppsFlyerTrackerCallbacks:: got onAppOpenAttribution  = " + validateResult);

	}

	public void onAppOpenAttributionFailure(string error) {
		print ("AppsFlyerTrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);

	}

}
