/*
 * Button that passes its press to the canvas's ScrollTile, grows by scaling while pressed and
 * restores its saved scale on pointer exit.
 */
using UnityEngine;

public class ScrollTileOnButton : MonoBehaviour {
	public float scaling = 1f;
	Vector3 defaultSize = Vector3.zero;

	public void OnPointerDown (){
		if (GetScrollTile().GetComponent<ScrollTile>() != null){
			GetScrollTile().GetComponent<ScrollTile>().OnPointerDown();
		}

		defaultSize = transform.localScale;
		transform.localScale *= scaling;
	}
	public void OnPointerExit(){
		// A zero vector means no press was recorded, so exit does nothing.
		if (defaultSize != Vector3.zero){
			transform.localScale = defaultSize;
		}
	}
	protected bool IsSwiping(){
		return (GetScrollTile() != null && GetScrollTile().GetComponent<ScrollTile>().IsSwiping());
	}
	private GameObject GetScrollTile(){
		return GlobalData.GetCanvas().FindChild("ScrollTile").gameObject;
	}
}
