/*
 * Locks the next interstitial, then builds a share message from the current and high scores. It
 * passes that message, the review URL and the screenshot path under persistentDataPath to
 * SocialConnector.Share. The coroutine does all of this before its only yield.
 */
using UnityEngine;
using System.Collections;


namespace SocialConnector
{
    public class ShareScreenShot : MonoBehaviour
    {

        protected string shareText = string.Empty;

        public void OnPushShare()
        {
            StartCoroutine(Share());
        }

        private IEnumerator Share()
        {
            GlobalData.SendLockNextInterstitial();
            string screen_shot_file_name = "/screenShot.png";
            string texture_url = Application.persistentDataPath + screen_shot_file_name;

            string url = GlobalData.GetReviewUrl();
            shareText = string.Format(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.SNSShare), GlobalData.GetCurrentScore(), GlobalData.GetHightScore());
            SocialConnector.Share(shareText, url, texture_url);

            yield return new WaitForSeconds(0.0f);
        }
    }
}
