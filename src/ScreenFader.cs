/*
 * Persistent singleton that covers the screen with an image and animates its alpha: FadeInScene
 * raises it from 0 to opaque, and FadeOutScene lowers it from 1 to clear and then hides the image,
 * each calling its callback when done. Each step is a coroutine that waits, changes alpha by 0.05
 * and starts the next step, so a fade takes about 20 steps. Running both at once makes them fight
 * over the same color.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScreenFader : SingletonMono<ScreenFader>
{
	//フェード用の画像
    public Image FadeImg;

	void Awake()
	{
		// Survives scene loads, so a fade begun in one scene can finish in the next.
		DontDestroyOnLoad (this.gameObject);
		//フェード用のイメージ設定
		if(FadeImg != null)
		{
			// Scaled by the screen's pixel size and hidden until a fade starts; an image found on
			// a child instead is left as it is.
			FadeImg.rectTransform.localScale = new Vector2( Screen.width,Screen.height);
			FadeImg.gameObject.SetActive(false);
		}
		else
		{
			FadeImg = transform.GetComponentInChildren<Image>();
		}
	}

    /// <summary>
    /// フェードインをさせる(明るくから暗くしていく)
    /// </summary>
    public void FadeInScene(System.Action<bool> complete = null)
    {
        // Without an image the callback gets false at once and nothing animates.
        if (this.FadeImg == null)
        {
            if (complete != null)
                complete(false);
            return;
        }

		//フェード用のイメージをアクティブにする
		FadeImg.gameObject.SetActive(true);

		//初期はアルファを0にしておく
		Color color = FadeImg.color;
		FadeImg.color = new Color(color.r,color.g,color.b,0);

		StartCoroutine(ScreenFadeIn((bool com) =>
		{
			if (complete != null)
				complete(com);
		}));
    }

    /// <summary>
    /// フェードアウトをさせる(暗くしてから明るくしていく)
    /// </summary>

    public void FadeOutScene(System.Action<bool> complete = null)
    {

        if (FadeImg == null)
        {
            if (complete != null)
                complete(false);
            return;
        }
		
		Color color = FadeImg.color;
		FadeImg.color = new Color(color.r,color.g,color.b,1);
		StartCoroutine(ScreenFadeOut((bool com) => {

			// Only the fade-out hides the image; after a fade-in it stays active and opaque.
			FadeImg.gameObject.SetActive(false);
			if (complete != null)
				complete(com);
		}));

    }

//########################################################################################################
//フェードイン、フェードアウトのコルーチン
//########################################################################################################
	
	//フェードイン
	IEnumerator ScreenFadeIn(System.Action<bool> callback = null)
	{
		yield return new WaitForSeconds(.01f);

        //イメージの色を取得して、加算減算
        Color mcolor     = FadeImg.color;
		float alpha      = mcolor.a;

		alpha += 0.05f;

		FadeImg.color = new Color(mcolor.r,mcolor.g,mcolor.b,alpha);
		
		//もしまだ見えてなかったら、もう一回ループする(コルーチン)
		if(alpha < 1)
		{
			StartCoroutine(ScreenFadeIn(callback));
		}
		else
		{
			Debug.Log("zo");
			if (callback != null)
			{
				Debug.Log("zo lun");
				callback(true);
			}
		}
	}

	
	//画像フェードアウト
	IEnumerator ScreenFadeOut(System.Action<bool> callback = null)
	{
		yield return new WaitForSeconds(.01f);
		
		//イメージの色を取得して、加算減算
        Color mcolor = FadeImg.color;

		float alpha      = mcolor.a;

		alpha -= .05f;

        FadeImg.color = new Color(mcolor.r,mcolor.g,mcolor.b,alpha);
		
		//もしまだ見えてたら、もう一回ループする(コルーチン)
		if(alpha > 0)
		{
			StartCoroutine(ScreenFadeOut(callback));
		}
		else if (callback != null)
		{
			callback(true);
		}
	}
}
