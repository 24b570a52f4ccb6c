/*
 * Swaps this button's Image between the android normal and pressed sprites: OnEnable and OnExit
 * restore the normal one, while OnPush plays the enter sound and shows the pressed one.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSSButtonSprite : MonoBehaviour {

	public Sprite androidSprite;		//androidのSprite
	public Sprite androidSpriteOn;		//androidのSpriteのPush
	public Sprite iosSprite;			//iosのSprite
	public Sprite iosSpriteOn;			//iosのSpriteのPush

	void OnEnable(){
		OnExit ();
	}

	public void OnPush(){
		SoundHelper.SoundPlay (SoundHelper.BGM_TYPE.SE_ENTER);
		this.transform.GetComponent<Image> ().sprite = androidSpriteOn;
	}

	public void OnExit(){
		this.transform.GetComponent<Image> ().sprite = androidSprite;
	}

}
