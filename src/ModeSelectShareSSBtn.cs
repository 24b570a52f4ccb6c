/*
 * On click, saves a screenshot to file, waits one second, then calls the inherited share action.
 */
using UnityEngine;
using System.Collections;
using SocialConnector;

public class ModeSelectShareSSBtn : ShareScreenShot
{
	public void OnClick()
	{
		StartCoroutine(ShareAction());
	}
	
	private IEnumerator ShareAction()
	{
		Application.CaptureScreenshot("screenShot.png");
		
		yield return new WaitForSeconds(1);
		
		OnPushShare();
		yield return new WaitForSeconds(0);
	}
}
