// Stand-in for the Everyplay SDK (gameplay recording on the device; a device is not rebuilt): it
// keeps the recording state and prints what a player would see.
// Setting: EVERYPLAY_UNSUPPORTED=1 makes recording unsupported on this device.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
    private static bool recording;
    private static bool hasRecording;
    private static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

    public static bool IsSupported() { return Environment.GetEnvironmentVariable("EVERYPLAY_UNSUPPORTED") != "1"; }
    public static void SetMaxRecordingMinutesLength(int minutes) { }
    public static bool IsRecording() { return recording; }
    public static bool IsPaused() { return false; }

    public static void StartRecording()
    {
        if (!IsSupported()) return;
        recording = true;
        metadata.Clear();
        Debug.Log("[everyplay] recording");
    }

    public static void StopRecording()
    {
        if (!recording) return;
        recording = false;
        hasRecording = true;
        Debug.Log("[everyplay] recording stopped");
    }

    public static void SetMetadata(string key, object value) { metadata[key] = value; }

    public static void PlayLastRecording()
    {
        if (!hasRecording) { Debug.Log("[everyplay] no recording to play"); return; }
        Debug.Log("[everyplay] playing the last recording " + string.Join(", ", metadata.Select(m => m.Key + "=" + m.Value)));
    }
}
