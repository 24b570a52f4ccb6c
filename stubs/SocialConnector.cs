// Stand-in for the SocialConnector plug-in (the OS share sheet; a device is not rebuilt): it prints
// what would be shared.
using System.IO;
using UnityEngine;

namespace SocialConnector
{
    public class SocialConnector
    {
        public static void Share(string text, string url = null, string textureUrl = null)
        {
            bool image = !string.IsNullOrEmpty(textureUrl) && File.Exists(textureUrl);
            Debug.Log("[share] " + text + " | " + url + " | image " + (image ? textureUrl : "missing"));
        }
    }
}
