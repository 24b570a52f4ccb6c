/*
 * Plays effects and music by enum through SoundManager, honoring the global sound flag and
 * remembering the last music title so it resumes when sound is switched back on.
 */
using UnityEngine;

public class SoundHelper : MonoBehaviour
{
	public static int LOOP_BGM_NUM = (int)BGM_TYPE.BGM_MAIN01;
	/// <summary>
	/// With BGM_MAIN01 at 5, values 0 to 4 are effects and 5 up are music; BGM_TITLE uses the same
	/// indexes.
	/// </summary>
	public static int SE_END_NUM = LOOP_BGM_NUM - 1;

	public enum BGM_TYPE {
		SE_ENTER	= 0,
		SE_START	,
		SE_GOOD		,
		SE_GREAT	,
		SE_MISS		,
		BGM_MAIN01	,
		BGM_MAX		,
	}
	public static string[] BGM_TITLE = {
		"enter",
		"start",
		"good",
		"great",
		"miss",
		"bgm01",
	};
	
	public static void ChangeStateSound(){
		if (GlobalData.GetSoundFlag()){
			SoundManager.Instance.StopSE();
			SoundManager.Instance.StopBGM();
			GlobalData.SetSoundFlag(false);
		}else{
			GlobalData.SetSoundFlag(true);
			SoundPlayBGM(nowBgmTitle);
		}
		// Right after switching off, SoundPlay returns early, so this click plays only when
		// switching on.
		SoundPlay(BGM_TYPE.SE_ENTER);
	}

	public static bool GetLoopBGMFlag(string bgmName){
		bool result = false;
		int i = 0;
		for(; i < (int)BGM_TYPE.BGM_MAX ; i++){
			if( BGM_TITLE[i].CompareTo(bgmName) == 0 ){
				break;
			}
		}
		// An unknown name leaves i at 6 and counts as looping, like bgm01 at 5; good at 2 does
		// not.
		if ( i >= LOOP_BGM_NUM ){
			result = true;
		}
		return result;
	}
	
	static string nowBgmTitle;
	public static void SoundPlay(BGM_TYPE type){
		string title = BGM_TITLE[(int)type];
		// 現在のBGM名を書き換え
		if ((int)type > SE_END_NUM ){
			nowBgmTitle = title;
		}

		if (GlobalData.GetSoundFlag() == false){
			return;
		}
		if ( (int)type <= SE_END_NUM ){
			SoundManager.Instance.PlaySE(title);
		}else{
			SoundManager.Instance.PlayBGM(title);
		}
	}
	
	public static void SoundPlayBGM(string title){
		nowBgmTitle = title;
		if (GlobalData.GetSoundFlag() == false){
			return;
		}
		if (string.IsNullOrEmpty(nowBgmTitle)){
			return;
		}
		SoundManager.Instance.PlayBGM(title);
	}
	public static void SoundStopBGM(){
		nowBgmTitle = string.Empty;
		SoundManager.Instance.StopBGM();
	}
	
	public static void SoundStopSE(){
		SoundManager.Instance.StopSE();
	}
}
