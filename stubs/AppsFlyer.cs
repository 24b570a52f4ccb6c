// Stand-in for the AppsFlyer SDK (install attribution; a server is not rebuilt): the conversion
// data arrives on a later frame, sent by name to the object that asked for it.
// Setting: APPSFLYER_CONVERSION_DATA, the raw data (default: an organic install).
using System;
using UnityEngine;

public static class AppsFlyer
{
    public static void setIsDebug(bool debug) { }
    public static void init(string devKey) { }
    public static void setAppID(string appId) { }

    public static void loadConversionData(string callbackObject)
    {
        string data = Environment.GetEnvironmentVariable("APPSFLYER_CONVERSION_DATA");
        if (string.IsNullOrEmpty(data)) data = "{\"af_status\":\"Organic\",\"is_first_launch\":true}";
        Host.NextFrame(() =>
        {
            GameObject target = GameObject.Find(callbackObject);
            if (target != null) target.SendMessage("didReceiveConversionData", data);
        });
    }
}
