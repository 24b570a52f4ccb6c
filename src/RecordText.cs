using UnityEngine;
using UnityEngine.UI;

public class RecordText : MonoBehaviour {
	public GameObject fontData;

	public void SetRecordData(int num){
		fontData.GetComponent<FontSprite>().SetFontObject(num.ToString());
		GameObject RecordBg = base.gameObject.transform.FindChild("Record").gameObject;
		Vector2 bgSize = RecordBg.GetComponent<Image>().rectTransform.sizeDelta;
		Vector3 pos = base.gameObject.transform.localPosition;

		base.gameObject.transform.localPosition = pos;

	}
}
