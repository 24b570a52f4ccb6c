/*
 * Displays an integer's decimal digits through the linked object's FontSprite.
 */
using UnityEngine;

public class RecordText : MonoBehaviour {
	public GameObject fontData;

	public void SetRecordData(int num){
		fontData.GetComponent<FontSprite>().SetFontObject(num.ToString());
	}
}
