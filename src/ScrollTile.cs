/*
 * Drives a vertically scrolling grid of buttons held under the BtnObjects child, with a draggable
 * ScrollBarBtn knob on a ScrollBar track. PushScrollObject places items in a row-major grid.
 * OnUpdatePushEnd then computes the scroll limit from the item count and shows or hides the bar;
 * RemoveScrollObjects clears the grid and recalculates. Each frame, Update moves the grid by drag
 * or by decaying inertia, clamps it to 0..maxUnder and moves the knob to match. While the knob
 * itself is dragged, the grid follows the knob instead.
 */
using UnityEngine;

public class ScrollTile : MonoBehaviour {

    public bool isIpad;

    /// <summary>
    /// Never changed, so only the vertical branches run and only the grid's y moves.
    /// </summary>
    private bool vertical = true;                    //縦効果:true
	/// <summary>
	/// Fraction of inertia removed on each released frame. With 0.1, a speed of 20 becomes 18, then
	/// 16.2.
	/// </summary>
	public float friction;							//摩擦力
	public float frictionStop;						//この値になったら摩擦力停止
	/// <summary>
	/// Only this fraction of the bar's height is knob travel. A 400-high bar gives a span of 380,
	/// or 190 each side of centre.
	/// </summary>
	public float barLimitAdjustment = 0.95f;		//バーの上限下限調整

	public Vector2 buttonLayoutBase;				//ボタン基準配置
	public Vector2 buttonLayoutSpace;				//ボタン配置の間隔
	public float buttonLayoutUnderMargin;			//ボタンの下、一番下の横並びのボタンの上から最下部
	/// <summary>
	/// Must be above zero, since the grid uses it as an integer divisor.
	/// </summary>
	public int buttonLayoutPlacementNum;			//ボタンの横並びの個数

	/// <summary>
	/// Scroll range for the grid's local y, set by OnUpdatePushEnd. Until that first runs, both are
	/// 0 and the grid stays pinned.
	/// </summary>
	private float maxTop;
	private float maxUnder;

	private Vector2 savePos;					//前回タッチ点
	private Vector2 slipPower;					//移動量
	/// <summary>
	/// Running average of the drag delta while held. After release it becomes the inertial speed.
	/// </summary>
	private Vector2 frictionPower;				//摩擦力

	private bool mouseDown;						//マウスのプッシュ判定
	private bool scrollButtonDown;
	private bool isSwiping;
	private bool barScroll;

	/// <summary>
	/// Items placed since the last clear. It picks the next cell and sizes the scroll range.
	/// </summary>
	private int pushObjCount;

	// Use this for initialization
	void Start () {
		mouseDown = false;
		isSwiping = false;
		barScroll = false;
		pushObjCount = 0;

        // A true value set in the Inspector is kept, because detection only turns it on.
        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            isIpad = true;
        }

        if (isIpad)
        {
            buttonLayoutBase.x = 5f;
            buttonLayoutUnderMargin = 200f;
        }
    }
	
	// Update is called once per frame
	void Update () {
        Vector2 pos = GetBtnObjects ().gameObject.GetComponent<RectTransform> ().localPosition;

        //マウスが押されている時の処理
        if (mouseDown)
        {
            if (vertical)
            {
                pos += new Vector2(0, Input.mousePosition.y - savePos.y);
            }
            frictionPower += (Vector2)Input.mousePosition - savePos;
            // Averaging makes the last few frames of a flick set the inertia. Deltas of 10 then
            // 30, starting from 0, give 5, then 17.5.
            frictionPower /= 2f;

			if (vertical)
            {
                // デフォルトではスクロールスワイプ判定
                if (Input.mousePosition.y < savePos.y - 4f || savePos.y + 4f < Input.mousePosition.y)
                {
                    // More than 4 pixels of vertical movement in one frame marks a swipe. The flag
                    // stays set until the inertia dies out.
                    isSwiping = true;
                }
			}

			if (vertical)
            {
                //移動制限
                if (maxTop > pos.y)
                {
                    pos = new Vector2(pos.x, maxTop);
                }
                else if (pos.y > maxUnder)
                {
                    pos = new Vector2(pos.x, maxUnder);
                }
            }

            // Stored after use, so the next frame's delta is measured from here.
            savePos = Input.mousePosition;
            //マウスを離したら
            if (Input.GetMouseButtonUp (0))
            {
                mouseDown = false;
            }
        }
        else
        {
            //摩擦力のある押されてない時の処理
            frictionPower -= friction * frictionPower;

            // Speeds within ±frictionStop count as stopped. Without this cutoff, the decay would
            // shrink forever without reaching zero.
            if (frictionPower.y >= -frictionStop && frictionPower.y <= frictionStop)
            {
                frictionPower = Vector2.zero;
                isSwiping = false;
            }

            // Inertia carries the grid on in the direction of the last drag.
            pos.y += frictionPower.y;
        }

		// Clamped again so that inertia cannot push the grid past either limit.
		if (vertical)
		{
			//移動制限
			if (maxTop > pos.y)
			{
				pos = new Vector2(pos.x, maxTop);
			}
			else if (pos.y > maxUnder)
			{
				pos = new Vector2(pos.x, maxUnder);
			}
		}

		//座標に反映
		GetBtnObjects ().gameObject.GetComponent<RectTransform> ().localPosition = pos;

		//バーに連動のみ
		SynchroTileAndBar (false);
		
		// While the knob is held, its world y follows the pointer and is clamped in local space to
		// the usable track. The grid is then derived from it, overriding the movement above.
		if (scrollButtonDown)
		{
			pos = GetScrollBarBtn ().gameObject.GetComponent<RectTransform> ().position;
			if (vertical)
			{
				pos.y = Input.mousePosition.y;
			}

			//座標;
			GetScrollBarBtn ().GetComponent<RectTransform> ().position = pos;
			pos = GetScrollBarBtn ().gameObject.GetComponent<RectTransform> ().localPosition;

			Vector2 sizeHalf = GetScrollBar ().GetComponent<RectTransform> ().sizeDelta * barLimitAdjustment / 2;
			if (vertical)
				{
				if (-sizeHalf.y > pos.y)
				{
					pos = new Vector2(pos.x, -sizeHalf.y);
					}
                else if (pos.y > sizeHalf.y)
				{
					pos = new Vector2(pos.x, sizeHalf.y);
					}
				}
			//座標;
			GetScrollBarBtn ().GetComponent<RectTransform> ().localPosition = pos;

			//マウスを離したら
			if (Input.GetMouseButtonUp (0))
			{
				scrollButtonDown = false;
			}

			//バーに連動のみ
			SynchroTileAndBar (true);
		}
	}

	//マウスが押されたらの処理
	public void OnPointerDown()
	{
		mouseDown = true;
		savePos = Input.mousePosition;
	}

	public void OnClickScrollBarButton()
	{
		scrollButtonDown = true;
	}

	//無限スクロールタイル
	public void PushScrollObject(GameObject pushObj)
	{
		//座標計算
		float x = buttonLayoutBase.x + buttonLayoutSpace.x * (pushObjCount % buttonLayoutPlacementNum);
		// Row-major cell. With 3 per row, item index 4 gets column 4 % 3 = 1 and row 4 / 3 = 1.
		float y = buttonLayoutBase.y + buttonLayoutSpace.y * (pushObjCount / buttonLayoutPlacementNum);

		//配置個数
		pushObjCount++;

		// Parented under BtnObjects so it scrolls with the grid. Limits are not updated here, so
		// OnUpdatePushEnd must follow a batch of pushes.
		pushObj.transform.SetParent (GetBtnObjects().gameObject.transform);
		pushObj.GetComponent<RectTransform> ().localPosition = new Vector3 (x, y, 0);
		pushObj.GetComponent<RectTransform> ().localScale = Vector2.one;
	}

	//無限スクロールタイル
	public void RemoveScrollObjects()
	{
		foreach (Transform child in GetBtnObjects().gameObject.transform)
		{
			// Destroy takes effect at the end of the frame, so the children still exist until
			// then.
			Destroy (child.gameObject);
		}

		//配置個数
		pushObjCount = 0;
	
		OnUpdatePushEnd ();
	}

	private void SynchroTileAndBar(bool baseBar)
	{
		//バーを基準
		if (baseBar)
		{
			Vector2 sbPos = GetScrollBarBtn ().gameObject.GetComponent<RectTransform> ().localPosition;
			Vector2 sbSize = GetScrollBar ().GetComponent<RectTransform> ().sizeDelta * barLimitAdjustment / 2;

			sbPos += sbSize;
			
			Vector2 sbRatio = new Vector2 (sbPos.x / (GetScrollBar ().GetComponent<RectTransform> ().sizeDelta * barLimitAdjustment).x, sbPos.y / (GetScrollBar ().GetComponent<RectTransform> ().sizeDelta * barLimitAdjustment).y);

			if (vertical)
			{
				Vector2 outPos = GetBtnObjects ().gameObject.GetComponent<RectTransform> ().localPosition;

				// The knob's distance from the track bottom is divided by the span. With span 380,
				// knob y 95 gives (95 + 190) / 380 = 0.75, so the grid goes to 0.25 × maxUnder.
				outPos.y = (1f - sbRatio.y) * maxUnder;
				GetBtnObjects ().gameObject.GetComponent<RectTransform> ().localPosition = outPos;
			}
		}
		//ボタンを基準
		else
		{
			Vector2 outPos = GetBtnObjects ().gameObject.GetComponent<RectTransform> ().localPosition;

			if (vertical)
			{
				Vector2 sbPos = GetScrollBarBtn ().GetComponent<RectTransform> ().localPosition;
				Vector2 sbSize = GetScrollBar ().GetComponent<RectTransform> ().sizeDelta * barLimitAdjustment;
				sbPos.y = -sbSize.y/2;

				// Skipped when maxUnder is 0, where the ratio would not be finite. OnUpdatePushEnd
				// hides the knob in that case.
				if(maxUnder > 0){
					float ratio = outPos.y / maxUnder;
					// Inverse of the knob-driven mapping: grid y 0 puts the knob at the top of the
					// span, and grid y maxUnder puts it at the bottom.
					sbPos.y += (1f - ratio) * GetScrollBar ().GetComponent<RectTransform> ().sizeDelta.y * barLimitAdjustment;
					GetScrollBarBtn ().GetComponent<RectTransform> ().localPosition = sbPos;
				}

			}

		}
	}

	//プッシュが終わったら
	public void OnUpdatePushEnd()
	{
		//アイテム配置下限
		float interval = -buttonLayoutSpace.y;
		// Filled rows plus one, using integer division. 7 items at 3 per row give 6 / 3 + 2 = 4,
		// and 0 items give 2.
		float height = (pushObjCount - 1) / buttonLayoutPlacementNum + 2;
		maxTop = 0f;
		// Example: row spacing -150, 4 rows, panel height 500 and margin 50 give 600 - 500 + 50 =
		// 150 of scroll.
		maxUnder = interval * height - GetComponent<RectTransform> ().sizeDelta.y + buttonLayoutUnderMargin;

		if (maxUnder <= 0)
		{
			maxUnder = 0;
			GetScrollBar ().gameObject.SetActive (false);
			GetScrollBarBtn ().gameObject.SetActive (false);
		}
		else if(!isIpad)
		{
			GetScrollBar ().gameObject.SetActive (true);
			GetScrollBarBtn ().gameObject.SetActive (true);
        } else
        {
            // On iPad the bar stays hidden even when there is scroll range, but dragging the grid
            // still works.
            GetScrollBar().gameObject.SetActive(false);
            GetScrollBarBtn().gameObject.SetActive(false);
        }

        // Each recalculation sends the grid back to the top and moves the knob to match.
        GetBtnObjects ().gameObject.GetComponent<RectTransform> ().localPosition = Vector2.zero;
        SynchroTileAndBar(false);

	}

	/// <summary>
	/// Children are looked up by exact name on every call.
	/// </summary>
	private Transform GetScrollBar()
	{
		return this.transform.FindChild ("ScrollBar");
	}

	private Transform GetScrollBarBtn()
	{
		return this.transform.FindChild ("ScrollBarBtn");
	}

	private Transform GetBtnObjects()
	{
		return this.transform.FindChild ("BtnObjects");
	}

	public bool IsSwiping()
	{
		return isSwiping;
	}
}
