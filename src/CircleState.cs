/*
 * Keeps a filled circular Image as an arc between two edge angles and judges pendulum taps against
 * it. CreateMainPlate and CreateSubPlate place, colour and show the arc, and ChangeMainPlate
 * resizes it after a cut. CheckRotation turns the angle it is given into an int and compares it
 * with the edge the pointer is on. It then reports through the GameMain on m_pObject: FailTap on a
 * miss, or else SuccessTap, an optional ChangeMainPlate and a pointer flip. The two angle helpers
 * add 360 to angles below 180, so every comparison has its seam at 180.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleState : MonoBehaviour {
    /// <summary>
    /// Object carrying the GameMain component that CheckRotation reports each tap result to.
    /// </summary>
    [SerializeField] public GameObject m_pObject;

   
    //見た目上
    private int leftAngle;
    /// <summary>
    /// leftAngle and rightAngle are the arc's edges in degrees, and nowAngle is its width;
    /// leftAngle is wrapped so it is always above zero.
    /// </summary>
    private int rightAngle;

    //現在のサイズ
    private int nowAngle;

    // Initialization
    void Start()
    {

    }

    public void CreateMainPlate(int startSize, int[] color)
    {
        this.nowAngle = startSize;
        // Centres the arc on 90 degrees: a width of 120 gives angleError 30, rightAngle 60 and
        // leftAngle -60, which wraps to 300. Integer division drops the half degree for odd
        // widths.
        int angleError = (180 - this.nowAngle) / 2;
        this.rightAngle = 90 - angleError;
        this.leftAngle = this.rightAngle - this.nowAngle;
        //360°超えしたら
        if (this.leftAngle <= 0) {
            // A result of exactly 0 wraps too, giving 360 rather than 0.
            this.leftAngle = 360 + this.leftAngle;
        }
        this.gameObject.transform.localPosition = GameSetting.CIRCLE_DEFAULT_POSITION;
        this.gameObject.transform.localScale = Vector3.one;
        // The z rotation and fillAmount (120 gives 0.333) are what show the arc, while the stored
        // edges are what taps are judged against.
        this.gameObject.transform.localEulerAngles = new Vector3(0, 0, -angleError);
        this.gameObject.GetComponent<Image>().fillAmount = this.nowAngle / 360.0f;
        // Channels given as 0 to 255 are scaled to 0 to 1 and made opaque, so color needs at least
        // three entries.
        this.gameObject.GetComponent<Image>().color = new Vector4(
                color[0] / 255.0f,
                color[1] / 255.0f,
                color[2] / 255.0f,
                1.0f);
        this.gameObject.SetActive(true);
    }

    public void ChangeMainPlate(int startSize, int start)
    {
        this.nowAngle = startSize;
        // Because rightAngle works out as 90 - (90 - start), the right edge lands exactly on
        // start; start 30 with width 90 gives right 30 and left -60, wrapped to 300.
        int angleError = 90 - start;
        this.rightAngle = 90 - angleError;
        this.leftAngle = this.rightAngle - this.nowAngle;
        //360°超えしたら
        if (this.leftAngle <= 0) {
            this.leftAngle = 360 + this.leftAngle;
        }
        this.gameObject.transform.localEulerAngles = new Vector3(0, 0, -angleError);
        this.gameObject.GetComponent<Image>().fillAmount = this.nowAngle / 360.0f;
    }

    /// <summary>
    /// Same edge arithmetic as ChangeMainPlate, plus the placement, colour and activation of
    /// CreateMainPlate.
    /// </summary>
    public void CreateSubPlate(int startSize, int[] color, int start)
    {
        this.nowAngle = startSize;
        int angleError = 90 - start;
        this.rightAngle = 90 - angleError;
        this.leftAngle = this.rightAngle - this.nowAngle;
        //360°超えしたら
        if (this.leftAngle <= 0) {
            this.leftAngle = 360 + this.leftAngle;
        }
        this.gameObject.transform.localPosition = GameSetting.CIRCLE_DEFAULT_POSITION;
        this.gameObject.transform.localScale = Vector3.one;
        this.gameObject.transform.localEulerAngles = new Vector3(0, 0, -angleError);
        this.gameObject.GetComponent<Image>().fillAmount = this.nowAngle / 360.0f;
        this.gameObject.GetComponent<Image>().color = new Vector4(
                color[0] / 255.0f,
                color[1] / 255.0f,
                color[2] / 255.0f,
                1.0f);
        this.gameObject.SetActive(true);
    }

    public void CheckRotation(float pen, GameSetting.ROOT_DIRECTION_TYPE dir)
    {
        // The angle becomes a whole degree before any comparison.
        int nowPen = GlobalHelper.FloorFloatToInt(pen);

        bool isGreat = false;
        if(dir == GameSetting.ROOT_DIRECTION_TYPE.LEFT) {
            // A great hit lies within 3 degrees, as measured by CheckAngleSize, of the edge the
            // pointer is on; subSize then stays 0 and the plate is left unchanged.
            if (this.CheckAngleSize(this.leftAngle, nowPen) <= 3 &&
               this.CheckAngleSize(nowPen, this.leftAngle) <= 3) {
                isGreat = true;
            }
        }
        else {
            if (this.CheckAngleSize(this.rightAngle, nowPen) <= 3 &&
               this.CheckAngleSize(nowPen, this.rightAngle) <= 3) {
                isGreat = true;
            }
        }

        // pn_l is the span from the left edge to the pen, and pn_r the span from the pen to the
        // right edge.
        int pn_l = this.CheckAngleSize(this.leftAngle, nowPen);
        int pn_r = this.CheckAngleSize(nowPen, this.rightAngle);

        int subOr = 0;
        int subSize = 0;
        int plateOr = this.rightAngle;
        int plateSize = this.nowAngle;

        if(!isGreat) {
            //失敗
            if (!this.CheckInCircleRange(nowPen, this.leftAngle, this.rightAngle)) {
                // Outside the arc the tap fails and returns at once, so neither SuccessTap nor the
                // pointer flip runs.
                this.m_pObject.GetComponent<GameMain>().FailTap();
                return;
            }
            if(dir == GameSetting.ROOT_DIRECTION_TYPE.RIGHT) {
                // On the right edge, the piece from the pen to the right edge becomes the sub
                // plate and the main plate keeps left to pen. With edges 300 and 60 and a pen of
                // 30, pn_l is 90 and pn_r is 30, so the sub plate sits at 60 with size 30 and the
                // plate gets right edge 30 and width 90.
                subOr = this.rightAngle; subSize = pn_r; plateOr = nowPen; plateSize = pn_l;
                // The width is kept at 1 or more; the right edge then sits one degree past the
                // left edge, wrapped by % 360.
                if(plateSize == 0) { plateSize = 1; plateOr = (this.leftAngle + 1) % 360; }
            }
            else {
                 // On the left edge, the piece from the left edge to the pen is cut off and the
                 // plate keeps pen to right, so its right edge does not move.
                 subOr = nowPen; subSize = pn_l; plateOr = this.rightAngle; plateSize = pn_r;
                if(plateSize == 0) { plateSize = 1; }
            }
        }

        this.m_pObject.GetComponent<GameMain>().SuccessTap(subSize, subOr);
        if(subSize > 0) {
            // Only a partial cut resizes the plate.
            this.ChangeMainPlate(plateSize, plateOr);
        }
        // Runs after every tap that did not fail, moving the pointer to the other edge.
        this.m_pObject.GetComponent<GameMain>().CallPointerChangeFromPlate();
    }

    /// <summary>
    /// Absolute distance on a line unrolled at 180. Values below 180 gain 360 only when the two
    /// angles lie on opposite sides: 350 and 10 give 370 - 350 = 20, while 170 and 190 give 530 -
    /// 190 = 340.
    /// </summary>
    public int CheckAngleSize(int la, int ra)
    {
        int angle = 0;
        if((la >= 180 && ra >= 180) || (la < 180 && ra < 180)) {
            angle = (ra - la);
        }
        else {
            int l = la; int r = ra;
            if(l < 180) { l += 360; }
            if(r < 180) { r += 360; }
            angle = (r - l);
        }
        if(angle < 0) { angle *= -1; }

        return angle;
    }

    public bool CheckInCircleRange(int pen, int la, int ra)
    {
        int p = pen; int l = la; int r = ra;
        if(p < 180) { p += 360; }
        if(l < 180) { l += 360; }
        if(r < 180 ) { r += 360; }

        // Both edges count as inside. Edges 300 and 60 become 300 and 420, so a pen of 10 (370) is
        // inside and a pen of 200 is outside.
        if( (l <= p) && (p <= r) ) { return true; }
        return false;
    }

    public void SetCircleColor(int[] color)
    {
        this.gameObject.GetComponent<Image>().color = new Vector4(
                color[0] / 255.0f,
                color[1] / 255.0f,
                color[2] / 255.0f,
                1.0f);
    }

    /// <summary>
    /// GameMain.CallPointerChange reads both edges to place the pointer.
    /// </summary>
    public int GetLeftAngle()
    {
        return this.leftAngle;
    }

    public int GetRightAngle()
    {
        return this.rightAngle;
    }
}
