/*
 * Moves a sub-circle from local zero toward a point 405 units out, aimed at the middle of its arc.
 * SetSubCircle resets the transform, builds and colours the plate, computes the target and starts
 * the move. Update then places it at From plus Bunshi times the distance, with Bunshi rising by
 * deltaTime / Sec, i.e. 1/6 per second at the default. EndSubCircleMove notifies the parent and
 * stops the motion.
 */
using UnityEngine;

public class SubCircle : MonoBehaviour
{
	public GameObject m_circle;
	
	private GameSetting.ROOT_DIRECTION_TYPE directType = GameSetting.ROOT_DIRECTION_TYPE.LEFT;
	
	private bool moveFlag;
	private GameObject m_pObject;

	public Vector3 From;
	public Vector3 To;
	private float Bunshi;
	public float Sec = 6.0f;

	void Update()
	{
		float t = Time.deltaTime;
		if (gameObject.activeSelf && moveFlag) {
			var f = From;
			var d = To - f;
			gameObject.transform.localPosition = f + Vector3.Scale(d, new Vector3(Bunshi, Bunshi, Bunshi));
			Bunshi += t / Sec;
		}
	}

	public void SetSubCircle(GameObject parent, int subSize, int[] color,int subOrigin){
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;

		m_pObject = parent;
		m_circle.GetComponent<CircleState>().CreateSubPlate(subSize,color,subOrigin);
		
		if( subOrigin > 270 ){
			directType = GameSetting.ROOT_DIRECTION_TYPE.LEFT;
		}else{
			directType = GameSetting.ROOT_DIRECTION_TYPE.RIGHT;		
		}
		
		moveFlag = true;
		m_circle.GetComponent<CircleState>().SetCircleColor(color);
		From = Vector3.zero;
		To = CulcMovePosition (subSize, subOrigin);
	}

	public void EndSubCircleMove(){
		m_pObject.SendMessage("EndSubCircleMove",gameObject);
		moveFlag = false;
	}

	//移動前と時の位置を取得
	public Vector3 CulcMovePosition(int subSize, int subOrigin)
	{
		//円の中心は現在位置-円のサイズ/2
		float angle = GlobalHelper.CulAngleFloat( subOrigin - subSize/2 );

		//各角度を反映
		float rightAngl = (90 - angle ) * Mathf.Deg2Rad;
		
		//移動値を出す
		float locX = 405.0f * Mathf.Cos(rightAngl);
		// Example: subOrigin 300 and subSize 60 give a centre of 270 and a target of (−405, 0);
		// subSize/2 uses integer division.
		float locY = -1 * 405.0f * Mathf.Sin(rightAngl);
		
		Vector3 pendCircleRelative = new Vector3(locX,locY,0.0f);
		
		return  pendCircleRelative;
	
	}
}
