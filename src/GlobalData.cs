/*
 * Holds the game's process-wide state in static fields and wraps its persistence: PlayerPrefs for
 * local flags and scores, an NCMB data class for one record per player, sound routing through
 * SoundManager, and a bottom banner ad. InitMethod is the startup entry point. It reads the stored
 * sound and high record, starts or activates the Facebook SDK, runs FirstInitMethod once while the
 * init flag is unset, then loads the remaining cached values through InitGameData. Several setters
 * write both the static cache and PlayerPrefs, while their getters read only the cache, so reads
 * before InitMethod return defaults. Bool flags such as no-ads read PlayerPrefs directly instead.
 */
using UnityEngine;
using System.Collections.Generic;

using UnityEngine.UI;
using Facebook.Unity;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

using NCMB;
public class GlobalData : MonoBehaviour {

    public static bool MODE_DEBUG = true;

    public static string debugLanguage = string.Empty;
    public static bool fBNiftyConnectFlag = false;

    /// <summary>
    /// Shared banner instance; RequestBanner builds and loads it only while this is null, so
    /// repeated requests reuse the first banner.
    /// </summary>
    public static BannerView bannerView = null;

    //シーン番号:Sceneにビルドしたシーンを並べた順番で指定してください。TitleSceneを0番目に指定した場合に、0でタイトル画面へ移動できるようにしています
    public enum GD_SCENE_NUMBER
    {
        /// <summary>
        /// Each value doubles as a Scenes in Build index (GlobalHelper.LoadScene casts it to int)
        /// and as an index into GD_SCENE_NAME, so the order here, the name array and the build list
        /// must agree.
        /// </summary>
        nBOOTSCENE = 0,             ///<ロード用シーン
        BOOTSCENE = 1,              ///<ロード用シーン2
        GAMESCENE = 2,               ///<ゲームメインシーン
        RANKINGSCENE = 3,           ///<ランキングシーン
    }
    //Scenes in Buildの1番目に置きたいシーン
    public readonly static string[] GD_SCENE_NAME = new string[] {
        "nBootScene","BootScene","GameScene","Ranking"
    };
    private static bool ListnersAdded = false;
    public static int UITYPE_GAME = 1;
    public static int UITYPE_GAMEOVER = 2;
    /// <summary>
    /// Starts as UITYPE_GAME (1); UITYPE_GAMEOVER is 2.
    /// </summary>
    public static int _currUITYPE = UITYPE_GAME;
    public static bool isCanMovePendulum = true;

    /// <summary>
    /// Last BGM title requested, remembered even while sound is off so ChangeStateSound can restart
    /// it; SoundStopBGM empties it.
    /// </summary>
    private static string nowBgmTitle;
    private static int score;    

    public static bool isShowingAds = false;

    private static GD_SCENE_NUMBER nowSceneNumber;

    private static GD_SCENE_NUMBER nowSceneMode;

    //************変数宣言************
    //サウンド
    private static int soundFlag;
    public const int SOUND_FLAG_ON = 0;
    public const int SOUND_FLAG_OFF = 1;
   
    //エブリプレイ
    private static int recordFlag;

    //ハイレコード
    private static int highRecord;

	//SEの種類問わず配列であること
	public enum BGM_TYPE
	{
        /// <summary>
        /// Values are positions in BGM_TITLE: sound effects occupy 0 to 5, looping BGM starts at 6,
        /// and BGM_MAX (7) is the entry count used as a loop bound.
        /// </summary>
        SE_ENTER = 0,
        SE_START = 1, 
        SE_CLEAR = 2,
        SE_MISS = 3,
        SE_COIN = 4,
        SE_PRAISE = 5,
        BGM_MAIN01 = 6,
        BGM_MAX = 7,
	}

	/// <summary>
	/// Evaluates to 6 and SE_END_NUM to 5; any type above 5 is routed as looping BGM by SoundPlay
	/// and reported as looping by GetLoopBGMFlag.
	/// </summary>
	public static int LOOP_BGM_NUM = (int)BGM_TYPE.BGM_MAIN01;
	public static int SE_END_NUM = LOOP_BGM_NUM - 1;

	/// <summary>
	/// Indexed by the BGM_TYPE integer, so entry order must follow the enum; seven titles, six
	/// effects then one BGM.
	/// </summary>
	public static string[] BGM_TITLE = {
        //SE
        "enter",
		"start",
        "clear",
        "miss",
        "coin",
        "praise",

        //BGM
        "bgm01"
	};

    //************************************

    private static readonly string[] SavekeyName = {
        "initFlag", "soundKey", "recordFlag", "movieWatchTime", "movieRemainCount", "nowStage", "tutorial",
        "gamePoint", "gamePointCheckCount", "hightScore", "niftyObjectID", "countPlay", "purchaseNoAds", "reviewFlag",
        "nameRegistered", "FBFirstConnect", "FBViewFlag"
    };
    //##################################----非ローカル保存関連
    public enum SaveKeyType
    {
        /// <summary>
        /// Each value's integer position selects the PlayerPrefs key string from SavekeyName in the
        /// GetPlayerPrefs and SetPlayerPrefs helpers.
        /// </summary>
        SAVEKEY_INITFLAG,                       //初回起動フラグ
        SAVEKEY_SOUND,                          //音関連
        SAVEKEY_RECORDING,                      //動画録画フラグ
        SAVEKEY_TUTORIALFLAG,                   //チュートリアルフラグ
        SAVEKEY_HIGHRECORD,                     //ハイレコード
        SAVEKEY_HIGHT_SCORE,                    //最高得点
        SAVEKEY_NIFTY_OBJECTID,                 //nifty上のオブジェクトID
        SAVEKEY_COUNT_PLAY,                     //プレイ回数
        SAVEKEY_PURCHASE_NOADS,                 //広告無し
        SAVEKEY_REVIEW,                       //お試し版を起動時のフラグ
        SAVEKEY_NAME_REGISTERED,                //登録済みフラグ
        SAVEKEY_FB_FIRST_CONNECT,               //FB初回起動時フラグ
        SAVEKEY_FB_VIEW_FLAG,                   //FBランキングを最初に表示するかどうかフラグ
    }
    #region privateSetVari
    private static Sprite[] bgSprite;

    /// <summary>
    /// NCMB class name shared by every NCMBObject and query below.
    /// </summary>
    public static readonly string NIFTY_DATA_BASE = "PDLFData";

    public enum OS_URL
    {
        IOS,
        ANDROID,
    }
    /// <summary>
    /// Indexed by OS_URL, so IOS is entry 0 and ANDROID entry 1.
    /// </summary>
    public readonly static string[] OsUrl = {
        "https://apps.example/app/sample-game-ios",
        "https://apps.example/app/sample-game-android",
    };
    /// <summary>
    /// Set to true on every InitMethod call; not persisted.
    /// </summary>
    private static bool lastViewRankingIsFB;
    private static bool niftySaveNeed;      //updateで確認する用
    private static string worldName;
    #endregion

    #region ローカル保存用
    private static int hightScore;          //最高点
    #endregion

    #region 非ローカル保存用  全て表示中は保存できるモードにしているNiftyCloudに保存し、ゲーム時の動作高速化を目指す
    /// <summary>
    /// Empty until the first successful SaveNiftyAll; a non-empty value makes the cloud save
    /// methods update that record instead of creating one.
    /// </summary>
    private static string niftyObjectID;    //niftyObjectID
    private static int currentScore;           //今回の得点
    private static int countPlay;             //プレイ回数
    #endregion

    //##################################---- FB初期化用
    private static Facebook.Unity.InitDelegate FBInitDelegate;

    //画面回転制御
    public static void SetScreenOperation(){
		//縦回転のみに設定する。
		Screen.orientation = ScreenOrientation.Portrait;
	}

    public static bool GetLastViewRankingIsFB() { return lastViewRankingIsFB; }
    public static void SetLastViewRankingIsFB(bool set) { lastViewRankingIsFB = set; }

    public static bool GetNiftySaveNeed() { return niftySaveNeed; }
	public static void SetNiftySaveNeed(bool set){niftySaveNeed = set;}

    public static string GetWorldName() { return worldName; }
    public static void SetWorldName(string set)
    {
        worldName = set;
    }

    /// <summary>
    /// Opens whatever GetReviewUrl returns in the system handler.
    /// </summary>
    public static void OpenReviewUrl()
    {
        Application.OpenURL(GetReviewUrl());        
    }
    /// <summary>
    /// サウンドメソッド
    /// </summary>
    //効果音オンオフ切り替え
    public static void ChangeStateSound(){
		//音オンオフ
		if(GetSoundFlag()){
            SingletonMono<SoundManager>.Instance.StopSE();
            SingletonMono<SoundManager>.Instance.StopBGM();
            SetSoundFlag(false);
        }else{
            SetSoundFlag(true);
			SoundPlayBGM(nowBgmTitle);
		}
	}
    /// <summary>
    /// 指定したSEがループ方式だった場合にtrueを返す。
    /// </summary>
    /// <returns></returns>
    public static bool GetLoopBGMFlag(string bgmName)
    {
        bool flag = false;
        int i;

        for (i = 0; i < (int)BGM_TYPE.BGM_MAX; i++)
		{
			if(BGM_TITLE[i].CompareTo(bgmName) == 0){
				break;
			}
		}

		if(i >= LOOP_BGM_NUM){
			flag = true;
		}

		return flag;
	}
	/// <summary>
	/// DeviseBgmPlay関数をもっと使いやすくした関数
	/// </summary>
	public static void SoundPlay(BGM_TYPE type){
		string title = BGM_TITLE[(int)type];

		if((int)type > SE_END_NUM){
			nowBgmTitle = title;
		}

		if(!GetSoundFlag()) return;

		if((int)type > SE_END_NUM){
            SingletonMono<SoundManager>.Instance.PlayBGM(title);
        }else{
            SingletonMono<SoundManager>.Instance.PlaySE(title);
        }
    }

    /// <summary>
    /// Records the title even when muted. An empty title is remembered but not played.
    /// </summary>
    public static void SoundPlayBGM(string title)
    {       
		nowBgmTitle = title;

		if(!GetSoundFlag()) return;

		if(nowBgmTitle.Length == 0) return;

        SingletonMono<SoundManager>.Instance.PlayBGM(title);
    }

    /// <summary>
    /// Clearing the title stops a later ChangeStateSound from restarting this BGM.
    /// </summary>
    public static void SoundStopBGM()
    {
		nowBgmTitle = string.Empty;

        SingletonMono<SoundManager>.Instance.StopBGM();
	}

    public static void SoundStopSE()
    {
        SingletonMono<SoundManager>.Instance.StopSE();
    }

    /// <summary>
    /// 広告削除用便利メソッド
    /// </summary>
    /// <param name="set">bool</param>
    public static void SetNoAds(bool set)
    {
        SetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_PURCHASE_NOADS,set);
    }

    public static bool GetNoAds()
    {
        return GetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_PURCHASE_NOADS);
    }

    //程よいタイミングでインタースティシャルを流してもらうためのメソッド
    //カットインとかチュートリアル画面とかを作ったときに裏でインタースティシャルを流さないように、っていうための処置です
    public static void SendLockNextInterstitial()
    {
        GameObject scene = GetScene();
        scene.SendMessage("LockNextInterstitial");
    }

    //レビュー用URLの取得
    public static string GetReviewUrl()
    {
        return OsUrl[(int)OS_URL.ANDROID];
    }

    //利用規約の同意を管理
    public static bool TermConfirmed
    {
        get
        {
            return PlayerPrefs.GetInt(kTerm, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(kTerm, value ? 1 : 0);
        }
    }

    private static string kTerm = "kTerm";

    /// <summary>
    /// 便利メソッド
    /// </summary>
    public static string GetSceneName(GD_SCENE_NUMBER num){
		int i = (int)num;
		if(i < 0 || i > 5){
			return GD_SCENE_NAME[(int)GD_SCENE_NUMBER.GAMESCENE];
		}
		return GD_SCENE_NAME[(int)num];
	}

	public static void SetNowSceneNumber(GD_SCENE_NUMBER num){
		nowSceneNumber = num;
	}

	public static GD_SCENE_NUMBER GetNowSceneNumber(){
		return nowSceneNumber;
	}

	public static void SetScore(int _score){score = _score;}

	/// <summary>
	/// Negative stored scores are reported as 0.
	/// </summary>
	public static int GetScore(){
		if(score > 0) return score; 
		return 0;
	}

	public static void SetNowSceneMode(GD_SCENE_NUMBER num){
		nowSceneMode = num;
	}

	public static GD_SCENE_NUMBER GetNowSceneMode(){
		return nowSceneMode;
	}

    public static void SetHighRecord(int num){
		highRecord = num;
	}

	public static int GetHighRecord(){
		return highRecord;
	}

    /// <summary>
    /// Needs SetBgSprite (via GlobalHelper.InitBGSprite) to have run first. An index past the end
    /// falls back to the first sprite: with 3 sprites, num 5 returns sprite 0.
    /// </summary>
    public static Sprite GetBgSpriteOne(int num)
    {
        if(num < bgSprite.Length)
        {
            return bgSprite[num];
        }
        else
        {
            return bgSprite[0];
        }
    }

    public static Sprite[] GetBgSprite()
    {
        return bgSprite;
    }

    public static void SetBgSprite(Sprite[] arr)
    {
        bgSprite = arr;
    }
    
    /// <summary>
    /// セーブ・ロードメソッド
    /// </summary>
    
    private static void SetSaveBoolOfNotLocal(SaveKeyType keyType, bool set)
    {
        int setNumber = set ? 1 : 0;
        SetPlayerPrefsInt(keyType, setNumber);
    }
    private static bool GetSaveBoolOfNotLocal(SaveKeyType keyType)
    {
        int setNumber = GetPlayerPrefsInt(keyType);

        return (setNumber != 0);
    }
    //
    public static void SetCurrentScore(int set) { currentScore = set; }
    public static int GetCurrentScore() { return currentScore; }
    /// <summary>
    /// Updates the cached best score and persists it in the same call; GetHightScore reads only the
    /// cache.
    /// </summary>
    public static void SetHightScore(int set)
    {
        hightScore = set;//ローカル
        SetPlayerPrefsInt(SaveKeyType.SAVEKEY_HIGHT_SCORE, hightScore);
    }
    public static int GetHightScore() { return hightScore; }
    public static void SetSoundFlag(bool set) {
        soundFlag = set ? 1 : 0;
        SetPlayerPrefsInt(SaveKeyType.SAVEKEY_SOUND, soundFlag);
    }
    public static bool GetSoundFlag() {
        // Any nonzero soundFlag means sound on in this getter, and SetSoundFlag(true) stores 1.
        return soundFlag != 0;
    }

    //初回起動時のみ実行の場合はここ、
    public static bool InitMethod()
    { 
        // soundFlag set here is overwritten shortly after by InitGameData, which reloads it from
        // the same key.
        if (GetPlayerPrefsInt(SaveKeyType.SAVEKEY_SOUND) == 0)
        {
            print("GlobalData.InitGameData() sound:true");
            soundFlag = GlobalData.SOUND_FLAG_ON;//soundFlag:0
        }
        else
        {
            print("GlobalData.InitGameData() sound:false");
            soundFlag = GlobalData.SOUND_FLAG_OFF;
        }
        highRecord = GetPlayerPrefsInt(SaveKeyType.SAVEKEY_HIGHRECORD, 0);
        // If the SDK is not ready yet, the delegate is kept in a static field and ActivateApp runs
        // from the Init callback.
        if (FB.IsInitialized)
        {
            // If the SDK has been initialized, perform any necessary logic and
            // then immediately call ActivateApp.
            FB.ActivateApp();
        }
        else
        {
            FBInitDelegate = () =>
            {
                FB.ActivateApp();
            };

            FB.Init(FBInitDelegate);

        }
        
        // A missing init key reads as 0, so this branch runs on the first launch only;
        // FirstInitMethod then writes 1.
        if (GetPlayerPrefsInt(SaveKeyType.SAVEKEY_INITFLAG) == 0)
        {
            FirstInitMethod();
            Debug.Log("FirstInitMethod");
        }

		InitGameData();

        // Transient values reset on every launch; niftySaveNeed starts true.
        lastViewRankingIsFB = true;
        niftySaveNeed = true;
        worldName = string.Empty;

        return true;
    }

	//初回起動時の初期化処理
	public static void FirstInitMethod(){

        SetPlayerPrefsInt(SaveKeyType.SAVEKEY_INITFLAG, 1);

        SetHightScore(0);
        SetCountPlay(0);
        SetNameRegistered(false);
        SetFBFirstConnect(false);
        SetFBViewFlag(false);

        //ゲームでの保存データであるハイレコードや
        //エブリプレイやフェイスブックの初期処理がここ
        SetRecordFlag(Everyplay.IsSupported());
        SetSoundFlag(true);

        Debug.Log("FirstInitMethod");

        if (FB.IsLoggedIn)
        {
            FB.LogOut();
        }
        
    }

    //設定の初期化
    public static void InitGameData()
    {
		Debug.Log("InitGameData");
		//ゲームでの保存データであるハイレコードや
		//エブリプレイやフェイスブックの初期処理がここ
		soundFlag = GetPlayerPrefsInt(SaveKeyType.SAVEKEY_SOUND, 0);

        niftyObjectID = GetPlayerPrefsString(SaveKeyType.SAVEKEY_NIFTY_OBJECTID);
        hightScore = GetPlayerPrefsInt(SaveKeyType.SAVEKEY_HIGHT_SCORE);
        countPlay = GetPlayerPrefsInt(SaveKeyType.SAVEKEY_COUNT_PLAY);

        recordFlag = GetPlayerPrefsInt(SaveKeyType.SAVEKEY_RECORDING);
        
    }

    //ゲームオーバー時の初期化処理
    public static void GameOverMethod(int nowScore){

		SoundStopBGM();

        if (nowScore > highRecord) {
			highRecord = nowScore;
			SetPlayerPrefsInt(SaveKeyType.SAVEKEY_HIGHRECORD, highRecord);
		}
    }

    #region 非ローカルセーブ等系
    //--------------------------非ローカルセーブ等系
    //名前登録
    public static void SetNameRegistered(bool set) { SetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_NAME_REGISTERED, set); }

    //facebook初回操作
    public static void SetFBFirstConnect(bool set) { SetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_FB_FIRST_CONNECT, set); }
    public static bool GetFBFirstConnect() { return GetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_FB_FIRST_CONNECT); }

    
    public static bool GetNameRegistered() { return GetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_NAME_REGISTERED); }
    /// <summary>
    /// Thin PlayerPrefs wrappers whose key is SavekeyName at the enum's position; the getters
    /// return the given default when the key is absent.
    /// </summary>
    public static int GetPlayerPrefsInt(SaveKeyType type, int num = 0) { return PlayerPrefs.GetInt(SavekeyName[(int)type], num); }
    public static void SetPlayerPrefsInt(SaveKeyType type, int num) { PlayerPrefs.SetInt(SavekeyName[(int)type], num); }
    public static string GetPlayerPrefsString(SaveKeyType type, string st = "") { return PlayerPrefs.GetString(SavekeyName[(int)type], st); }
    public static void SetPlayerPrefsString(SaveKeyType type, string st) { PlayerPrefs.SetString(SavekeyName[(int)type], st); }

    public static float GetPlayerPrefsFloat(SaveKeyType type, float st = 0) { return PlayerPrefs.GetFloat(SavekeyName[(int)type], st); }
    static void SetPlayerPrefsFloat(SaveKeyType type, float st) { PlayerPrefs.SetFloat(SavekeyName[(int)type], st); }

    /// <summary>
    /// Keeps the cache and PlayerPrefs in step so the record ID survives restarts.
    /// </summary>
    public static void SetNiftyObjectId(string set)
    {
        niftyObjectID = set;
        SetPlayerPrefsString(SaveKeyType.SAVEKEY_NIFTY_OBJECTID, niftyObjectID);
    }
    public static string GetNiftyObjectId() { return niftyObjectID; }
    #endregion

    #region　ゲーム進行で変化しないものはgameControllerで使用
    /// <summary>
    /// Uses GameObject.Find, which returns null when no active GameMain object exists; GetCanvas
    /// dereferences the Canvas child directly.
    /// </summary>
    public static GameObject GetScene()
    {
        return GameObject.Find("GameMain");
    }
    public static Transform GetCanvas()
    {
        return GameObject.Find("GameMain/Canvas").transform;
    }
    #endregion
    #region FB動画録画用
    public static void SetRecordFlag(bool set) {
        recordFlag = set ? 1 : 0;
        SetPlayerPrefsInt(SaveKeyType.SAVEKEY_RECORDING, recordFlag);
    }
    public static bool GetRecordFlag()
    {
        return recordFlag != 0;
    }
    #endregion
    #region 広告ボタン表示用
    public static void SetFBViewFlag(bool set) { SetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_FB_VIEW_FLAG, set); }
    public static bool GetFBViewFlag() { return GetSaveBoolOfNotLocal(SaveKeyType.SAVEKEY_FB_VIEW_FLAG); }
    #endregion
    public static void SetCountPlay(int set)
    {
        countPlay = set;
        SetPlayerPrefsInt(SaveKeyType.SAVEKEY_COUNT_PLAY, countPlay);
    }
    /// <summary>
    /// niftyCloudに保存されるはず
    /// </summary>
    public static int GetCountPlay() { return countPlay; }

    /// <summary>
    /// With a stored object ID, the object is pointed at that record and a fetch is started.
    /// Without one, empty FaceBookID and UserName fields are set so the new record has them.
    /// Language, play count and best score are written in both cases, and a successful save stores
    /// the object ID the server returns.
    /// </summary>
    public static void SaveNiftyAll()
    {
        Debug.Log("Save info to nifty");
        NCMBObject thisObj = new NCMBObject(NIFTY_DATA_BASE);
        if (niftyObjectID.Length > 0)
        {
            thisObj.ObjectId = niftyObjectID;
            thisObj.FetchAsync(delegate (NCMBException e)
            {
                if (e != null)
                {
                    //読み込みに失敗した時
                }
                else
                {
                    //読み込みに成功した時

                }
            });
        }
        else
        {
            thisObj["FaceBookID"] = string.Empty;
            thisObj["UserName"] = string.Empty;
        }
        thisObj["Language"] = LanguageManager.GetLanguage();
        thisObj["CountPlay"] = GetCountPlay();
        thisObj["HightScore"] = GetHightScore();
        thisObj.SaveAsync(delegate (NCMBException e)
        {
            if (e != null)
            {
                //保存に失敗した場合の処理
            }
            else
            {
                //保存に成功した場合の処理
                SetNiftyObjectId(thisObj.ObjectId);
            }
        });
    }
    /// <summary>
    /// Without a record, this starts SaveNiftyAll to create one, shows the connection error dialog
    /// and returns without saving the name. With a record, the name is saved, and on success the
    /// name-registered flag and world name are set; a failed fetch or save shows the same error
    /// dialog.
    /// </summary>
    public static void SaveNiftyUserName(string userName)
    {        
        NCMBObject thisObj = new NCMBObject(NIFTY_DATA_BASE);
        if (niftyObjectID.Length > 0)
        {
            thisObj.ObjectId = niftyObjectID;
            thisObj.FetchAsync(delegate (NCMBException e)
            {
                if (e != null)
                {
                    //読み込みに失敗した時
                    DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.ConnectError), false, string.Empty);
                }
                else
                {
                    //読み込みに成功した時

                }
            });
        }
        else
        {
            SaveNiftyAll();
            DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.ConnectError), false, string.Empty);
            return;
        }
        thisObj["UserName"] = userName;
        thisObj.SaveAsync(delegate (NCMBException e)
        {
            if (e != null)
            {
                //保存に失敗した場合の処理
                DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.ConnectError), false, string.Empty);
            }
            else
            {
                //保存に成功した場合の処理
                SetNameRegistered(true);
                SetWorldName(userName);
            }
        });
    }
    public static void SaveNiftyFaceBookId(string faceBookId)
    {
        // An empty ID is ignored.
        if (faceBookId.Length == 0){ 
            return;
        }
        NCMBObject thisObj = new NCMBObject(NIFTY_DATA_BASE);
        if (niftyObjectID.Length > 0)
        {
            thisObj.ObjectId = niftyObjectID;
            thisObj.FetchAsync(delegate (NCMBException e)
            {
                if (e != null)
                {
                    //読み込みに失敗した時
                }
                else
                {
                    //読み込みに成功した時
                }
            });
        }
        else
        {
            // No record yet: only a full save is started, and the Facebook ID is not written
            // during this call.
            SaveNiftyAll();
            return;
        }

        //簡易認証用に使われているかをチェック
        NCMBQuery<NCMBObject> findQuery = new NCMBQuery<NCMBObject>(NIFTY_DATA_BASE);
        findQuery.WhereEqualTo("FaceBookID", faceBookId);
        findQuery.FindAsync(delegate(List<NCMBObject> objList, NCMBException e)
        {
            if (e != null)
            {
                //検索失敗時の処理
            }
            else
            {
                for (int i = 0; i < objList.Count;i++ )
                {
                    if (objList[i].ObjectId != niftyObjectID)
                    {
                        NCMBObject tmpThisObj = new NCMBObject(NIFTY_DATA_BASE);
                        tmpThisObj.ObjectId = objList[i].ObjectId;
                        tmpThisObj.FetchAsync();
                        tmpThisObj["FaceBookID"] = string.Empty;
                        tmpThisObj.SaveAsync();
                    }
                }
            }
        });

        // Set on this player's record independently of the query above; the save callback takes no
        // action on either outcome.
        thisObj["FaceBookID"] = faceBookId;
        thisObj.SaveAsync(delegate (NCMBException e)
        {
            if (e != null)
            {
                //保存に失敗した場合の処理
            }
            else
            {
                //保存に成功した場合の処理
            }
        });
    }

    /// <summary>
    /// Does nothing when no-ads is set or a banner already exists; otherwise creates a smart banner
    /// at the bottom and loads one request.
    /// </summary>
    public static void RequestBanner()
    {
        if (GetNoAds())
        {            
            return;
        }

        //ad unit 端末用
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        //変数bannerViewがnullときだけAdViewを用意する
        if (bannerView == null)
        {
            //AdView
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            
            //AdRequestの作成
            AdRequest.Builder requestBuilder = new AdRequest.Builder();

            bannerView.LoadAd(requestBuilder.Build());
        }
    }
}
