/*
 * Rotates the pointer to the plate edge GameMain asks for and stores that edge's angle and side;
 * CheckRotation reads the side to choose which edge a tap is judged against.
 */
using UnityEngine;

public class PendulumPointer : MonoBehaviour {

    //何もしないでも動いているものの場合には
    //振り子の挙動
    [SerializeField] public GameObject m_mainObject = null;

    /// <summary>
    /// Last angle given to SetPendulumAngle.
    /// </summary>
    public int nowAngle;
    public GameSetting.ROOT_DIRECTION_TYPE nowDirect;

	// Use this for initialization
	void Start () {
        // Starts on the left side, as InitGameMode does.
        this.nowDirect = GameSetting.ROOT_DIRECTION_TYPE.LEFT;
	}
	
	// Update is called once per frame
	void Update () {
	}

    public Vector3 GetPendulumRotation()
    {
        return this.gameObject.transform.localEulerAngles;
    }

    public void SetPendulumAngle(int angleZ)
    {
        this.nowAngle = angleZ;
        this.gameObject.transform.localEulerAngles = new Vector3(
            0,
            0,
            angleZ);
        // The pointer is shown only in the game scene.
        if (GlobalData.GetNowSceneMode() == GlobalData.GD_SCENE_NUMBER.GAMESCENE)
        {
            this.gameObject.SetActive(true);
        }
    }

    public void SetNowDirect(GameSetting.ROOT_DIRECTION_TYPE dir)
    {
        this.nowDirect = dir;
    }

    public GameSetting.ROOT_DIRECTION_TYPE GetNowDirect()
    {
        return this.nowDirect;
    }
}
