/*
 * Loads scenes by enum value and remembers the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneConductor : MonoBehaviour{
	public enum SCENE_NUMBER{
		nBOOTSCENE,
		BOOTSCENE,
		GAMESCENE,
		RANKING_SCENE,
	}
	/// <summary>
	/// Indexed by SCENE_NUMBER, so the names must stay in enum order.
	/// </summary>
	public static readonly string[] SCENE_NAME = {
		"nBootScene",
		"BootScene",
		"GameScene",
		"RankingScene",
	};

	static SCENE_NUMBER nowSceneNumber = SCENE_NUMBER.BOOTSCENE;
	
	public static void MoveScene(SCENE_NUMBER scene){
		//画面遷移前にScreenManagerClassを取得
		GameObject screenManageObject = GlobalData.GetScene();

		//画面に紐付いているScreenManagerに、画面遷移の事を通知
		screenManageObject.SendMessage("CloseScene");

		// Set after the current scene's object gets its CloseScene message and before loading;
		// SetNowSceneNumber changes it without loading.
		nowSceneNumber = scene;
		SceneManager.LoadScene (SCENE_NAME [(int)scene]);
	}

	public static void SetNowSceneNumber(SCENE_NUMBER num){
		nowSceneNumber = num;
	}
	public static SCENE_NUMBER GetNowSceneNumber(){
		return nowSceneNumber;
	}
}
