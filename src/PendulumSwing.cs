/*
 * Swings this object about its local z axis as a pendulum: it hangs straight down at 0 degrees,
 * and its ends are 90 on the right and 270 on the left. A caller advances it through MovePendulum
 * each step. The angle is clamped at each end, and the direction flips on the next call. A speed
 * factor grows on the way to the bottom and shrinks after it, and CulcOmoriPosition turns the
 * angle into the weight's offset.
 */
using UnityEngine;

public class PendulumSwing : MonoBehaviour {

	//回転角度
	public const float RIGHT_MIN = 90.0f;
	public const float RIGHT_MAX = 180.0f;
	
	public const float LEFT_MIN = 180.0f;
	public const float LEFT_MAX = 270.0f;
	
	private const float MAX_GRAVITY = 2.0f;
	private const float MIN_GRAVITY = 0.1f;
	
	/// <summary>
	/// Speed multiplier kept between MIN_GRAVITY and MAX_GRAVITY; each reversal resets it to the
	/// minimum, so every swing starts slow.
	/// </summary>
	private float axisValue;		//重力用変数
	
	public GameObject m_mainObject;
	public GameObject m_omori;	//錘部分オブジェクト
	public float rotateAngle;
	
	public GameSetting.ROOT_DIRECTION_TYPE rotationState;
 	private float gravityNum;
	
	void Start () {
		InitPendulum();
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	//振り子設定初期化
	/// <summary>
	/// Inits the pendulum.
	/// </summary>
	public void InitPendulum(){
		rotationState = GameSetting.ROOT_DIRECTION_TYPE.LEFT;
		rotateAngle = 0.0f;
		axisValue = MIN_GRAVITY;
		// Starts at the right end while heading left, so the first call swings toward the bottom
		// without reversing.
		transform.gameObject.transform.localRotation = Quaternion.Euler(0,0,RIGHT_MIN);
		
		gravityNum = 4.5f;
	}

	//振り子の移動
	public void MovePendulum( float timeDelta){

		float size;
		Vector3 rotate;
		// Reverses once a clamp below has parked the angle on an end, e.g. heading left at exactly
		// 270.
		if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.RIGHT && RIGHT_MIN <= GetPendulumRotation().z && GetPendulumRotation().z < RIGHT_MAX ||  
		    rotationState == GameSetting.ROOT_DIRECTION_TYPE.LEFT && LEFT_MIN < GetPendulumRotation().z && GetPendulumRotation().z <= LEFT_MAX ){
			SetRotateState();
		}
		
		//重力の計算
		CulGravity(timeDelta);
		//回転増加値計算
		size = GlobalHelper.GetNowSpeed(m_mainObject.GetComponent<GameMain>().nowScore) * (timeDelta * axisValue );
		//加算数値
		if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.LEFT ){
			// Degrees this step are speed × timeDelta × axisValue, e.g. 100 × 0.02 × 1 = 2;
			// heading left makes it −2, so the angle falls.
			size = size * (-1);
		}
		//回転角計算
		rotate = transform.gameObject.transform.localEulerAngles;
		rotate.z = GlobalHelper.CulAngleFloat(rotate.z + size);
		// A result landing in the unused upper half of the circle is pinned to the end being
		// approached: 270 heading left, 90 heading right.
		if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.LEFT &&
		   LEFT_MIN < rotate.z && rotate.z < LEFT_MAX ){
			rotate.z = LEFT_MAX;
		}else if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.RIGHT && 
		         RIGHT_MIN < rotate.z && rotate.z < RIGHT_MAX ){
			rotate.z = RIGHT_MIN;
		}
		//角度をセット
		transform.gameObject.transform.localEulerAngles = rotate;
	}
	
	//進行方回反転
	public void SetRotateState(){
		rotateAngle = 0.0f;
		axisValue = MIN_GRAVITY;
		if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.LEFT ){
			rotationState = GameSetting.ROOT_DIRECTION_TYPE.RIGHT;
		}else if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.RIGHT ){
			rotationState = GameSetting.ROOT_DIRECTION_TYPE.LEFT;
		}
	}
	
	//重力計算
	public void CulGravity( float timeDelta){
		// Before the bottom the factor grows by Time.deltaTime; past it (270 and up heading left,
		// 90 and below heading right) it shrinks.
		if( rotationState == GameSetting.ROOT_DIRECTION_TYPE.LEFT ){
			if( GetPendulumRotation().z >= LEFT_MAX ) {
				axisValue = axisValue - Time.deltaTime ;
			}else{
				axisValue = axisValue + Time.deltaTime ;
			}
		}else if(rotationState ==  GameSetting.ROOT_DIRECTION_TYPE.RIGHT ){
			if(GetPendulumRotation().z <= RIGHT_MIN){
				axisValue = axisValue - Time.deltaTime ;
			}else{
				axisValue = axisValue + Time.deltaTime ;
			}
		}
		
		//一定量を超えると増減しない
		if( axisValue < MIN_GRAVITY){
			axisValue = MIN_GRAVITY;
		}
		if( axisValue >= MAX_GRAVITY ){
			axisValue = MAX_GRAVITY;	
		}
	}
	
	//振り子の角度取得
	public Vector3 GetPendulumRotation()
	{
		return gameObject.transform.localEulerAngles;
	}
	
	//進行方向取得
	public GameSetting.ROOT_DIRECTION_TYPE GetRotateState()
	{
		return rotationState;
	}
	
	//振り子を角度で動かす
	public void SetPendulumAngle(int angleZ)
	{
		gameObject.transform.localEulerAngles = new Vector3( 0 , 0 , angleZ);
	}

	//錘部分オブジェクトのローカル座標を取得
	public Vector3 GetOmoriLocalPosition()
	{
		return CulcOmoriPosition();
	}
	
	//錘の相対座標計算
	public Vector3 CulcOmoriPosition()
	{
		Vector3 pendPara = gameObject.transform.localEulerAngles;
		
		float Angl = pendPara.z;
		// 0 degrees gives (0, −405), straight down; 90 gives (405, 0); 270 gives (−405, 0).
		float rightAngl = (RIGHT_MIN - Angl ) * Mathf.Deg2Rad;
		
		float locX = 405.0f * Mathf.Cos(rightAngl);
		float locY = -1 * 405.0f * Mathf.Sin(rightAngl);
		
		Vector3 pendOmoriRelative = new Vector3(locX,locY,0.0f);
		
		return  pendOmoriRelative;
	}
}
