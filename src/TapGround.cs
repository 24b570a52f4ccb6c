using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tap ground.
/// タップ位置を調整するクラス
/// </summary>
public class TapGround : MonoBehaviour {

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// UIサイズを画面サイズに合わせる
		var size = (Vector2)Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
		// ViewportToWorldPoint(1,1) is the top-right corner, and world size is doubled from the
		// centre.
		var canvasScale = size * 2; // 画面の中心が原点なので2倍する
		var scale = canvasScale.y / canvasScale.x; // 縦横比
		//  サイズ調整
		var rect = gameObject.GetComponent<RectTransform>();
		var width = rect.sizeDelta.x;
		// Only the height is fitted: it is 1080 scaled by the screen height/width ratio, minus
		// 160, and the width is left unchanged.
		var height = ((1080.0f * scale ) )-(160.0f);
		rect.sizeDelta = new Vector2(width, height);
	}

	public static Vector2 GetCameraCanvasScale()
	{
		var size = (Vector2)Camera.main.ViewportToWorldPoint(new Vector2(1, 1));
		return size * 2; // 画面の中心が原点なので2倍する
	}
}
