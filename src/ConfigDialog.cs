using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ConfigDialog : MonoBehaviour{

	public Image blackBorder;
	// Use this for initialization
	void Start () {
		// Scales the border by the screen size in pixels so it covers the whole display.
		blackBorder.rectTransform.localScale = new Vector2( Screen.width,Screen.height);
		RectTransform rect = gameObject.transform.GetComponent<RectTransform>();
		rect.position = new Vector2(Screen.width / 2,Screen.height / 2);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
