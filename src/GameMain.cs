/*
 * Runs the game scene: title, play and game-over layouts, the tap loop, scoring, effects, pausing
 * and Chartboost interstitials. TapDisplay reads the pendulum's z angle and the pointer's side and
 * hands them to CircleState.CheckRotation, which calls back into SuccessTap or FailTap and then
 * CallPointerChangeFromPlate. The static nowGameMode gates both tapping and pendulum motion.
 * GlobalData holds the scene mode, UI type, ad flag and save flag that these steps read and set.
 * Start and retry set the game UI type before InitGameMode or a scene reload, and a failed tap
 * leads through StartGameOverAnime to the game-over layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using Facebook.Unity;

using UnityEngine;
using UnityEngine.UI;

public class GameMain : MainBase
{
	//==================================================
	//========Const ByDesign
	enum TapEventType
	{
		/// <summary>
		/// These numbers are the ints ClickEventScene switches on; values with no case there, such
		/// as the sound, menu-close and debug ones, fall to the default branch and do nothing.
		/// </summary>
		EVENT_NON              = 0,
		EVENT_SNS_FB           = 10,
		EVEN_RANKING_FB        = 11,

		EVENT_SOUNDON          = 50,
		EVENT_SOUNDOFF         = 51,

		EVENT_START            = 301,
		EVENT_RETRY            = 302,

		EVENT_MENU             = 102,
		EVENT_MENU_CLOSE       = 108,
		EVENT_MOREGAME         = 110,

		EVENT_DEBUG_RETRY      = 1100
	};

	enum MainObjectType 
    {
		/// <summary>
		/// Each value indexes m_gameMainObject, so the serialized array must list its objects in
		/// this order and hold at least 18 entries.
		/// </summary>
		TITLE_SET  = 0,
		LOGO            = 1,
		SNS_FB_RANKING  = 2,
        SNS_FB_LIKE     = 3,
		COPY            = 4,
		GAME_SET        = 5,
        FURIKO          = 6,
		MAINPLATE       = 7,
		POINTER         = 8,
        NOWSCORE_FONT   = 9,
        COUNT_WINDOW    = 10,
        RECORD_FONT     = 11,
        RECORD_DATA     = 12,
        TUTORIAL_TEXT   = 13,
        GAMEOVER_BG     = 14,
        RETRY_BUTTON    = 15,
        RATING         = 16,
        NO_ADS          = 17,
    };

	enum GameModeType
    {		
		/// <summary>
		/// Held in the static nowGameMode, which TapDisplay, Update and ChangePauseMode read; PAUSE
		/// and COUNTER block both taps and pendulum motion.
		/// </summary>
		INIT          = 0,
		GAME          = 1,
		STOP          = 2,
        PAUSE         = 3,
        COUNTER       = 4,
        GAMEOVER      = 5,
    };
	//==================================================

	//メインオブジェクト
	[SerializeField] public GameObject[] m_gameMainObject;	
	[SerializeField] public GameObject m_windowBack = null;

    /// <summary>
    /// Parent for the sub circles created on partial hits.
    /// </summary>
    [SerializeField] public GameObject circleParent;
    [SerializeField] public GameObject m_bg;
    [SerializeField] public GameObject m_bgFade;

    [SerializeField] public GameObject m_AdGuard;

    /// <summary>
    /// Instantiated once per partial hit in SuccessTap.
    /// </summary>
    [SerializeField] public GameObject circlePrefab = null;
    /// <summary>
    /// tapAnime1Prefab plays on a partial hit and tapAnime2Prefab on a great one; both are placed
    /// at the pendulum weight.
    /// </summary>
    [SerializeField] public GameObject tapAnime1Prefab = null;
    [SerializeField] public GameObject tapAnime2Prefab = null;
    [SerializeField] public GameObject hazureAnimePrefab = null;
    [SerializeField] public GameObject effectParent;

    [SerializeField] public GameObject hazureParent;

    /// <summary>
    /// Both share buttons are hidden in Awake and at each start or retry, and shown by the
    /// game-over layout.
    /// </summary>
    [SerializeField] public GameObject movieShareBtn;
    [SerializeField] public GameObject screenShotShareBtn;

    /// <summary>
    /// Activated on retry only.
    /// </summary>
    [SerializeField] public GameObject disableClicked;

    /// <summary>
    /// Created on the first SuccessTap.
    /// </summary>
    public List<GameObject> m_subCircle = null;

    //モード
    static GameModeType nowGameMode =  GameModeType.GAME;

    //自分で叩いた数
    private int tapCount = 0;

    //全体での得点数
    public int nowScore = 0;

    //叩いた後の待機
    private const float NOTOUCH_TIMER = 0.200f;
    /// <summary>
    /// Set to NOTOUCH_TIMER after each accepted tap and counted down in Update. TapDisplay ignores
    /// taps while it is above zero, so a second tap within 0.2 seconds is dropped.
    /// </summary>
    private float noTouchCounter = 0.0f;

    //ポーズの時に止まる
    private const bool GAME_PAUSE_ON = true;
    private const bool GAME_PAUSE_OFF = false;

	//======================================================

    //バナー系の非表示、表示
	#region [EventCallBack]
    #region [ChartBoostDelegate]
    private void OnEnable()
    {
        // Each Chartboost interstitial callback below only sets GlobalData.isShowingAds, which
        // ClickEventScene checks before start or retry. Every handler added here is removed in
        // OnDisable, so enabling the object again does not add it twice.
        ChartboostSDK.Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial += didClickInterstitial;
    }

    private void OnDisable()
    {
        ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
        ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
        ChartboostSDK.Chartboost.didClickInterstitial -= didClickInterstitial;
        ChartboostSDK.Chartboost.shouldDisplayInterstitial -= shouldDisplayInterstitial;
        ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
    }

    /// <summary>
    /// Returning true lets the interstitial show, and the flag is raised before display is
    /// reported.
    /// </summary>
    private bool shouldDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        GlobalData.isShowingAds = true;
        return true;
    }

    void didDisplayInterstitial(ChartboostSDK.CBLocation location)
    {
        GlobalData.isShowingAds = true;
    }

    void didDismissInterstitial(ChartboostSDK.CBLocation location)
    {
        // Dismiss, close and click all clear the flag, so start and retry work again.
        GlobalData.isShowingAds = false;
    }
    void didCloseInterstitial(ChartboostSDK.CBLocation location)
    {
        GlobalData.isShowingAds = false;
    }
    void didClickInterstitial(ChartboostSDK.CBLocation location)
    {
        GlobalData.isShowingAds = false;
    }
    #endregion


    private void Awake()
    {
        // A true result from GlobalData.InitMethod marks nextFrameAdInterStitial, the same flag
        // the game-over layout sets.
        if (GlobalData.InitMethod())
        {
            this.nextFrameAdInterStitial = true;
        }
        this.movieShareBtn.SetActive(false);
        this.screenShotShareBtn.SetActive(false);
    }

    void Start() {
        // Pendulum motion is allowed again on each scene load, undoing the stop from FailTap.
        GlobalData.isCanMovePendulum = true;

        Input.multiTouchEnabled = false;
        GlobalData.SoundStopBGM();
        UseCBManager.StartUpChartBoost();

        // SaveEndlessScore only raises this flag on a new high score; the Nifty save itself runs
        // here at the next scene start, and the flag is then cleared.
        if (GlobalData.GetNiftySaveNeed())
        {
            Debug.Log("=====GetNiftySaveNeed=====");
            GlobalData.SaveNiftyAll();
            GlobalData.SetNiftySaveNeed(false);
        }

        //振り子の色
        int[] color = GlobalHelper.GetNowColor(0);
        // The opening arc is 120 degrees wide.
        this.m_gameMainObject[(int)MainObjectType.MAINPLATE].GetComponent<CircleState>().CreateMainPlate(120, color);

        // Score and tap count restart at zero on every load, which is why both background lookups
        // below pass 0.
        tapCount = 0;
        nowScore = 0;

        //背景
        m_bg.GetComponent<BackGround>().SetBgColor(GlobalHelper.GetNowBGColor(this.nowScore));

        //背景画像
        GlobalHelper.InitBGSprite();

        int spriteNum = GlobalHelper.GetBGSpriteNum(this.nowScore);
        m_bg.GetComponent<BackGround>().SetBgSprite(GlobalData.GetBgSpriteOne(spriteNum), spriteNum);

        m_bgFade.GetComponent<BackGround>().SetBgSprite(GlobalData.GetBgSpriteOne(spriteNum),spriteNum);

		//記録関連
		this.m_gameMainObject[(int)MainObjectType.RECORD_FONT].GetComponent<FontSprite>().SetFontObject(GlobalData.GetHighRecord().ToString());
		
        // After a retry reload the scene mode is already GAMESCENE, so play starts straight away;
        // otherwise the layout waits for EVENT_START.
        if (GlobalData.GetNowSceneMode() == GlobalData.GD_SCENE_NUMBER.GAMESCENE)
		{
            Debug.Log("GetNowSceneMode: " +GlobalData.GetNowSceneMode());
            InitGameMode();
        }

        // Cleared on load so that a flag left by an earlier ad cannot block start or retry.
        GlobalData.isShowingAds = false; 
    }


    #region [Update]

    void Update()
    {
        float tmpDeltaTime = Time.deltaTime;

        // Counts down the tap cooldown; it may fall a little below zero, which TapDisplay treats
        // the same as zero.
        if (noTouchCounter > 0.0f)
        { noTouchCounter -= tmpDeltaTime; }

        // The pendulum swings in GAME, INIT and GAMEOVER but not in PAUSE or COUNTER. It also
        // needs isCanMovePendulum, which FailTap clears, and an active FURIKO object, which the
        // game-over layout deactivates.
        if (nowGameMode == GameModeType.GAME || nowGameMode == GameModeType.INIT || nowGameMode == GameModeType.GAMEOVER)
        {
            if (GlobalData.isCanMovePendulum && m_gameMainObject[(int)MainObjectType.FURIKO].activeSelf)
            {
                m_gameMainObject[(int)MainObjectType.FURIKO].GetComponent<PendulumSwing>().MovePendulum(tmpDeltaTime);
            }
        }
    }
    #endregion

	#region [ChangeScene]
	
	void CloseScene() {
	}
	
	void MoveScene(GlobalData.GD_SCENE_NUMBER num)
	{
		// CloseScene is empty, so this only loads the scene through GlobalHelper.
		CloseScene();
		GlobalHelper.LoadScene(num);
	}
	//===========
	
	void InitGameMode() {
        // BGM starts only when the mode is already GAME.
        if (nowGameMode == GameModeType.GAME)
        {
            GlobalData.SoundPlay(GlobalData.BGM_TYPE.BGM_MAIN01);
        }

        // Relies on _currUITYPE having been set before; the score text shows 0 after a load, and
        // the plate colour follows tapCount.
        ChangeUIType(GlobalData._currUITYPE);
        // Every round starts with the pointer on the plate's left edge.
        CallPointerChange(GameSetting.ROOT_DIRECTION_TYPE.LEFT);
        m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].GetComponent<FontSprite>().SetFontObject(nowScore.ToString());
        m_gameMainObject[(int)MainObjectType.MAINPLATE].GetComponent<BackGround>().SetBgColor(GlobalHelper.GetNowColor(tapCount));
    }

    private void SaveEndlessScore(int saveScore)
    {
        // The play count rises at every game over. The high score is replaced, and a Nifty save
        // scheduled, only on a strictly higher score, so 10 against a best of 10 saves nothing.
        GlobalData.SetCountPlay(GlobalData.GetCountPlay() + 1);

        if (saveScore <= GlobalData.GetHightScore())
        {
            return;
        }

        Debug.Log("save hight Score");

        GlobalData.SetHightScore(saveScore);
        GlobalData.SetNiftySaveNeed(true);

        
    }

	//=============================================================
	public void ClickEventScene(int eventType) {
		switch (eventType) {
			// Opens the Facebook entry of GameSetting.URL_PASS.
			case (int)TapEventType.EVENT_SNS_FB:
				{
                    SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);	
					Application.OpenURL(GameSetting.URL_PASS[(int)GameSetting.URL_TYPE.FACEBOOK]);
				}
                break;

			case (int)TapEventType.EVENT_MOREGAME:
				{
                    SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
					Application.OpenURL(GameSetting.URL_PASS[(int)GameSetting.URL_TYPE.APP_LIST]);
				}
                break;

            // Only plays the enter sound.
            case (int)TapEventType.EVEN_RANKING_FB:
                {
                    SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
                }
                break;

			case (int)TapEventType.EVENT_START:
			case (int)TapEventType.EVENT_RETRY:
				{
                    // While an interstitial is up, break leaves the switch, and the tap does
                    // nothing beyond the log at the end.
                    if(GlobalData.isShowingAds)
                    {
                        break;
                    }
                    if (eventType == (int)TapEventType.EVENT_RETRY)
                    {
                        // Enabled before the scene reload that retry triggers.
                        this.disableClicked.SetActive(true);
                        Debug.LogError("zo");
                    }
                    SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_START);
                    // Must be GAME before InitGameMode or the reload, since InitGameMode plays BGM
                    // only in GAME and TapDisplay accepts taps only in GAME.
                    nowGameMode = GameModeType.GAME;
                    this.movieShareBtn.SetActive(false);
                    this.screenShotShareBtn.SetActive(false);
                    // If play was already the scene mode, the scene is reloaded to reset all
                    // objects. Otherwise this is the first start from the title, and the UI is
                    // switched in place. Either way the game UI type is set first, for InitGameMode.
                    GlobalData._currUITYPE = GlobalData.UITYPE_GAME;
                    if(GlobalData.GetNowSceneMode() == GlobalData.GD_SCENE_NUMBER.GAMESCENE) {
                        MoveScene(GlobalData.GD_SCENE_NUMBER.GAMESCENE);
                    }else{
                        GlobalData.SetNowSceneMode(GlobalData.GD_SCENE_NUMBER.GAMESCENE);
                        InitGameMode();
                    }
                    // Everyplay recording starts only when the record flag is set and is capped at
                    // 5 minutes; the game-over layout stops it.
                    if(GlobalData.GetRecordFlag()){
                        Everyplay.SetMaxRecordingMinutesLength(5);
                        Everyplay.StartRecording();
                    }
                }
                break;

			// Menu taps do nothing.
			case (int)TapEventType.EVENT_MENU:
				{
				}
				break;

			default:
				break;
		}

		Debug.Log("mode: " + nowGameMode);
	}

    //======================================= 叩いたあと
	//ターンチェンジ
    public void TapDisplay()
    {
        // Taps count only in GAME and outside the cooldown, so taps during a pause, the countdown
        // or game over are dropped.
        if (nowGameMode != GameModeType.GAME || noTouchCounter > 0.0f)
        {
            return;
        }

        // The z part of the pendulum's rotation is the angle CheckRotation compares with the plate
        // edges.
        Vector3 subP = m_gameMainObject[(int)MainObjectType.FURIKO].GetComponent<PendulumSwing>().GetPendulumRotation();

        Debug.Log("TapDisplay: " + m_gameMainObject[(int)MainObjectType.FURIKO].GetComponent<PendulumSwing>().GetRotateState());
        m_gameMainObject[(int)MainObjectType.MAINPLATE].GetComponent<CircleState>().CheckRotation(subP.z, m_gameMainObject[(int)MainObjectType.POINTER].GetComponent<PendulumPointer>().GetNowDirect());

        // The cooldown starts after misses as well.
        noTouchCounter = NOTOUCH_TIMER;
    }

    //成功(成功した時に、最も投げたモノを出す、新しいサブプレートの座標、サブプレートの大きさ、振り子の位置)
    public void SuccessTap(int subSize, int subOrigin)
    {
        if (null == m_subCircle)
        {
            m_subCircle = new List<GameObject>();
        }
        
        //色
        int[] nextColor = GlobalHelper.GetNowColor(this.tapCount);

        //得点
        this.ScoreUp(1);

        //得点設定
        m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].GetComponent<FontSprite>().SetFontObject(this.nowScore.ToString());

        // nextColor was read before ScoreUp, so the sub circle keeps the colour from before the
        // tap while the plate and background move on. From a tapCount of 0, the sub circle uses
        // colour 0 and the plate changes to colour 1. A subSize of 0 marks a great hit.
        if (subSize == 0)
        {
            SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_GREAT);
        }
        else
        {
            SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_GOOD);
            // The sub circle receives this object, its width, colour and origin angle; SetParent
            // with false keeps its local values under circleParent.
            GameObject subCircle = Instantiate(circlePrefab);

            subCircle.GetComponent<SubCircle>().SetSubCircle(this.gameObject, subSize, nextColor, subOrigin);
            subCircle.transform.SetParent(circleParent.transform, false);
            subCircle.SetActive(true);
        }

        //背景色変更
        m_gameMainObject[(int)MainObjectType.MAINPLATE].GetComponent<BackGround>().StartChangeColor(GlobalHelper.GetNowColor(this.tapCount));

        m_bg.GetComponent<BackGround>().StartChangeColor(GlobalHelper.GetNowBGColor(this.tapCount));

        // Fires the hide trigger on every success from a score of 4 on; ChangeUIType uses the same
        // threshold of 4 on the high record to hide the tutorial from the start.
        if(nowScore >= 4){
            m_gameMainObject[(int)MainObjectType.TUTORIAL_TEXT].GetComponent<Animator>().SetTrigger("deleteText");
        }

        //TAPアニメスタート
        if (subSize == 0)
        {
            this.StartGreatTapAnime();
        }
        else
        {
            this.StartTapAnime();
        }

        // The background image is chosen by score, after ScoreUp has raised it.
        int spriteNum = GlobalHelper.GetBGSpriteNum(this.nowScore);
        m_bgFade.GetComponent<BackGround>().StartChangeImage(GlobalData.GetBgSpriteOne(spriteNum), spriteNum);
    }

    //失敗(ゲームオーバーに飛ばす)
    public void FailTap()
    {
        //振り子の移動を止める
        GlobalData.isCanMovePendulum = false;
        // Pendulum motion was stopped just before, so the swing stays at the missed angle while
        // the miss effect and game-over sequence run.
        SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_MISS);
        StartHazureTapAnime();
        StartGameOverAnime();
    }

    public void StartGameOverAnime()
    {
        // GAMEOVER blocks further taps. The Animator trigger starts the game-over animation, and
        // the score is stored and checked against the high score.
        nowGameMode = GameModeType.GAMEOVER;
        base.gameObject.GetComponent<Animator>().SetTrigger("goGameOver");
        GlobalData.GameOverMethod(this.nowScore);
        GlobalData.SetCurrentScore(this.nowScore);
        this.SaveEndlessScore(this.nowScore);
    }

    /// <summary>
    /// Applies whatever _currUITYPE holds, which is why CallEndFailAnime sets UITYPE_GAMEOVER
    /// first.
    /// </summary>
    public void CallEndGameOverAnime()
    {
        this.ChangeUIType(GlobalData._currUITYPE);
        // An interstitial is tried here directly, at the GameOver location.
        this.ShowAdInterStitial(ChartboostSDK.CBLocation.GameOver);
        GlobalData.SetScore(this.nowScore);
    }

    public void CallEndFailAnime()
    {
        GlobalData._currUITYPE = GlobalData.UITYPE_GAMEOVER;
        this.CallEndGameOverAnime();
    }

    /// <summary>
    /// Three layouts: UITYPE_GAME, UITYPE_GAMEOVER, and any other value, which gives the title
    /// layout with logo, SNS buttons and the record below centre.
    /// </summary>
    public void ChangeUIType(int type)
    {
        Debug.Log("ChangeUIType: " + type);
        if (GlobalData.UITYPE_GAME == type)
        {

            // The screen is kept awake only during play; the other two layouts return to the
            // system setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep; 
            
            m_gameMainObject[(int)MainObjectType.GAME_SET].SetActive(true);
            m_gameMainObject[(int)MainObjectType.TITLE_SET].SetActive(false);
            m_gameMainObject[(int)MainObjectType.LOGO].SetActive(false);
            m_gameMainObject[(int)MainObjectType.RECORD_DATA].SetActive(false);
            m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].SetActive(true);
            m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].transform.localPosition = new Vector3(
            0,
            360,
            0);
            
            m_gameMainObject[(int)MainObjectType.POINTER].SetActive(true);
            m_gameMainObject[(int)MainObjectType.POINTER].transform.localPosition = new Vector3(
            0,
            290,
            0);

            //tutotial
            if(GlobalData.GetHighRecord() >= 4){
                m_gameMainObject[(int)MainObjectType.TUTORIAL_TEXT].SetActive(false);
            }else{
                // With a high record under 4, the tutorial shows two messages joined by a blank
                // line; from 4 on it stays hidden.
                m_gameMainObject[(int)MainObjectType.TUTORIAL_TEXT].SetActive(true);
                Text tutorialText = m_gameMainObject[(int)MainObjectType.TUTORIAL_TEXT].transform.GetComponentInChildren<Text>();
                if(tutorialText != null){

                    tutorialText.text = LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Tutorial_1) + "\n\n" + LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.Tutorial_2);
                }
            }  
            m_gameMainObject[(int)MainObjectType.GAMEOVER_BG].SetActive(false);
            // Resets the game-over background to fully transparent white.
            m_gameMainObject[(int)MainObjectType.GAMEOVER_BG].GetComponent<Image>().color = new Color(1f,1,1,0);
            m_gameMainObject[(int)MainObjectType.RETRY_BUTTON].SetActive(false);
        }
        else if (GlobalData.UITYPE_GAMEOVER == type)
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting; 
            
            m_gameMainObject[(int)MainObjectType.GAME_SET].SetActive(false);
            m_gameMainObject[(int)MainObjectType.TITLE_SET].SetActive(true);
            m_gameMainObject[(int)MainObjectType.LOGO].SetActive(false);
            
            // Pendulum, plate and pointer are deactivated, which also stops the pendulum branch in
            // Update.
            m_gameMainObject[(int)MainObjectType.FURIKO].SetActive(false);
            m_gameMainObject[(int)MainObjectType.MAINPLATE].SetActive(false);
            m_gameMainObject[(int)MainObjectType.POINTER].SetActive(false);
            m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].SetActive(true);
            m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].transform.localPosition = new Vector3(
            0,
            360,
            0);
            
            m_gameMainObject[(int)MainObjectType.RECORD_DATA].SetActive(true);
            m_gameMainObject[(int)MainObjectType.RECORD_DATA].transform.localPosition = new Vector3(
            0,
            160,
            0);
            // The record font and record data both show the current high record.
            m_gameMainObject[(int)MainObjectType.RECORD_FONT].GetComponent<FontSprite>().SetFontObject(GlobalData.GetHighRecord().ToString());
            m_gameMainObject[(int)MainObjectType.RECORD_DATA].GetComponent<RecordText>().SetRecordData(GlobalData.GetHighRecord());

            m_gameMainObject[(int)MainObjectType.TUTORIAL_TEXT].SetActive(false);

            m_gameMainObject[(int)MainObjectType.GAMEOVER_BG].SetActive(true);
            m_gameMainObject[(int)MainObjectType.RETRY_BUTTON].SetActive(true);
            m_gameMainObject[(int)MainObjectType.COPY].SetActive(false);
            // The pointer is parked at x 1000 instead of its play position at x 0.
            m_gameMainObject[(int)MainObjectType.POINTER].transform.localPosition = new Vector3(
            1000,
            290,
            0);

            // The movie share button needs the record flag, while the screenshot button always
            // shows.
            if(GlobalData.GetRecordFlag()){
                movieShareBtn.SetActive(true);
            }
            screenShotShareBtn.SetActive(true);

            // Recording is stopped whether it is running or paused.
            if(Everyplay.IsRecording() || Everyplay.IsPaused()){
                Everyplay.StopRecording();
            }
            this.nextFrameAdInterStitial = true;
        }
        else
        {
            Screen.sleepTimeout = SleepTimeout.SystemSetting; 
            
            m_gameMainObject[(int)MainObjectType.GAME_SET].SetActive(false);
            m_gameMainObject[(int)MainObjectType.TITLE_SET].SetActive(true);
            m_gameMainObject[(int)MainObjectType.LOGO].SetActive(true);
            
            m_gameMainObject[(int)MainObjectType.NOWSCORE_FONT].SetActive(false);

            m_gameMainObject[(int)MainObjectType.POINTER].SetActive(false);


            m_gameMainObject[(int)MainObjectType.RECORD_DATA].SetActive(true);
            m_gameMainObject[(int)MainObjectType.RECORD_DATA].transform.localPosition = new Vector3(
            0,
            -160,
            0);
            m_gameMainObject[(int)MainObjectType.RECORD_FONT].GetComponent<FontSprite>().SetFontObject(GlobalData.GetHighRecord().ToString());
            m_gameMainObject[(int)MainObjectType.RECORD_DATA].GetComponent<RecordText>().SetRecordData(GlobalData.GetHighRecord());

            m_gameMainObject[(int)MainObjectType.TUTORIAL_TEXT].SetActive(false);
        
            m_gameMainObject[(int)MainObjectType.GAMEOVER_BG].SetActive(false);
            m_gameMainObject[(int)MainObjectType.GAMEOVER_BG].GetComponent<Image>().color = new Color(1f,1,1,0);
            m_gameMainObject[(int)MainObjectType.RETRY_BUTTON].SetActive(false);
            m_gameMainObject[(int)MainObjectType.SNS_FB_RANKING].SetActive(true);
            m_gameMainObject[(int)MainObjectType.SNS_FB_LIKE].SetActive(true);
            m_gameMainObject[(int)MainObjectType.COPY].SetActive(true);
            
            m_gameMainObject[(int)MainObjectType.POINTER].transform.localPosition = new Vector3(
            1000,
            290,
            0);
        }
    }
    #endregion


    #region [CoRoutine]
    /// <summary>
    /// Waits the given seconds, then calls callback with true if one was given; as an IEnumerator
    /// it only waits when run through StartCoroutine.
    /// </summary>
    private IEnumerator Waiting(float time, System.Action<bool> callback = null)
    {
        yield return new WaitForSeconds(time);

        if (callback != null)
        {
            callback(true);
        }
    }
    #endregion

    //=============================
    //subCircle
    public void EndSubCircleMove(GameObject obj)
    {
        // Destroys the finished sub circle handed back to this object.
        Destroy(obj);
    }

    public void CallPointerChange(GameSetting.ROOT_DIRECTION_TYPE dir)
    {
        // Rotates the pointer to the plate's edge for the given side and stores that side for the
        // next CheckRotation.
        int pAngle = 0;

        if (dir == GameSetting.ROOT_DIRECTION_TYPE.LEFT)
        {
            pAngle = m_gameMainObject[(int)MainObjectType.MAINPLATE].GetComponent<CircleState>().GetLeftAngle();
        }
        else
        {
            pAngle = m_gameMainObject[(int)MainObjectType.MAINPLATE].GetComponent<CircleState>().GetRightAngle();
        }

        m_gameMainObject[(int)MainObjectType.POINTER].GetComponent<PendulumPointer>().SetPendulumAngle(pAngle);
        m_gameMainObject[(int)MainObjectType.POINTER].GetComponent<PendulumPointer>().SetNowDirect(dir);
    }

    public void CallPointerChangeFromPlate()
    {
        // Switches to the other side after each tap that did not fail, so taps alternate between
        // the two edges.
        GameSetting.ROOT_DIRECTION_TYPE nowS = m_gameMainObject[(int)MainObjectType.POINTER].GetComponent<PendulumPointer>().GetNowDirect();
        if (nowS == GameSetting.ROOT_DIRECTION_TYPE.LEFT)
        {
            this.CallPointerChange(GameSetting.ROOT_DIRECTION_TYPE.RIGHT);
        }
        else
        {
            this.CallPointerChange(GameSetting.ROOT_DIRECTION_TYPE.LEFT);
        }
    }

    public void CallEndTapAnime(GameObject obj)
    {
        // Destroys a finished tap or miss effect.
        Destroy(obj);
    }


    public void StartTapAnime()
    {
        GameObject anime = Instantiate(tapAnime1Prefab);

        // The local position is set before SetParent with false, which keeps local values, so the
        // weight position plus CIRCLE_DEFAULT_POSITION ends up relative to effectParent.
        Vector3 obj_pos = m_gameMainObject[(int)MainObjectType.FURIKO].GetComponent<PendulumSwing>().GetOmoriLocalPosition();

        obj_pos += GameSetting.CIRCLE_DEFAULT_POSITION;
        anime.transform.localPosition = obj_pos;

        anime.GetComponent<TapAnime>().SetParentGameObject(this.gameObject);

        anime.transform.SetParent(this.effectParent.transform, false);
        anime.SetActive(true);
    }

    public void StartGreatTapAnime()
    {
        // Same placement as StartTapAnime, using the great-hit prefab.
        GameObject anime = Instantiate(tapAnime2Prefab);

        Vector3 obj_pos = m_gameMainObject[(int)MainObjectType.FURIKO].GetComponent<PendulumSwing>().GetOmoriLocalPosition();

        obj_pos += GameSetting.CIRCLE_DEFAULT_POSITION;
        anime.transform.localPosition = obj_pos;

        anime.GetComponent<TapAnime>().SetParentGameObject(this.gameObject);

        anime.transform.SetParent(this.effectParent.transform, false);
        anime.SetActive(true);
    }

    public void StartHazureTapAnime()
    {
        GameObject anime = Instantiate(hazureAnimePrefab);

        // The miss effect is placed at the centre of hazureParent.
        anime.transform.SetParent(this.hazureParent.transform, false);
        anime.transform.localPosition = Vector3.zero;

        anime.GetComponent<TapAnime>().SetParentGameObject(this.gameObject);
        anime.SetActive(true);
    }

    //スコアアップ
    public void ScoreUp(int addTap)
    {
        // tapCount drives the colours, and nowScore drives the shown score, the background images
        // and the saves; both rise together here.
        this.tapCount += addTap;
        this.nowScore += addTap;
    }

    //======================
    //Pause
    private void StartPauseCount()
    {
        // Resuming clears the cooldown and enters COUNTER, which blocks taps and motion until
        // EndPauseCount returns to GAME.
        this.noTouchCounter = 0;
        nowGameMode = GameModeType.COUNTER;
        this.m_gameMainObject[(int)MainObjectType.COUNT_WINDOW].SetActive(true);
    }

    //終了
    public void EndPauseCount()
    {
        MonoBehaviour.print("Game.EndPauseCount()");
        this.m_gameMainObject[(int)MainObjectType.COUNT_WINDOW].SetActive(false);
        // Returning to GAME re-enables taps and pendulum motion.
        nowGameMode = GameModeType.GAME;
    }


    /// <summary>
    /// Pause and focus events both map onto ChangePauseMode, so losing focus pauses the game and
    /// regaining it starts the countdown.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            ChangePauseMode(true);
        }
        else
        {
            ChangePauseMode(false);
        }
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            ChangePauseMode(false);
        }
        else
        {
            ChangePauseMode(true);
        }
    }

    private void ChangePauseMode(bool status)
    {
        if (status)
        {
            // Only a running or counting game in the game scene is paused; a running countdown is
            // ended first so its window is hidden before PAUSE.
            if (GlobalData.GetNowSceneMode() == GlobalData.GD_SCENE_NUMBER.GAMESCENE)
            {
                if (nowGameMode == GameModeType.GAME || nowGameMode == GameModeType.COUNTER)
                {
                    if (nowGameMode == GameModeType.COUNTER)
                    {
                        this.EndPauseCount();
                    }
                    nowGameMode = GameModeType.PAUSE;
                }
            }
        }
        else
        {
            // Only PAUSE resumes, so when both focus and pause report a return, the second call
            // sees COUNTER and does nothing.
            if (nowGameMode == GameModeType.PAUSE)
            {
                this.StartPauseCount();
            }
        }
    }

    //===============
    //ChartBoost広告を表示する
    private void ShowAdInterStitial(ChartboostSDK.CBLocation local)
    {
        // When the no-ads flag is set, nothing is shown.
        if (GlobalData.GetNoAds())
        {
            return;
        }

        //広告が読みこまれていたら

        if (UseCBManager.ShowAdInterStitial())
        {
            Debug.Log("ShowAdInterStitial Successfully!");
        }
        else
        {
            // If nothing could be shown, Chartboost is started up again.
            Debug.Log("Can't found AdInterStitial - Caching");
            UseCBManager.StartUpChartBoost();
        }
    }

    //============
    private void Close()
    {
        Debug.Log("Close: " + this.gameObject.name);
    }
    #endregion
}
