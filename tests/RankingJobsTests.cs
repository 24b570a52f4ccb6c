// Jobs in the dialogs and the ranking, driven as the start program drives them, then the rules that
// they rest on.
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Launch;
using ID = LanguageManager.MESSAGE_ID;

public class RankingJobsTests
{
    /// <summary>
    /// Reads the digits that the FontSprite at the given path displays, as text, so scores and
    /// ranks are compared as strings.
    /// </summary>
    private static string Number(string path) { return Typed.Number(Get<FontSprite>(path)); }
    /// <summary>
    /// Assertions on names, scores and ranks compare this array element by element, so they rely on
    /// its order matching the order of the list on screen.
    /// </summary>
    private static RankingTile[] Tiles() { return Object.FindObjectsOfType<RankingTile>(); }
    private static string NameOf(RankingTile t) { return t.transform.FindChild("UserName").GetComponent<Text>().text; }
    private static string ScoreOf(RankingTile t) { return Typed.Number(t.transform.FindChild("ScoreSprite").GetComponent<FontSprite>()); }
    /// <summary>
    /// The top three ranks show a child whose name starts with Medal instead of digits. Its first
    /// six characters, such as Medal1, are returned; otherwise the digits on RankSprite are
    /// returned.
    /// </summary>
    private static string RankOf(RankingTile t)
    {
        Transform rank = t.transform.FindChild("RankSprite");
        // Cast enumerates only the direct children of RankSprite, so a medal nested deeper would
        // not be found.
        Transform medal = rank.Cast<Transform>().FirstOrDefault(c => c.name.StartsWith("Medal"));
        return medal != null ? medal.name.Substring(0, 6) : Typed.Number(rank.GetComponent<FontSprite>());
    }
    /// <summary>
    /// Tests match stored rows against this id, and a player with no name is listed as PDLF_ plus
    /// the first six characters of the id.
    /// </summary>
    private static string OwnId { get { return GlobalData.GetNiftyObjectId(); } }

    /// <summary>A first visit: terms accepted, Facebook login and its dialog closed.</summary>
    private static void FirstVisit() { Do("click RankingBtn", "click AcceptBtn", "wait 6", "click OkBtn"); }

    /// <summary>A returning player who was offered the login and is not logged in sees the world ranking first.</summary>
    private static void ToWorldRanking()
    {
        GlobalData.TermConfirmed = true;
        GlobalData.SetFBViewFlag(true);
        // Both flags are set before the click, and the two-second wait lets callers read the tiles
        // at once.
        Do("click RankingBtn", "wait 2");
    }

    /// <summary>
    /// Starts the program and writes the given rows into the directory that Start returned, then
    /// waits four seconds. The directory is handed back so a test can read the rows again with
    /// Stored.
    /// </summary>
    private static string WithRows(params Dictionary<string, object>[] rows)
    {
        string dir = Start();
        Rows(dir, rows);
        Do("wait 4");
        return dir;
    }

    // ---------------------------------------------------------------- jobs

    [Fact]
    public void TermsDialogShowsItsTextsAndGatesTheRankingUntilAccepted()
    {
        // Before any acceptance, the first ranking click stops at the terms dialog, whose four
        // texts come from the message table.
        ToTitle();
        Do("click RankingBtn");
        Assert.Equal(Msg(ID.TermNotice), Get<Text>("TermDialog/Text").text);
        Assert.Equal(new[] { Msg(ID.Policy), Msg(ID.Accept), Msg(ID.Decline) },
            new[] { "PolicyBtn/Text", "AcceptBtn/Text", "DeclineBtn/Text" }.Select(p => Get<Text>(p).text));
        // The policy link opens the URL at the POLICY index of URL_PASS; the test sees it only in
        // the captured output.
        Assert.Contains("[browser] open " + GameSetting.URL_PASS[(int)GameSetting.URL_TYPE.POLICY], Output("click PolicyBtn"));
        // Declining closes the dialog and leaves TermConfirmed false, so the gate stays shut.
        Do("click DeclineBtn");
        Assert.False(Shown("TermDialog"));
        Assert.False(GlobalData.TermConfirmed);

        Do("click RankingBtn", "click AcceptBtn", "wait 1");
        Assert.True(GlobalData.TermConfirmed);
        Assert.Equal("RankingScene", Host.activeScene);
        // After the login dialog and a trip back, the next click goes straight to RankingScene
        // without the terms dialog.
        Do("wait 5", "click OkBtn", "click BackBtn", "wait 1", "click RankingBtn");
        Assert.False(Shown("TermDialog"));
        Do("wait 1");
        Assert.Equal("RankingScene", Host.activeScene);
    }

    [Fact]
    public void WorldRankingListsTheBackendRowsHighestFirst()
    {
        // The second row has no name, so its tile shows PDLF_bbbbbb. Sorted by score 50, 30, 20,
        // 5, the player with 0 comes fifth.
        WithRows(Row("aaaaaaaaaaaaaaa1", 30, "Ann"), Row("bbbbbbbbbbbbbbb2", 50), Row("ccccccccccccccc3", 5, "Cy"), Row("ddddddddddddddd4", 20, "Dee"));
        FirstVisit();
        // FirstVisit ends in the Facebook view; one switch gives the world view, whose button
        // sprite is allType.
        Do("click TypeChangeBtn", "wait 1");
        Assert.Equal("allType", Get<Image>("TypeChangeBtn").sprite.name);
        RankingTile[] tiles = Tiles();
        string own = "PDLF_" + OwnId.Substring(0, 6);
        Assert.Equal(new[] { "PDLF_bbbbbb", "Ann", "Dee", "Cy", own }, tiles.Select(NameOf));
        Assert.Equal(new[] { "50", "30", "20", "5", "0" }, tiles.Select(ScoreOf));
        Assert.Equal(new[] { "Medal1", "Medal2", "Medal3", "4", "5" }, tiles.Select(RankOf));
        // The player's tile, last here, is tinted. Its channels are turned back into bytes to
        // compare with 120, 255, 249, and alpha is fixed at 255 so it is not compared.
        Color highlight = tiles[4].transform.FindChild("base").GetComponent<Image>().color;
        Assert.Equal(new Color32(120, 255, 249, 255), new Color32((byte)(highlight.r * 255), (byte)(highlight.g * 255), (byte)(highlight.b * 255), 255));
        Assert.Equal(new[] { "5", "0", own }, new[] { Number("MyRankNum"), Number("MyScoreNum"), Get<Text>("MyName").text });
    }

    [Fact]
    public void FacebookRankingLogsInAndRanksThePlayerWithTheFriendsWhoPlay()
    {
        // Only the first two rows carry Facebook ids, so the stranger's 99 must not appear.
        string dir = WithRows(Row("friend0000000001", 30, "Alex", "100002"), Row("friend0000000002", 5, "", "100003"), Row("stranger00000003", 99, "Zed"));
        Do("click RankingBtn", "click AcceptBtn", "wait 6");
        Assert.True(FB.IsLoggedIn);
        // The login stores the player's Facebook id, 100001, in the player's own row.
        Assert.Equal("100001", Stored(dir).Single(r => (string)r["objectId"] == OwnId)["FaceBookID"]);
        Assert.Equal(Msg(ID.FBFirstConnect), Get<Text>("BaseDialog/Text").text);
        Do("click OkBtn");

        RankingTile[] tiles = Tiles();
        // The names shown are not the stored UserName values: Alex appears as Alex Friend and the
        // empty name as Robin Friend. The player, with 0, ranks third.
        Assert.Equal(new[] { "Alex Friend", "Robin Friend", "Sam Player" }, tiles.Select(NameOf));
        Assert.Equal(new[] { "30", "5", "0" }, tiles.Select(ScoreOf));
        Assert.All(tiles, t => Assert.NotNull(t.transform.FindChild("Thumbnail").GetComponent<Image>().sprite));
        Assert.Equal("3", Number("MyRankNum"));
        Assert.Contains("[facebook] app invite sent", Output("click InviteTile(Clone)"));

        // Two clicks with no wait between them end on the world view, so the second click does not
        // toggle back. After a wait, one click returns to the Facebook view with the same three
        // tiles and no new dialog.
        Do("click TypeChangeBtn", "click TypeChangeBtn");
        Assert.Equal("allType", Get<Image>("TypeChangeBtn").sprite.name);
        Do("wait 1", "click TypeChangeBtn", "wait 1");
        Assert.Equal("socialType", Get<Image>("TypeChangeBtn").sprite.name);
        Assert.Equal(3, Tiles().Length);
        Assert.False(Shown("BaseDialog"));
    }

    [Fact]
    public void NameRegistrationSavesTheNameAndShowsIt()
    {
        string dir = ToTitle();
        FirstVisit();
        // OK with an empty field leaves the input open and asks for no confirmation.
        Do("click TypeChangeBtn", "wait 1", "click NameOpenBtn", "click NameInput/OkBtn");
        Assert.True(Shown("NameInput"));
        Assert.False(Shown("NameConfirm"));

        Do("type InputField/Text Sam", "click NameInput/OkBtn");
        Assert.Equal(Msg(ID.NameRegistConfirm), Get<Text>("NameConfirm/Text").text);
        // Cancel on the confirmation goes back to the input, so the name must be typed again.
        Do("click CancelBtn");
        Assert.True(Shown("NameInput"));

        Do("type InputField/Text Sam", "click NameInput/OkBtn", "click NameConfirm/OkBtn");
        // The name reaches the player's stored row, hides the name button, and shows in the footer
        // and on the only tile, since no rows were seeded.
        Assert.Equal("Sam", Stored(dir).Single(r => (string)r["objectId"] == OwnId)["UserName"]);
        Assert.False(Shown("NameOpenBtn"));
        Assert.Equal("Sam", Get<Text>("MyName").text);
        Assert.Equal("Sam", NameOf(Tiles().Single()));
    }

    [Fact]
    public void DraggingTheListScrollsItAndTheBarFollows()
    {
        // Twenty rows scored 10 to 29 make the list taller than the panel, so it can scroll.
        WithRows(Enumerable.Range(0, 20).Select(i => Row("row" + i.ToString("D13"), 10 + i)).ToArray());
        ToWorldRanking();
        Transform list = Typed.Find("BtnObjects").transform, handle = Typed.Find("ScrollBarBtn").transform;
        float handleAt = handle.localPosition.y;
        Do("drag ScrollTile 300");
        // A drag of 300 moves the list up by 300, within one unit, while the bar's handle moves
        // down.
        Assert.Equal(300f, list.localPosition.y, 1);
        Assert.True(handle.localPosition.y < handleAt);
    }

    [Fact]
    public void BackBtnFadesBackToTheGameScene()
    {
        ToTitle();
        ToWorldRanking();
        // At 0.2 seconds the scene has not changed yet, but the fade image is partly opaque; the
        // switch comes within another second.
        Do("click BackBtn", "wait 0.2");
        Assert.Equal("RankingScene", Host.activeScene);
        Assert.True(SingletonMono<ScreenFader>.Instance.FadeImg.color.a > 0f);
        Do("wait 1");
        Assert.Equal("GameScene", Host.activeScene);
    }

    [Fact]
    public void NoAdsPurchaseAsksTheStoreWhichAnswersUnpaid()
    {
        ToTitle();
        Do("click NoAdsBtn");
        Assert.Equal("$0.99", Get<Text>("PurchaseBtn/Text").text);
        // Buying goes through a second dialog: the first one closes, and the confirmation shows
        // the RemoveADS text and the same price.
        Do("click PurchaseBtn");
        Assert.False(Shown("PurchaseDialog"));
        Assert.Equal(Msg(ID.RemoveADS), Get<Text>("PurchaseConfirmDialog/Text").text);
        Assert.Equal("$0.99", Get<Text>("BuyBtn/Text").text);
        // The store answers unpaid, so the banner stays, the no-ads flag stays false, and the
        // confirmation still closes.
        string output = Output("click BuyBtn");
        Assert.Contains("OnPurchaseFailed", output);
        Assert.DoesNotContain("[banner] removed", output);
        Assert.False(GlobalData.GetNoAds());
        Assert.False(Shown("PurchaseConfirmDialog"));
    }

    [Fact]
    public void RestoreShowsItsDialogAndTheStoreSaysAndroidHasNone()
    {
        ToTitle();
        Do("click ConfigBtn");
        // Restore reports in the output that it is not supported, yet still shows its dialog.
        Assert.Contains("Not supported on this platform", Output("click RestoreBtn"));
        Assert.Equal(Msg(ID.Restore), Get<Text>("BaseDialog/Text").text);
    }

    [Fact]
    public void ConfigDialogOpensOnceAndCloses()
    {
        ToTitle();
        // A second click while the dialog is open makes no second ConfigDialog.
        Do("click ConfigBtn", "click ConfigBtn");
        Assert.Single(Object.FindObjectsOfType<ConfigDialog>());
        Do("click CloseBtn");
        Assert.False(Shown("ConfigDialog"));
    }

    [Fact]
    public void AMessageDialogsOkSendsItsMessageToGameMainOrOnlyCloses()
    {
        ToTitle();
        // With a method name, OK sends that message to the game main, here EndPauseCount.
        DialogManager.OpenDialog("hello", true, "EndPauseCount");
        Assert.Contains("Game.EndPauseCount()", Output("click OkBtn"));
        Assert.False(Shown("BaseDialog"));

        // Passing false hides the close button; OK with no method name only closes the dialog and
        // logs no error.
        DialogManager.OpenDialog("hello", false);
        Assert.False(Shown("BaseDialog/Frame/CloseBtn"));
        Assert.DoesNotContain("ERROR", Output("click OkBtn"));
        Assert.False(Shown("BaseDialog"));

        DialogManager.OpenDialog("bye", true);
        Do("click BaseDialog/Frame/CloseBtn");
        Assert.False(Shown("BaseDialog"));
    }

    // ---------------------------------------------------------------- branches the jobs rest on

    [Fact]
    public void OutsideTheTopHundredTheRankIsEstimatedFromHigherScores()
    {
        // 150 rows scored 10 to 159 all beat the player's 0. The top 100 plus the player make 101
        // tiles, and the rank is 150 higher scores plus one, 151.
        WithRows(Enumerable.Range(0, 150).Select(i => Row("row" + i.ToString("D13"), 10 + i)).ToArray());
        ToWorldRanking();
        RankingTile own = Tiles().Last();
        Assert.Equal(101, Tiles().Length);
        Assert.Equal("151", RankOf(own));
        Assert.Equal("151", Number("MyRankNum"));
        Assert.Equal("PDLF_" + OwnId.Substring(0, 6), NameOf(own));

        // Ties that sort before the player count as no higher scores: the rank is 101 at least.
        WithRows(Enumerable.Range(0, 120).Select(i => Row("tie" + i.ToString("D13"), 0)).ToArray());
        ToWorldRanking();
        Assert.Equal("101", Number("MyRankNum"));

        // With 1000 higher scores the rank is 1001, and the player's tile shows the rankOver
        // marker.
        WithRows(Enumerable.Range(0, 1000).Select(i => Row("row" + i.ToString("D13"), 10 + i)).ToArray());
        ToWorldRanking();
        Assert.Equal("1001", Number("MyRankNum"));
        Assert.True(Tiles().Last().transform.FindChild("RankSprite/rankOver").gameObject.activeSelf);
    }

    [Fact]
    public void TheEstimatedRankStopsAt99999()
    {
        // A hundred thousand rows scoring 1 would put the player at 100001; the shown rank is
        // capped at 99999.
        WithRows(Enumerable.Range(0, 100000).Select(i => new Dictionary<string, object> { { "objectId", "row" + i.ToString("D13") }, { "UserName", "" }, { "FaceBookID", "" }, { "HightScore", 1 } }).ToArray());
        ToWorldRanking();
        Assert.Equal("99999", Number("MyRankNum"));
    }

    [Fact]
    public void WithTheBackendDownTheWorldRankingShowsTheConnectionError()
    {
        ToTitle();
        // ToTitle runs with the backend up; only the ranking runs under the offline setting.
        using (Setting("NCMB_OFFLINE", "1"))
        {
            ToWorldRanking();
            Assert.Equal(Msg(ID.ConnectError), Get<Text>("BaseDialog/Text").text);
            Assert.Empty(Tiles());
        }
    }

    [Fact]
    public void MissingPermissionsRestartTheLoginWithAllThree()
    {
        ToTitle();
        GlobalData.TermConfirmed = true;
        // Logging in beforehand with only public_profile leaves the other permissions missing.
        FB.LogInWithReadPermissions(new List<string> { "public_profile" });
        // The ranking logs in again and ends with user_friends granted, and the player's tile is
        // the only one.
        string output = Output("click RankingBtn", "wait 6");
        Assert.Contains("FB My ID", output);
        string granted = null;
        FB.API("/me/permissions", HttpMethod.GET, r => granted = r.RawResult);
        Assert.Contains("user_friends", granted);
        Assert.Single(Tiles());
    }

    [Fact]
    public void TheListStaysWithinItsBoundsAndAListThatFitsHidesTheBar()
    {
        WithRows(Enumerable.Range(0, 20).Select(i => Row("row" + i.ToString("D13"), 10 + i)).ToArray());
        ToWorldRanking();
        Transform list = Typed.Find("BtnObjects").transform;
        // A drag far past either end stops at that end's bound.
        Do("drag ScrollTile 100000");
        // The login tile and 21 rows, 160 apart in a 1200-high panel: (21 + 2) * 160 - 1200.
        Assert.Equal(2480f, list.localPosition.y, 1);
        Do("drag ScrollTile -100000");
        Assert.Equal(0f, list.localPosition.y, 1);

        // A fresh start with no rows fits the panel, so neither the bar nor its handle shows.
        ToTitle();
        ToWorldRanking();
        Assert.False(Shown("ScrollBar"));
        Assert.False(Shown("ScrollBarBtn"));
    }

    [Fact]
    public void AFacebookRankingWithNoRowsShowsOnlyTheInvite()
    {
        // The backend was down at the start, so the player's row is made only at the login, without the id.
        using (Setting("NCMB_OFFLINE", "1")) { ToTitle(); }
        FirstVisit();
        Assert.Empty(Tiles());
        Assert.True(Shown("InviteTile(Clone)"));
    }

    [Fact]
    public void SavingTheFacebookIdClearsItFromOtherRows()
    {
        // An old row already holds 100001, the Facebook id that the login gives the player.
        string dir = WithRows(Row("oldphone00000001", 3, "Old", "100001"));
        Do("click RankingBtn", "click AcceptBtn", "wait 6");
        List<Dictionary<string, object>> rows = Stored(dir);
        // After the login the old row's id is emptied and the player's row holds it, so the id
        // stays on one row.
        Assert.Equal("", rows.Single(r => (string)r["objectId"] == "oldphone00000001")["FaceBookID"]);
        Assert.Equal("100001", rows.Single(r => (string)r["objectId"] == OwnId)["FaceBookID"]);
    }

    [Fact]
    public void APaidPurchaseRemovesTheAdsAndTheButtonShowsSoldOut()
    {
        ToTitle();
        // The store is told that product tg001 is paid, so this time the buy succeeds.
        UnityPurchasing.MarkPaidForTest("tg001");
        Do("click NoAdsBtn", "click PurchaseBtn");
        Assert.Contains("[banner] removed", Output("click BuyBtn"));
        Assert.True(GlobalData.GetNoAds());

        // Reopened, the button shows SoldOut and OffMark and has lost its PurchaseButton
        // component, so a click opens no confirmation.
        Do("click NoAdsBtn");
        Assert.True(Shown("PurchaseBtn/SoldOut"));
        Assert.True(Shown("PurchaseBtn/OffMark"));
        Assert.Null(Get<PurchaseButton>("PurchaseBtn"));
        Do("click PurchaseBtn");
        Assert.False(Shown("PurchaseConfirmDialog"));

        Do("click CloseBtn", "click StartBtn");
        // Taps once the plate angles meet the condition, after which the game must be over within
        // 1.2 seconds; with ads removed, no interstitial shows.
        TapWhen(z => Up(Plate.GetRightAngle(), z) > 3 && Up(z, Plate.GetLeftAngle()) > 3 && Up(Plate.GetLeftAngle(), z) > Up(Plate.GetLeftAngle(), Plate.GetRightAngle()));
        Do("wait 1.2");
        Assert.True(Shown("GameOverBg"));
        Assert.False(Chartboost.IsShowingInterstitial);
    }
}
