/*
 * Builds the high-score ranking screen in one of two views: the player's Facebook friends, or the
 * top of the whole NCMB score table. UpdateAction runs a numbered phase machine in which each work
 * step fires Facebook or NCMB requests and then adds PHASE_WAIT to land on a PHASE_BACK wait
 * state. That wait state subtracts PHASE_BACK to run the next step once the callbacks have filled
 * the shared lists. The lists are index-aligned, one entry per ranked player, and SetupRanking
 * turns them into ScrollTile rows when EndRankingData is reached. Switching views resets phase to
 * the view's first step, and that step clears everything through InitRankingData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using NCMB;
using System.Text.RegularExpressions;
using System;
using UnityEngine.UI;

public class RankingMain : MainBase
{
    public GameObject rankingFBPrefab = null;
    public GameObject rankingAllPrefab = null;
    public GameObject scrollTileObject = null;
    public GameObject inviteFriendPrefab = null;
    public GameObject FBLoginObject = null;
    public GameObject nameInputObj;
    public GameObject nameOpenBtnObject = null;
    public GameObject typeChangeObj = null;
    public GameObject myRankNum = null;
    public GameObject myScoreNum = null;
    public Text myName = null;
    public GameObject myThumbnail = null;
    public Sprite myTileALL = null;
    public Sprite myTileFB = null;

    public Sprite allType = null;
    public Sprite socialType = null;

    /// <summary>
    /// Medal prefabs for ranks 1 to 3, indexed by row position 0 to 2; SetupRanking places one
    /// under the RankSprite child instead of a rank number.
    /// </summary>
    public GameObject[] medalPrefab = new GameObject[3];

    /// <summary>
    /// True for the friends view, false for the world view; it picks the phase chain, the tile
    /// prefab and whether thumbnails are used.
    /// </summary>
    private bool isFBRanking;

    /// <summary>
    /// Facebook user id of the player, set in FBLogin; it is skipped when it appears in the friend
    /// list so it is not added twice.
    /// </summary>
    private string myId;
    /// <summary>
    /// Current step of the machine in UpdateAction; values above PHASE_BACK are wait states, and a
    /// value matching no case leaves the screen idle once the ranking is built.
    /// </summary>
    private int phase;
    /// <summary>
    /// Index of the next ranked id whose name and picture are requested, equal to the number of
    /// request pairs sent so far.
    /// </summary>
    private int loadNameAndPicture;
    /// <summary>
    /// Row index of the player in the loaded ranking, or -1 if absent; in the world view
    /// SetupRanking reuses it to hold the counted rank.
    /// </summary>
    private int myNumber;
    /// <summary>
    /// Friend count from the last /me/friends reply, -1 until that reply arrives; the friend wait
    /// state reads -1 as not loaded yet.
    /// </summary>
    private int loadFriendCount;
    /// <summary>
    /// Same -1 sentinel for the NCMB replies: the number of rows found by the friends query here,
    /// and by the world query in loadWorldCount.
    /// </summary>
    private int loadNiftyCount;
    private int loadWorldCount;

    /// <summary>
    /// Column of the score in the NCMB table, used both to sort the queries and to read each row's
    /// score.
    /// </summary>
    static public readonly string RankingTypeName = "HightScore";

    /// <summary>
    /// Seconds after a view change before ChangeRankingType accepts another, unless EndRankingData
    /// clears the wait earlier.
    /// </summary>
    private const float CHANGE_WAIT = 3;
    /// <summary>
    /// Seconds PHASE_FB_LOGIN_CHECK holds after a login made through the prompt in FBLogin.
    /// </summary>
    private const float FIRST_FB_WAIT = 4;

    private float changeWaitCounter;
    private float firstFBWaitCounter;

    /// <summary>
    /// Steps of the friends view, run in this order. Each step ends with phase += PHASE_WAIT, so
    /// 100 becomes 10101, which is PHASE_BACK + PHASE_FB_PERMISSION: the wait state before step
    /// 101.
    /// </summary>
    private const int PHASE_FB_INIT = 100;
    private const int PHASE_FB_PERMISSION = 101;
    private const int PHASE_FB_LOGIN = 102;
    private const int PHASE_FB_LOGIN_CHECK = 103;
    private const int PHASE_FB_LOAD_NIFTY = 104;
    private const int PHASE_FB_LOAD_USERDATA = 105;
    private const int PHASE_FB_MAKE_RANKING = 106;

    /// <summary>
    /// Steps of the world view; 200 moves straight to 201 with a plain +1, while 201 passes through
    /// the wait state 10202.
    /// </summary>
    private const int PHASE_WORLD_INIT = 200;
    private const int PHASE_WORLD_GET_DATA = 201;
    private const int PHASE_WORLD_MAKE_RANKING = 202;

    /// <summary>
    /// PHASE_WAIT is PHASE_BACK + 1, so adding it both enters a wait and names the next step;
    /// subtracting PHASE_BACK in the wait case then runs that step.
    /// </summary>
    private const int PHASE_BACK = 10000;
    private const int PHASE_WAIT = 10001;

    /// <summary>
    /// Set when the permission check is done or skipped; PHASE_BACK + PHASE_FB_PERMISSION waits for
    /// it.
    /// </summary>
    private bool permissionCheckEnd;
    /// <summary>
    /// The player's tile: either a row of the loaded ranking, or the extra row added for a player
    /// outside the world top 100.
    /// </summary>
    private GameObject myRankingObject;

    /// <summary>
    /// Index-aligned per ranked player: scoreList, nameList and textureList hold one entry each,
    /// and rankingIdList holds the Facebook ids in the friends view. allIdList holds the player
    /// plus friends and feeds the NCMB query. The world view fills only scoreList and nameList.
    /// </summary>
    private List<int> scoreList;
    private List<string> allIdList;
    private List<string> rankingIdList;
    private List<string> nameList;
    private List<Texture2D> textureList;
    
    /// <summary>
    /// Adds one name per request, an empty one when the answer is empty. PHASE_FB_LOAD_USERDATA
    /// waits for this count to grow before it sends the next request.
    /// </summary>
    void MyDataHandleResult(IResult result)
    {
        if (!string.IsNullOrEmpty(result.RawResult))
        {
            string rawResult = Regex.Unescape(result.RawResult);
            FBUserData userData = JsonUtility.FromJson<FBUserData>(rawResult);
            nameList.Add(userData.name);
        }
        else
        {
            nameList.Add(string.Empty);
        }
    }

    /// <summary>
    /// Sets loadFriendCount from the reply and copies each friend id except the player's into
    /// allIdList; with an empty reply loadFriendCount stays -1.
    /// </summary>
    void FriendDataHandleResult(IResult result)
    {
        if (!string.IsNullOrEmpty(result.RawResult))
        {
            string rawResult = Regex.Unescape(result.RawResult);
            FBFriendData friendData = JsonUtility.FromJson<FBFriendData>(rawResult);

            loadFriendCount = friendData.data.Length;
            for (int i = 0; i < friendData.data.Length; ++i)
            {
                if (myId == friendData.data[i].id){
                    continue;
                }
                allIdList.Add(friendData.data[i].id);
            }
        }
    }

    /// <summary>
    /// Adds one texture per picture request, or null when it fails, so textureList keeps the same
    /// index as rankingIdList and nameList; SetupRanking skips null thumbnails.
    /// </summary>
    void ProfilePhotoCallback(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
        {
            textureList.Add(result.Texture);
        }
        else
        {
            textureList.Add(null);
        }
    }
    /// <summary>
    /// Checks that public_profile, email and user_friends are all granted. If any is missing, or
    /// the reply has no data list, the friends view logs out, clears the Facebook view flag and
    /// goes back to PHASE_FB_INIT, so FBLogin asks for the permissions again. An empty reply leaves
    /// the view as it is, and permissionCheckEnd is set in every case so the wait can go on.
    /// </summary>
    void PermissionHandleResult(IResult result)
    {
        if (!string.IsNullOrEmpty(result.RawResult))
        {
            string rawResult = Regex.Unescape(result.RawResult);

            FBPermissionData userData = JsonUtility.FromJson<FBPermissionData>(rawResult);

            bool permissionRestart = false;
            if(userData.data != null){
                int cnt = 0;
                List<string> permissionList = new List<string>{ "public_profile", "email", "user_friends" };
                
                //全部承認されているか確認
                for(int i = 0; i < permissionList.Count; ++i){
                    for (int j = 0; j < userData.data.Length; ++j){
                        if (userData.data[j].permission == permissionList[i] && userData.data[j].status == "granted") {
                            // The break counts each required permission once even if it is listed
                            // twice, so cnt reaches 3 only when all three are granted.
                            cnt += 1;
                            break;
                        }
                    }
                }

                if (cnt != permissionList.Count) {
                    permissionRestart = true;
                }
            }else{
                permissionRestart = true;
            }

            if (permissionRestart && isFBRanking)
            {
                GlobalData.SetFBViewFlag(false);
                FB.LogOut();
                // PHASE_FB_INIT resets permissionCheckEnd itself and, now logged out, sets it true
                // without sending a new request.
                phase = PHASE_FB_INIT;
            }
        }

        permissionCheckEnd = true;
    }

    /// <summary>
    /// Shapes of the Graph API JSON read through JsonUtility; the field names must match the JSON
    /// keys.
    /// </summary>
    [Serializable]
    struct FBFriendData
    {
        public FBUserData[] data;
    }
    [Serializable]
    struct FBPermissionStateData
    {
        public string permission;
        public string status;
    }
    [Serializable]
    struct FBPermissionData
    {
        public FBPermissionStateData[] data;
    }
    [Serializable]
    struct FBUserData
    {
        public string name;
        public string id;
    }

    /// <summary>
    /// Prepares Facebook and the shared lists, then starts in the view chosen last time. When the
    /// Facebook view flag is set but the player is not logged in, it starts in the world view
    /// instead, so a declined login does not reopen the friends view.
    /// </summary>
    void Start()
    {
        if (!FB.IsInitialized)
        {
            FB.Init();
            Debug.Log("Initing facebook");
        }

		Input.multiTouchEnabled = false;
        // Writes pending data to NCMB and clears the flag so it is saved once.
        if (GlobalData.GetNiftySaveNeed())
        {
            GlobalData.SaveNiftyAll();
            GlobalData.SetNiftySaveNeed(false);
        }

        // The name entry button shows only until a name is registered.
        nameOpenBtnObject.SetActive(!GlobalData.GetNameRegistered());
        loadFriendCount = -1;

		/* 初期化 */
        changeWaitCounter = CHANGE_WAIT;
        firstFBWaitCounter = 0;

        scoreList = new List<int>();
        allIdList = new List<string>();
        rankingIdList = new List<string>();
        nameList = new List<string>();
        textureList = new List<Texture2D>();
        if (GlobalData.GetFBViewFlag() && !FB.IsLoggedIn){
            isFBRanking = false;
        }else{
            isFBRanking = GlobalData.GetLastViewRankingIsFB();
        }

        ResetRanking();
        ChangeTypeSprite();
    }

    /// <summary>
    /// Runs one step of the phase machine per frame and counts down the view-change wait. Work
    /// steps fire requests whose callbacks fill the lists; wait steps poll those lists and counters
    /// and move on when they are full.
    /// </summary>
    protected override void UpdateAction()
    {
        changeWaitCounter -= Time.deltaTime;
        switch (phase)
        {
            case PHASE_FB_INIT:

                InitRankingData();

                // When logged in, the permission reply decides whether to go on or restart;
                // otherwise there is nothing to check.
                if (FB.IsLoggedIn)
                {
                    FB.API("/me/permissions", Facebook.Unity.HttpMethod.GET, PermissionHandleResult);
                }
                else
                {
                    permissionCheckEnd = true;
                }

                phase += PHASE_WAIT;

                break;

            case PHASE_FB_PERMISSION:

                FBLogin();

                phase += PHASE_WAIT;

                break;

            case PHASE_FB_LOGIN:

                // Stays here each frame until a login has finished.
                if (!FB.IsLoggedIn)
                {
                    return;
                }

                // Removes the login tile added by InitRankingData; Load shows the busy indicator
                // until EndRankingData stops it.
                scrollTileObject.GetComponent<ScrollTile>().RemoveScrollObjects();

                StartCoroutine(Load());

                phase += PHASE_WAIT;

                break;

            case PHASE_FB_LOGIN_CHECK:

                // The first-connect dialog appears once, as the flag is kept in GlobalData.
                if(!GlobalData.GetFBFirstConnect()){
                    GlobalData.SetFBFirstConnect(true);
                    DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.FBFirstConnect), false, string.Empty);
                }

                // firstFBWaitCounter is 0 unless the login prompt just succeeded, in which case it
                // holds FIRST_FB_WAIT; 4 seconds at 60 frames per second is about 240 frames.
                firstFBWaitCounter -= Time.deltaTime;
                if (firstFBWaitCounter >= 0)
                {
                    return;
                }

                phase += PHASE_WAIT;

                break;

            case PHASE_FB_LOAD_NIFTY:

                // Looks up the NCMB rows of the player and friends by Facebook id, best score
                // first, at most 100.
                var query = new NCMBQuery<NCMBObject>(GlobalData.NIFTY_DATA_BASE);

                query.WhereContainedIn("FaceBookID", allIdList);

                query.OrderByDescending(RankingTypeName);
                query.Limit = 100;

                query.FindAsync((List<NCMBObject> objList, NCMBException e) => {
                    if (e != null) {

                        //エラー発生時の処理
                        DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.ConnectError), false, string.Empty);
                        Handheld.StopActivityIndicator();
                    } else {

                        // Set before the loop so the wait state can compare it with
                        // rankingIdList.Count.
                        loadNiftyCount = objList.Count;
                        for (var i = 0; i < objList.Count; ++i) {
                            // Stops adding once the view has switched to the world view, since the
                            // lists are shared between the views.
                            if (!isFBRanking){
                                break;
                            }

                            // The row carrying the player's stored object id gives the player's
                            // position in this ranking.
                            if (objList[i].ObjectId == GlobalData.GetNiftyObjectId()) {
                                myNumber = i;
                            }

                            scoreList.Add(int.Parse(objList[i][RankingTypeName].ToString()));
                            rankingIdList.Add(objList[i]["FaceBookID"].ToString());
                        }
                    }
                });

                phase += PHASE_WAIT;

                break;

            case PHASE_FB_LOAD_USERDATA:
                
                // With no hits there is nothing to request, and the empty ranking is built.
                if (rankingIdList.Count == 0) { phase += PHASE_WAIT; break; }

                // Only one id is in flight: the next pair of requests goes out when both the name
                // and the picture of the previous id have arrived, which keeps index i of nameList
                // and textureList on rankingIdList[i]. With 3 ids the counter goes 1, 2, 3 and the
                // phase moves on once the third pair is sent.
                if (loadNameAndPicture == nameList.Count && loadNameAndPicture == textureList.Count)
                {
                    FB.API("/" + rankingIdList[loadNameAndPicture], HttpMethod.GET, MyDataHandleResult);
                    FB.API("/" + rankingIdList[loadNameAndPicture] + "/picture", HttpMethod.GET, ProfilePhotoCallback);

                    loadNameAndPicture++;

                    if (loadNameAndPicture == rankingIdList.Count)
                    {
                        phase += PHASE_WAIT;
                    }
                }

                break;

            case PHASE_FB_MAKE_RANKING:

                EndRankingData();
                phase += PHASE_WAIT;

                break;

            // Wait states: each subtracts PHASE_BACK to run the step named by the low part once
            // its condition holds.
            case PHASE_BACK + PHASE_FB_PERMISSION:
                if (permissionCheckEnd)
                {
                    phase -= PHASE_BACK;
                }
                break;

            case PHASE_BACK + PHASE_FB_LOGIN:
                phase -= PHASE_BACK;
                break;

            case PHASE_BACK + PHASE_FB_LOGIN_CHECK:

                // allIdList holds the player plus each friend, so it reaches loadFriendCount once
                // the friend reply is in; 5 friends give 6 ids.
                if(loadFriendCount >= 0){
                    if (allIdList.Count >= loadFriendCount)
                    {
                        phase -= PHASE_BACK;
                    }
                }
                break;

            case PHASE_BACK + PHASE_FB_LOAD_NIFTY:
                phase -= PHASE_BACK;
                break;

            case PHASE_BACK + PHASE_FB_LOAD_USERDATA:

                // Waits for the NCMB reply, -1 meaning it has not come yet, and for every row to
                // be copied.
                if (loadNiftyCount >= 0)
                {
                    if (rankingIdList.Count >= loadNiftyCount)
                    {
                        phase -= PHASE_BACK;
                    }
                }
                break;

            case PHASE_BACK + PHASE_FB_MAKE_RANKING:

                // Waits for the last name and picture replies of PHASE_FB_LOAD_USERDATA.
                if (rankingIdList.Count == nameList.Count && rankingIdList.Count == textureList.Count)
                {
                    phase -= PHASE_BACK;
                }

                break;

            // Starts the indicator and clears the lists; InitRankingData also adds a login tile
            // when not logged in, shown above the world rows.
            case PHASE_WORLD_INIT:

                StartCoroutine(Load());
                InitRankingData();
                phase += 1;
                break;

            case PHASE_WORLD_GET_DATA:

                // Top 100 rows of the whole table, best score first, with no id filter.
                var query2 = new NCMBQuery<NCMBObject>(GlobalData.NIFTY_DATA_BASE);

                query2.OrderByDescending(RankingTypeName);
                query2.Limit = 100;

                query2.FindAsync((List<NCMBObject> objList, NCMBException e) => {
                    if (e != null)
                    {

                        //エラー発生時の処理
                        DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.ConnectError), false, string.Empty);
                        Handheld.StopActivityIndicator();
                    }
                    else {

                        loadWorldCount = objList.Count;
                        for (var i = 0; i < objList.Count; ++i)
                        {

                            if (objList[i].ObjectId == GlobalData.GetNiftyObjectId()){
                                myNumber = i;
                            }

                            // Players with no registered name get 'PDLF_' plus the first 6
                            // characters of their object id.
                            string userName = objList[i]["UserName"].ToString();
                            if (userName.Length == 0)
                            {
                                userName = "PDLF_" + objList[i].ObjectId.Substring(0, 6);
                            }

                            nameList.Add(userName);

                            //HightScore
                            scoreList.Add(int.Parse(objList[i][RankingTypeName].ToString()));
                        }
                    }
                });

                phase += PHASE_WAIT;

                break;

            case PHASE_WORLD_MAKE_RANKING:

                EndRankingData();
                phase += PHASE_WAIT;

                break;

            case PHASE_BACK + PHASE_WORLD_MAKE_RANKING:
                // Only the reply count is checked, since the world lists are filled in the same
                // callback that sets it.
                if (loadWorldCount >= 0)
                {
                    phase -= PHASE_BACK;
                }

                break;
        }
    }

    /// <summary>
    /// Empties the shared lists and puts every counter back to its not-loaded value, -1 or false,
    /// so the wait states hold until new replies arrive. It clears the scroll view, adds the
    /// Facebook login tile when not logged in, and zeroes the header rank, score and thumbnail.
    /// </summary>
    void InitRankingData()
    {
        scoreList.Clear();
        rankingIdList.Clear();
        nameList.Clear();
        textureList.Clear();
        allIdList.Clear();
        loadFriendCount = -1;
        myRankingObject = null;
        loadNameAndPicture = 0;
        myNumber = -1;
        loadNiftyCount = -1;
        loadWorldCount = -1;
        permissionCheckEnd = false;

        scrollTileObject.GetComponent<ScrollTile>().RemoveScrollObjects();

        if (!FB.IsLoggedIn)
        {
            GameObject obj = Instantiate(FBLoginObject);
            obj.SetActive(true);

            if(!isFBRanking){
                // The world view hides the btnTerm child of the login tile.
                obj.transform.FindChild("btnTerm").gameObject.SetActive(false);
            }

            scrollTileObject.GetComponent<ScrollTile>().PushScrollObject(obj);
        }

        myRankNum.GetComponent<FontSprite>().SetFontObject("0");
        myScoreNum.GetComponent<FontSprite>().SetFontObject("0");
        myThumbnail.GetComponent<Image>().sprite = null;
        myThumbnail.GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Final step of both views: stops the indicator, zeroes changeWaitCounter so the view can be
    /// switched from the next frame on, and builds the tiles.
    /// </summary>
    void EndRankingData()
    {
        Handheld.StopActivityIndicator();

        changeWaitCounter = 0;

        SetupRanking();
    }
        
    /// <summary>
    /// Switches views from the button, ignored while changeWaitCounter is 0 or above: during the 3
    /// seconds after a change, or until EndRankingData zeroes it and the next frame makes it
    /// negative.
    /// </summary>
    public void ChangeRankingType()
    {
        if(changeWaitCounter >= 0){
            return;
        }
        ActionChangeRankingType(!isFBRanking);

        SoundHelper.SoundPlay(SoundHelper.BGM_TYPE.SE_ENTER);
    }
    public void ChangeFBRankingType()
    {
        // Clearing the Facebook view flag before switching lets FBLogin show the login prompt.
        GlobalData.SetFBViewFlag(false);
        ActionChangeRankingType(true);
    }
    /// <summary>
    /// Saves the chosen view for the next visit and restarts its phase chain from the first step;
    /// replies still pending from the old view can arrive after this.
    /// </summary>
    void ActionChangeRankingType(bool setIsFB)
    {
        changeWaitCounter = CHANGE_WAIT;
        isFBRanking = setIsFB;
        GlobalData.SetLastViewRankingIsFB(isFBRanking);
        ChangeTypeSprite();

        ResetRanking();

        Handheld.StopActivityIndicator();
    }

    void ChangeTypeSprite()
    {
        typeChangeObj.GetComponent<Image>().sprite = (isFBRanking) ? socialType : allType;
    }

    void ResetRanking(){
        phase = (!isFBRanking) ? PHASE_WORLD_INIT : PHASE_FB_INIT;
    }

    /// <summary>
    /// Turns the aligned lists into ranking tiles in the ScrollTile, highlights the player's row
    /// and fills the header. In the world view, a player missing from the loaded rows gets an extra
    /// tile with a rank counted on the server. The friends view ends with an invite tile, and
    /// OnUpdatePushEnd closes the list.
    /// </summary>
    void SetupRanking()
    {
        GameObject tile = null;

        GameObject loadTile = null;
        if (isFBRanking)
        {
            loadTile = rankingFBPrefab;
            myThumbnail.SetActive(true);
        }
        else
        {
            loadTile = rankingAllPrefab;
            myThumbnail.SetActive(false);
        }

        // Tint passed with each thumbnail; only the friends view sets thumbnails on the rows.
        Color thumbnailColor = (!isFBRanking) ? Color.black : Color.white;

        // nameList sets the row count; scoreList and, in the friends view, textureList have the
        // same length.
        for (int i = 0; i < nameList.Count; ++i)
        {
            tile = Instantiate(loadTile);

            if (i < 3)
            {
                GameObject medal = Instantiate(medalPrefab[i]);
                // The prefab's local position is read before SetParent and restored after it,
                // because SetParent keeps the world position and so changes the local one.
                Vector2 medalPos = medal.GetComponent<RectTransform>().localPosition;

                medal.transform.SetParent(tile.transform.FindChild("RankSprite"));
                medal.GetComponent<RectTransform>().localPosition = medalPos;
                medal.GetComponent<RectTransform>().localScale = Vector2.one;
            }
            else
            {
                tile.GetComponent<RankingTile>().SetRank(i + 1);
            }
            tile.GetComponent<RankingTile>().SetScore(scoreList[i]);
            tile.GetComponent<RankingTile>().SetUserName(nameList[i]);

            if (isFBRanking && textureList[i] != null)
            {
                tile.GetComponent<RankingTile>().SetThumbnail(Sprite.Create(textureList[i], new Rect(0, 0, textureList[i].width, textureList[i].height), Vector2.zero), thumbnailColor);
            }

            // myNumber is the row found in the query reply; -1 matches no row.
            if (myNumber == i)
            {
                Debug.LogError("Its me");
                myName.text = nameList[i];
                myRankingObject = tile;

                myRankingObject.transform.FindChild("base").GetComponent<Image>().color = new Color32(120, 255, 249, 255);

                myRankNum.GetComponent<FontSprite>().SetFontObject((i + 1).ToString());
                myScoreNum.GetComponent<FontSprite>().SetFontObject(scoreList[i].ToString());

                if (isFBRanking && textureList[i] != null)
                {
                    myThumbnail.GetComponent<Image>().sprite = Sprite.Create(textureList[i], new Rect(0, 0, textureList[i].width, textureList[i].height), Vector2.zero);
                }
            }

            scrollTileObject.GetComponent<ScrollTile>().PushScrollObject(tile);
        }

        // Player not among the loaded world rows: add a row with the local high score and ask NCMB
        // how many rows score higher.
        if (myNumber < 0 && !isFBRanking)
        {
            myRankingObject = Instantiate(loadTile);
            myRankingObject.GetComponent<RankingTile>().SetScore(GlobalData.GetHightScore());
            scrollTileObject.GetComponent<ScrollTile>().PushScrollObject(myRankingObject);

            var query = new NCMBQuery<NCMBObject>(GlobalData.NIFTY_DATA_BASE);

            query.WhereGreaterThan(RankingTypeName, GlobalData.GetHightScore());

            query.CountAsync((int count, NCMBException e) => {
                if (e != null) {
                    //エラー発生時の処理

                    DialogManager.OpenDialog(LanguageManager.GetMessage(LanguageManager.MESSAGE_ID.ConnectError), false, string.Empty);

                    Handheld.StopActivityIndicator();
                } else {

                    // The rank is one past the higher scores, but at least 101 because the player
                    // is not in the shown top 100, and at most 99999. 250 higher scores give 251;
                    // 40 higher give 41, shown as 101.
                    myNumber = count + 1;
                    if (myNumber <= 100)
                    {
                        myNumber = 101;
                    }

                    if (myNumber > 99999) { myNumber = 99999; }

                    if (myRankNum != null) { myRankNum.GetComponent<FontSprite>().SetFontObject(myNumber.ToString()); }
                    if (myScoreNum != null) { myScoreNum.GetComponent<FontSprite>().SetFontObject(GlobalData.GetHightScore().ToString()); }

                    // Ranks up to 999 are written on the tile; above that the tile shows the
                    // rankOver icon, while the header still shows the number.
                    if (myNumber <= 999)
                    {
                        myRankingObject.GetComponent<RankingTile>().SetRank(myNumber);
                    }
                    else
                    {
                        myRankingObject.GetComponent<RankingTile>().SetActiveRankOverIcon(true);
                    }
                }
            });

            if (isFBRanking)
            {
                FB.API("/me", HttpMethod.GET, result =>
                {
                    if (!string.IsNullOrEmpty(result.RawResult))
                    {
                        string rawResult = Regex.Unescape(result.RawResult);
                        FBUserData userData = JsonUtility.FromJson<FBUserData>(rawResult);

                        myRankingObject.GetComponent<RankingTile>().SetUserName(userData.name);
                    }
                });

                FB.API("/me/picture", HttpMethod.GET, result =>
                {
                    if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
                    {
                        myRankingObject.GetComponent<RankingTile>().SetThumbnail(Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), Vector2.zero), thumbnailColor);
                    }
                    else
                    {
                        Debug.LogError("GET MY PICTURE ERROR");
                    }
                });
            }
            else
            {
                // Name for the extra row: the cached world name, or else the UserName of the
                // player's own NCMB row with the same PDLF_ fallback, cached through SetWorldName.
                // With no stored object id the name stays empty.
                if (GlobalData.GetWorldName().Length == 0)
                {
                    NCMBObject ncmbObject = new NCMBObject(GlobalData.NIFTY_DATA_BASE);
                    if (GlobalData.GetNiftyObjectId().Length > 0)
                    {
                        ncmbObject.ObjectId = GlobalData.GetNiftyObjectId();
                        ncmbObject.FetchAsync(delegate (NCMBException e)
                        {
                            if (e == null)
                            {
                                string userName = ncmbObject["UserName"].ToString();
                                if (userName.Length == 0)
                                {
                                    userName = "PDLF_" + ncmbObject.ObjectId.Substring(0, 6);
                                }

                                GlobalData.SetWorldName(userName);
                                myRankingObject.GetComponent<RankingTile>().SetUserName(userName);
                            }
                        });
                    }
                }
                else
                {
                    myRankingObject.GetComponent<RankingTile>().SetUserName(GlobalData.GetWorldName());
                }
            }
        }

        if (isFBRanking)
        {
            // The invite tile is the last row of the friends view.
            GameObject inviteFriend = Instantiate(inviteFriendPrefab);
            inviteFriend.SetActive(true);
            scrollTileObject.GetComponent<ScrollTile>().PushScrollObject(inviteFriend);
        }

        scrollTileObject.GetComponent<ScrollTile>().OnUpdatePushEnd();
    }

    /// <summary>
    /// Opens the Facebook app invite with a link and a preview image; HandleResult only logs the
    /// reply.
    /// </summary>
    public void InviteFriend()
    {
        FB.Mobile.AppInvite(
                 new Uri("https://fb.me/APP_LINK_ID"),
                 new Uri("https://mb.api.cloud.nifty.com/2013-09-01/applications/YOUR_APPLICATION_ID/publicFiles/PF.jpg"),
                HandleResult
         );
        LockNextInterstitial();
    }

    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }

        Debug.Log(result.ToString());
    }

    /// <summary>
    /// Logged in: adds the player's id to allIdList so the NCMB query includes the player, links
    /// the id to the NCMB record on first use, and asks for friends. Not logged in with the
    /// Facebook view flag clear: prompts a login with the same three permissions, then does the
    /// same and starts the first-login wait. The flag is set on every call, so later visits do not
    /// prompt until it is cleared.
    /// </summary>
    void FBLogin()
    {
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB LoggedIn");
            myId = AccessToken.CurrentAccessToken.UserId;
            allIdList.Add(myId);

            if (!GlobalData.fBNiftyConnectFlag)//初ログイン
            {
                GlobalData.SaveNiftyFaceBookId(myId);
                GlobalData.fBNiftyConnectFlag = true;
            }

            FB.API("/me/friends", HttpMethod.GET, FriendDataHandleResult);
        }
        else if(!GlobalData.GetFBViewFlag())
        {
            Debug.Log("FB Logging");

            var perms = new List<string>() { "public_profile", "email", "user_friends" };
            FB.LogInWithReadPermissions(perms, delegate (ILoginResult result)
            {
                myId = AccessToken.CurrentAccessToken.UserId;
                allIdList.Add(myId);

                Debug.Log("FB My ID: " + myId);

                GlobalData.SaveNiftyFaceBookId(myId);
                GlobalData.fBNiftyConnectFlag = true;
                firstFBWaitCounter = FIRST_FB_WAIT;

                FB.API("/me/friends", HttpMethod.GET, FriendDataHandleResult);
            });
        }

        GlobalData.SetFBViewFlag(true);
        LockNextInterstitial();
    }

    /// <summary>
    /// Shows a newly registered name on the player's tile and header, in the world view only.
    /// </summary>
    public void NameUpdate(){

        if (myRankingObject != null && !isFBRanking)
        {
            myRankingObject.GetComponent<RankingTile>().SetUserName(nameInputObj.GetComponent<NameInput>().GetRegisterName());
            myName.text = nameInputObj.GetComponent<NameInput>().GetRegisterName();
        }
    }

    /// <summary>
    /// Starts the busy indicator that EndRankingData or a view change stops.
    /// </summary>
    IEnumerator Load()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(0);
    }
}
