/*
 * Drives a UI Image background. SetBgColor sets a color at once, and StartChangeColor begins a
 * timed fade that Update advances each frame through MoveChangeColor. The sprite methods swap
 * images and fire an Animator trigger. Colors are held as 0–255 int arrays and converted to the
 * Image's 0–1 floats on every write.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGround : MonoBehaviour {

	/// <summary>
	/// Each frame moves by moveColor * deltaTime / SPEED, so a SPEED of 1 covers the full distance
	/// in about one second.
	/// </summary>
	private const float SPEED = 1f;
	private float counter;
	private int[] nextColor;
	private int[] nowColor;
	private int[] moveColor;
	private bool changeFlag;

	//Sprite Change hold now sprite
	private Sprite nowSprite;
	private int nowSpriteNo;

	public GameObject m_mainBg;

	// Use this for initialization
	void Start () {
		changeFlag = false;

		this.nowSprite = this.gameObject.GetComponent<Image> ().sprite;
		this.nowSpriteNo = 0;
	}

	// Update is called once per frame
	void Update () {
		float timeDelta = Time.deltaTime;

		if (this.changeFlag) {
			MoveChangeColor (timeDelta);
		}
	}

	public void SetBgColor(int[] color){
		this.gameObject.GetComponent<Image> ().color = new Vector4 (color[0]/255f, color[1]/255f, color[2]/255f, 1.0f);

		this.nowColor = new int[3];
		this.nowColor[0] = color[0];
		this.nowColor[1] = color[1];
		this.nowColor[2] = color[2];
	}

	public void StartChangeColor(int[] color){
		// nowColor must already be set by SetBgColor. A request for the unchanged target leaves
		// any running fade alone.
		if (this.nowColor [0] == color [0] &&
			this.nowColor [1] == color [1] &&
			this.nowColor [2] == color [2]) {
			return;
		}

		// The fade lasts two seconds, and its final frame snaps to the target whatever the
		// per-frame steps have reached.
		this.counter = 2.0f;
		this.nextColor = color;
		this.nowColor = color;

		Color c = this.gameObject.GetComponent<Image> ().color;

		int[] col = new int[]{(int)(c.r * 255f),(int)(c.g * 255f),(int)(c.b * 255f)};
		// This is the signed per-channel distance: going from 200 to 50 gives -150, and the sign
		// picks the clamp direction below.
		this.moveColor = new int[]{ this.nextColor[0] - col[0], this.nextColor[1] - col[1],this.nextColor[2] - col[2] };

		this.changeFlag = true;
	}


	public void MoveChangeColor(float timeDelta){
		this.counter -= timeDelta;

		Color c = this.gameObject.GetComponent<Image> ().color;

		float r = timeDelta / SPEED;
		int[] col = new int[]{(int)(c.r * 255f),(int)(c.g * 255f),(int)(c.b * 255f)};
		// The int casts drop fractions each frame, so a channel moving 100 at a deltaTime of 0.016
		// advances 1 rather than 1.6.
		int[] tmp = new int[]{ (int)(col[0] + this.moveColor[0] * r), (int)(col[1] + this.moveColor[1] * r) ,(int)(col[2] + this.moveColor[2] * r) };

		for (int i = 0; i < 3; i++) {
			// Clamps so that no channel passes its target.
			if (this.moveColor[i] < 0) {
				if (tmp [i] < this.nextColor [i]) {
					tmp [i] = this.nextColor [i];
				}
			} else {
				if (tmp [i] > this.nextColor [i]) {
					tmp [i] = this.nextColor [i];
				}
			}
		}

		if (this.counter <= 0f) {
			this.changeFlag = false;
			tmp [0] = this.nextColor [0]; 
			tmp [1] = this.nextColor [1]; 
			tmp [2] = this.nextColor [2]; 
		
			this.nowColor = new int[3];
			this.nowColor[0] = this.nextColor [0]; 
			this.nowColor[1] = this.nextColor [1]; 
			this.nowColor[2] = this.nextColor [2]; 
		}

		this.gameObject.GetComponent<Image> ().color = new Vector4 (tmp[0]/255f, tmp[1]/255f, tmp[2]/255f, 1.0f);
	}


	public void SetBgSprite(Sprite sp,int num){
		this.nowSprite = sp;
		this.nowSpriteNo = num;
		this.gameObject.GetComponent<Image> ().sprite = this.nowSprite;
	}

	//Sprite Change
	public void StartChangeImage(Sprite sp,int num){
		// The sprite only changes for a new number, but the fade trigger always fires.
		if (this.nowSpriteNo != num) {
			SetBgSprite (sp, num);
		}
		this.gameObject.GetComponent<Animator> ().SetTrigger ("StartFadeColorBg");
	}

	public void EndFadeColorBg(){
		this.m_mainBg.GetComponent<BackGround> ().SetBgSprite (this.nowSprite, this.nowSpriteNo);
	}

	public void SetShareScreenShotBackground(){
		int bgMode = GlobalHelper.GetBGSpriteNum (GlobalData.GetCurrentScore ());
		this.SetBgSprite (GlobalData.GetBgSpriteOne (bgMode), bgMode);
	}



}
