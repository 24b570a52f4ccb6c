/*
 * Renders a string of digits and '/' as a row of sprite images cloned from a hidden prefab, and
 * reuses the cloned objects between calls. Each glyph is placed left to right, then the whole row
 * is shifted according to the alignment type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FontSprite : MonoBehaviour {

	private List<GameObject> m_fontObject;
	public Sprite[] m_reportSprite;
	public GameObject fImagePrefab;

	public int fontWidth;

	public enum FontSetType{
		Center,
		Right,
		Left
	}
	public FontSetType fontSetType;

	/// <summary>
	/// A match at index j takes m_reportSprite[j], so the sprites must follow this order.
	/// </summary>
	private string[] correctString = new string[]{
		"0",
		"1",
		"2",
		"3",
		"4",
		"5",
		"6",
		"7",
		"8",
		"9",
		"/"
	};


	// Use this for initialization
	void Start () {

		fImagePrefab.SetActive (false);
	}

	//----------------------------------------------
	public void SetFontObject(string font){

		int length = font.Length;
		float width = 0;
		int beforePos = 0;

		if (m_fontObject == null) {
			m_fontObject = new List<GameObject> ();
		}

		// Surplus glyph objects are destroyed from the front of the list.
		while (m_fontObject.Count > length) {
			Object.Destroy (m_fontObject[0]);
			m_fontObject.RemoveAt(0);
		}

		for (int i = 0; i < length; i++) {

			if (m_fontObject.Count < length) {
				GameObject image = Instantiate(fImagePrefab);
				image.transform.SetParent (this.gameObject.transform,false);
				m_fontObject.Add(image);
			}

			// Characters not found in correctString stay hidden and add no width.
			m_fontObject [i].SetActive (false);

			if (i < length) {
				for (int j = 0; j < correctString.Length; j++) {
					if (correctString [j].Equals (font [i].ToString ())) {
						m_fontObject [i].GetComponent<Image> ().sprite = m_reportSprite [j];
						m_fontObject [i].SetActive (true);
						Vector2 size = m_fontObject[i].GetComponent<Image>().rectTransform.sizeDelta;

						width += size.x + fontWidth;

						// With a glyph width of 20 and a fontWidth of 2, the centers land at 10
						// and 32 and width ends at 44.
						beforePos += (int)(size.x / 2);


						m_fontObject [i].transform.localPosition
							= new Vector3 (beforePos, 0, 0);

						beforePos = (int)width;

						break;
					}
				}
			} else {
				m_fontObject [i].SetActive (false);
			}
		}

		for (int i = 0; i < m_fontObject.Count; i++) {
			Vector3 pos = m_fontObject [i].transform.localPosition;
			if (this.fontSetType == FontSetType.Right) {
				// Right alignment shifts those centers to -32 and -10, and Center shifts them by
				// 21, to -11 and 11.
				pos.x -= (width - fontWidth) * 1;
			} else if (this.fontSetType == FontSetType.Center) {
				pos.x -= (width - fontWidth) * 0.5f;
			} else if (this.fontSetType == FontSetType.Left) {
				pos.x -= (fontWidth) * 1;
			}
			m_fontObject [i].transform.localPosition = pos;
		}
	}
}
