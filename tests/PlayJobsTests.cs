// Jobs at boot, on the title and in play, driven as the start program drives them, then the rules
// that they rest on.
using System.IO;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Launch;
using ID = LanguageManager.MESSAGE_ID;
using DIR = GameSetting.ROOT_DIRECTION_TYPE;

/// <summary>
/// Every test first starts the game with Start or ToTitle, which gives fresh statics and, unless a
/// folder is passed, a fresh data folder; the angle helpers read the plate's current edges on each
/// call.
/// </summary>
public class PlayJobsTests
{
    /// <summary>
    /// True when z lies on the plate's arc, counting up from the left edge: with edges 300 and 60
    /// the arc spans Up(300, 60) = 120, so z = 10 (Up 70) is in and z = 299 (Up 359) is out.
    /// </summary>
    private static bool InArc(int z) { return Up(Plate.GetLeftAngle(), z) <= Up(Plate.GetLeftAngle(), Plate.GetRightAngle()); }
    /// <summary>
    /// Inside the arc and more than 8 degrees clear of both edges: for edges 300 and 60 that is 309
    /// up through 0 to 51.
    /// </summary>
    private static bool Good(int z) { return InArc(z) && Up(Plate.GetLeftAngle(), z) > 8 && Up(z, Plate.GetRightAngle()) > 8; }
    /// <summary>
    /// Outside the arc and more than 3 degrees from both edges: for edges 300 and 60 that is 64 to
    /// 296.
    /// </summary>
    private static bool Miss(int z) { return !InArc(z) && Up(Plate.GetRightAngle(), z) > 3 && Up(z, Plate.GetLeftAngle()) > 3; }
    private static string Number(string path) { return Typed.Number(Get<FontSprite>(path)); }

    /// <summary>
    /// Starts a round, taps on the arc the given number of times, taps once off it and waits 1.2 s
    /// so the game-over screen has come up.
    /// </summary>
    private static void PlayToGameOver(int goodTaps)
    {
        Do("click StartBtn");
        for (int i = 0; i < goodTaps; i++) TapWhen(Good);
        TapWhen(Miss);
        Do("wait 1.2");
    }

    // ---------------------------------------------------------------- jobs

    [Fact]
    public void BootCachesAdsShowsTheBannerAndReachesTheTitleWithTheSavedRecord()
    {
        // The saved record is set after Start but before the 4 s of boot frames, and the title
        // must then show it.
        Start();
        GlobalData.SetPlayerPrefsInt(GlobalData.SaveKeyType.SAVEKEY_HIGHRECORD, 7);
        string output = Output("wait 4");
        Assert.Contains("[banner]", output);
        Assert.True(UseCBManager.CheckInterstitialDidCache());
        Assert.Equal("GameScene", Host.activeScene);
        Assert.True(Shown("Logo"));
        Assert.Equal("7", Number("RecordFont"));
    }

    [Fact]
    public void StartBtnBeginsARound()
    {
        ToTitle();
        // One click starts the music and the recording, swaps the start button for the tap area,
        // shows score 0 and the two tutorial lines with a blank line between, and puts the pointer
        // on the left edge heading LEFT.
        string output = Output("click StartBtn");
        Assert.Contains("[sound] bgm01", output);
        Assert.True(Everyplay.IsRecording());
        Assert.True(Shown("TapGround"));
        Assert.False(Shown("StartBtn"));
        Assert.Equal("0", Number("NowScore"));
        Assert.Equal(Msg(ID.Tutorial_1) + "\n\n" + Msg(ID.Tutorial_2), Get<Text>("TutorialText").text);
        PendulumPointer pointer = Get<PendulumPointer>("Pointer");
        Assert.Equal(Plate.GetLeftAngle(), pointer.nowAngle);
        Assert.Equal(DIR.LEFT, pointer.GetNowDirect());
    }

    [Fact]
    public void TapsAreGreatGoodOrMiss()
    {
        ToTitle();
        Do("click StartBtn");
        int left = Plate.GetLeftAngle(), right = Plate.GetRightAngle();

        // A tap within 2 degrees of the left edge, on either side, scores 1 without moving the
        // edge or leaving a piece, and turns the pointer to the right.
        Assert.Contains("[sound] great", TapWhen(z => Up(z, left) <= 2 || Up(left, z) <= 2));
        Assert.Equal(1, Game.nowScore);
        Assert.Equal(left, Plate.GetLeftAngle());
        Assert.Empty(Game.circleParent.transform.Cast<Transform>());
        Assert.Equal(DIR.RIGHT, Get<PendulumPointer>("Pointer").GetNowDirect());

        // A good tap scores again and makes the arc smaller; the one cut piece under circleParent
        // keeps moving over the next 0.3 s.
        Assert.Contains("[sound] good", TapWhen(Good));
        Assert.Equal(2, Game.nowScore);
        Assert.Equal("2", Number("NowScore"));
        Assert.True(Up(Plate.GetLeftAngle(), Plate.GetRightAngle()) < Up(left, right));
        Assert.Equal(DIR.LEFT, Get<PendulumPointer>("Pointer").GetNowDirect());
        Transform piece = Game.circleParent.transform.Cast<Transform>().Single();
        Vector3 at = piece.localPosition;
        Do("wait 0.3");
        Assert.NotEqual(at, piece.localPosition);

        // A miss leaves the score at 2 and stops the pendulum: 0.5 s later its angle is unchanged.
        Assert.Contains("[sound] miss", TapWhen(Miss));
        Assert.Equal(2, Game.nowScore);
        float stopped = Swing;
        Do("wait 0.5");
        Assert.Equal(stopped, Swing);
    }

    [Fact]
    public void AMissEndsTheRoundOnTheGameOverScreenAndRetryStartsAnother()
    {
        string dir = ToTitle();
        PlayToGameOver(1);
        // After one good tap and a miss, score, record, saved high record, high score and play
        // count are all 1, recording has stopped and an interstitial is up.
        Assert.True(Shown("GameOverBg"));
        Assert.Equal("1", Number("NowScore"));
        Assert.Equal("1", Number("RecordFont"));
        Assert.True(Shown("MovieShareBtn"));
        Assert.True(Shown("ScreenShotShareBtn"));
        Assert.False(Everyplay.IsRecording());
        Assert.Equal(1, GlobalData.GetPlayerPrefsInt(GlobalData.SaveKeyType.SAVEKEY_HIGHRECORD));
        Assert.Equal(1, GlobalData.GetPlayerPrefsInt(GlobalData.SaveKeyType.SAVEKEY_HIGHT_SCORE));
        Assert.Equal(1, GlobalData.GetPlayerPrefsInt(GlobalData.SaveKeyType.SAVEKEY_COUNT_PLAY));
        Assert.True(Chartboost.IsShowingInterstitial);

        // With the interstitial still open, retry and start leave the game-over screen up; only
        // after closead does retry begin a new round.
        Do("click RetryBtn", "click StartBtn", "wait 1");
        Assert.True(Shown("GameOverBg"));

        Do("closead", "click RetryBtn", "wait 1");
        Assert.True(Shown("TapGround"));
        Assert.False(Shown("GameOverBg"));
        Assert.Equal("0", Number("NowScore"));
        // The backend file holds one row for this player, with values read back as strings by
        // Stored.
        var row = Stored(dir).Single();
        Assert.Equal("1", row["HightScore"]);
        Assert.Equal("1", row["CountPlay"]);
    }

    [Fact]
    public void PauseStopsTheRoundAndResumeCountsBackIn()
    {
        ToTitle();
        // While paused the pendulum holds still and a tap makes no sound and scores nothing.
        Do("click StartBtn", "pause");
        float z = Swing;
        Do("wait 0.5");
        Assert.Equal(z, Swing);
        Assert.DoesNotContain("[sound]", Output("click TapGround"));
        Assert.Equal(0, Game.nowScore);

        // Resuming shows the count window for about 3 s; once it closes the pendulum moves again.
        Do("resume");
        Assert.True(Shown("CountWindow"));
        Do("wait 3.1");
        Assert.False(Shown("CountWindow"));
        Do("wait 0.2");
        Assert.NotEqual(z, Swing);
    }

    [Fact]
    public void SoundButtonTurnsSoundOffAndOnAndTheNextStartKeepsIt()
    {
        string dir = ToTitle();
        Do("click ConfigBtn");
        Assert.Equal("sound_on", Get<Image>("SoundBtn").sprite.name);
        // With sound off, starting a round plays nothing; switching it on mid-round starts bgm01,
        // and switching it off again leaves no AudioSource playing.
        Do("click SoundBtn");
        Assert.Equal("sound_off", Get<Image>("SoundBtn").sprite.name);
        Assert.DoesNotContain("[sound]", Output("click StartBtn"));
        Assert.Contains("[sound] bgm01", Output("click SoundBtn"));
        Do("click SoundBtn");
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.isPlaying);

        // A new start on the same data folder keeps sound off, both in the saved flag and in the
        // button's sprite.
        ToTitle(dir);
        Assert.False(GlobalData.GetSoundFlag());
        Do("click ConfigBtn");
        Assert.Equal("sound_off", Get<Image>("SoundBtn").sprite.name);

        // SoundHelper's toggle, before it was ever asked for a track.
        SoundHelper.ChangeStateSound();
        // The toggle turns the saved flag from off back to on.
        Assert.True(GlobalData.GetSoundFlag());
    }

    [Fact]
    public void RecordButtonFlipsRecordingAndGameOverPlaysTheRoundBack()
    {
        ToTitle();
        // The first click turns recording off; the second turns it back on, and closing the config
        // window leaves 1 saved under SAVEKEY_RECORDING.
        Do("click ConfigBtn", "click RecordBtn");
        Assert.Equal("record_off", Get<Image>("RecordBtn").sprite.name);
        Assert.False(GlobalData.GetRecordFlag());
        Do("click RecordBtn", "click CloseBtn");
        Assert.Equal(1, GlobalData.GetPlayerPrefsInt(GlobalData.SaveKeyType.SAVEKEY_RECORDING));
        PlayToGameOver(1);
        Do("closead");
        // The movie share replays the last recording with the round's score.
        Assert.Contains("[everyplay] playing the last recording score=1", Output("click MovieShareBtn"));
    }

    [Fact]
    public void ScreenShotShareCapturesThePanelAndSharesScoreAndBest()
    {
        string dir = ToTitle();
        PlayToGameOver(1);
        Do("closead", "click ScreenShotShareBtn");
        // The share panel shows score 1 on the first background at once but its OK button only
        // after 0.05 s, by which time screenShot.png is in the data folder.
        Assert.Equal("1", Number("ShareScore"));
        Assert.Equal(GameSetting.BACKGROUND_NAME[0], Get<Image>("ShareBg").sprite.name);
        Assert.False(Shown("ShareScreen/OkBtn"));
        Do("wait 0.05");
        Assert.True(Shown("ShareScreen/OkBtn"));
        string image = dir + "/screenShot.png";
        Assert.True(File.Exists(image));
        // The shared text formats SNSShare with score and best, both 1 here, followed by the
        // review address and the image path.
        Assert.Contains("[share] " + string.Format(Msg(ID.SNSShare), 1, 1) + " | " + GlobalData.GetReviewUrl() + " | image " + image,
            Output("click ShareScreen/OkBtn"));
        Do("click ShareScreen/BackBtn");
        Assert.False(Shown("ShareScreen"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        ToTitle();
        // Each link prints the address it opens; in these runs the rate button uses the Android
        // store address.
        Assert.Contains("[browser] open " + GameSetting.URL_PASS[(int)GameSetting.URL_TYPE.FACEBOOK], Output("click FBLikeBtn"));
        Assert.Contains("[browser] open " + GameSetting.URL_PASS[(int)GameSetting.URL_TYPE.APP_LIST], Output("click MoreGameBtn"));
        Assert.Contains("[browser] open " + GlobalData.OsUrl[(int)GlobalData.OS_URL.ANDROID], Output("click RateBtn"));
    }

    [Fact]
    public void AttributionDataArrivesAtStartUp()
    {
        // Without the setting the attribution data reads organic; the JSON in
        // APPSFLYER_CONVERSION_DATA makes it non-organic, and the setting is cleared when the
        // using block ends.
        string organic = Capture(() => { Start(); Do("wait 0.1"); });
        Assert.Contains("Organic Install", organic);
        Assert.DoesNotContain("Non-Organic Install", organic);
        using (Setting("APPSFLYER_CONVERSION_DATA", "{\"af_status\":\"Non-organic\"}"))
            Assert.Contains("Non-Organic Install", Capture(() => { Start(); Do("wait 0.1"); }));
    }

    // ---------------------------------------------------------------- branches the jobs rest on

    [Fact]
    public void WithTheAdNetworkDownBootShowsTheConnectionErrorAndItsOkRetries()
    {
        Start();
        // The ad network is offline only for the first 3 s: boot stays in BootScene showing
        // ConnectError, and once the setting is cleared OK closes the dialog and boot reaches
        // GameScene 3 s later.
        using (Setting("CHARTBOOST_OFFLINE", "1"))
        {
            Do("wait 3");
            Assert.Equal("BootScene", Host.activeScene);
            Assert.Equal(Msg(ID.ConnectError), Get<Text>("BaseDialog/Text").text);
        }
        Do("click OkBtn");
        Assert.False(Shown("BaseDialog"));
        Do("wait 3");
        Assert.Equal("GameScene", Host.activeScene);
    }

    [Fact]
    public void WithNoAdsBoughtBootShowsNoBannerAndGoesOn()
    {
        Start();
        GlobalData.SetNoAds(true);
        // With no-ads bought, boot prints no banner and still reaches the title within 2.6 s.
        Assert.DoesNotContain("[banner]", Output("wait 2.6"));
        Assert.Equal("GameScene", Host.activeScene);
    }

    [Fact]
    public void ShareFromTheTitleSharesASecondAfterTheCapture()
    {
        ToTitle();
        // The capture is printed at once and the share only within the following second.
        string now = Output("click ShareBtn");
        Assert.Contains("[screen] captured", now);
        Assert.DoesNotContain("[share]", now);
        Assert.Contains("[share]", Output("wait 1"));
    }

    [Fact]
    public void WhereRecordingIsUnsupportedTheButtonGreysAndExplains()
    {
        using (Setting("EVERYPLAY_UNSUPPORTED", "1"))
        {
            ToTitle();
            Do("click ConfigBtn");
            // Where Everyplay reports no support, the record button's red is 0.5 and a click opens
            // NotSupportEveryplay without turning the flag on.
            Assert.Equal(0.5f, Get<Image>("RecordBtn").color.r);
            Do("click RecordBtn");
            Assert.Equal(Msg(ID.NotSupportEveryplay), Get<Text>("BaseDialog/Text").text);
            Assert.False(GlobalData.GetRecordFlag());
        }
    }

    [Fact]
    public void OnTheTitleNothingPauses()
    {
        ToTitle();
        // On the title, pause and resume change nothing: the pendulum keeps swinging and no count
        // window appears.
        Do("pause");
        float z = Swing;
        Do("wait 0.2", "resume");
        Assert.NotEqual(z, Swing);
        Assert.False(Shown("CountWindow"));
    }

    [Fact]
    public void TheTutorialIsSkippedOnceTheRecordReachesFour()
    {
        ToTitle();
        // A saved record of 4 is enough to skip the tutorial.
        GlobalData.SetHighRecord(4);
        Do("click StartBtn");
        Assert.False(Shown("Tutorial"));
    }

    [Fact]
    public void TapsWithinTheCooldownAreIgnored()
    {
        ToTitle();
        Do("click StartBtn");
        // A good tap more than 40 degrees past the left edge scores 1; a second click with no
        // frame run in between prints no TapDisplay and adds no score.
        TapWhen(z => Good(z) && Up(Plate.GetLeftAngle(), z) > 40);
        Assert.DoesNotContain("TapDisplay", Output("click TapGround"));
        Assert.Equal(1, Game.nowScore);
    }

    [Fact]
    public void PlateAndBackgroundColoursFollowTheScoreThresholds()
    {
        ToTitle();
        Do("click StartBtn");
        // The score is put one below the second background threshold, so one good tap reaches it;
        // after 2.5 s both colours, scaled by 255 and rounded, match the colours for that score,
        // whose background differs from score 0's.
        Game.ScoreUp(GameSetting.DIFFICULTY_SCORE_BG[1] - 1);
        TapWhen(Good);
        Do("wait 2.5");
        int[] plate = GlobalHelper.GetNowColor(GameSetting.DIFFICULTY_SCORE_BG[1]);
        int[] bg = GlobalHelper.GetNowBGColor(GameSetting.DIFFICULTY_SCORE_BG[1]);
        Assert.NotEqual(GlobalHelper.GetNowBGColor(0), bg);
        Color p = Plate.GetComponent<Image>().color, b = Game.m_bg.GetComponent<Image>().color;
        Assert.Equal(plate, new[] { p.r, p.g, p.b }.Select(v => Mathf.RoundToInt(v * 255)));
        Assert.Equal(bg, new[] { b.r, b.g, b.b }.Select(v => Mathf.RoundToInt(v * 255)));
    }

    [Fact]
    public void CheckRotationJudgesBothEdgesAcrossZero()
    {
        ToTitle();
        Do("click StartBtn");
        CircleState plate = Plate;
        // The plate starts from 300 to 60; 302.5 going LEFT is 2.5 from the left edge and 57 going
        // RIGHT is 3 from the right edge, so both score and neither edge moves.
        Assert.Equal(new[] { 300, 60 }, new[] { plate.GetLeftAngle(), plate.GetRightAngle() });

        plate.CheckRotation(302.5f, DIR.LEFT);
        plate.CheckRotation(57f, DIR.RIGHT);
        Assert.Equal(2, Game.nowScore);
        Assert.Equal(new[] { 300, 60 }, new[] { plate.GetLeftAngle(), plate.GetRightAngle() });

        // A cut moves only the edge named by the direction: 330 LEFT makes the arc 330 to 60, then
        // 10 RIGHT makes it 330 to 10, for score 4.
        plate.CheckRotation(330f, DIR.LEFT);
        Assert.Equal(new[] { 330, 60 }, new[] { plate.GetLeftAngle(), plate.GetRightAngle() });
        plate.CheckRotation(10f, DIR.RIGHT);
        Assert.Equal(new[] { 330, 10 }, new[] { plate.GetLeftAngle(), plate.GetRightAngle() });
        Assert.Equal(4, Game.nowScore);

        // 320 lies outside 330 to 10, so it scores nothing and stops the pendulum.
        plate.CheckRotation(320f, DIR.LEFT);
        Assert.Equal(4, Game.nowScore);
        Assert.False(GlobalData.isCanMovePendulum);
    }

    [Fact]
    public void AngleSizeAndArcRangeWrapAtZero()
    {
        ToTitle();
        CircleState plate = Plate;
        // The three cases match the smaller of |a − b| and 360 − |a − b|: 350 and 10 give min(340,
        // 20) = 20 either way round, and 100 and 50 give 50.
        Assert.Equal(20, plate.CheckAngleSize(350, 10));
        Assert.Equal(20, plate.CheckAngleSize(10, 350));
        Assert.Equal(50, plate.CheckAngleSize(100, 50));
        // Range checks include both edges and wrap through 0: 10 and 60 are in 300 to 60, while
        // 299 and 61 are out.
        Assert.True(plate.CheckInCircleRange(10, 300, 60));
        Assert.True(plate.CheckInCircleRange(60, 300, 60));
        Assert.False(plate.CheckInCircleRange(299, 300, 60));
        Assert.False(plate.CheckInCircleRange(61, 300, 60));
    }

    [Fact]
    public void TheRemainingArcNeverShrinksBelowOneDegree()
    {
        ToTitle();
        Do("click StartBtn");
        CircleState plate = Plate;
        // A right cut at the left edge itself stops one degree short, leaving 300 to 301; after
        // the plate is rebuilt, a left cut at 60 leaves 59 to 60.
        plate.CheckRotation(300f, DIR.RIGHT);
        Assert.Equal(new[] { 300, 301 }, new[] { plate.GetLeftAngle(), plate.GetRightAngle() });
        plate.CreateMainPlate(120, GlobalHelper.GetNowColor(0));
        plate.CheckRotation(60f, DIR.LEFT);
        Assert.Equal(new[] { 59, 60 }, new[] { plate.GetLeftAngle(), plate.GetRightAngle() });
    }

    [Fact]
    public void PendulumTurnsAndClampsAtBothEnds()
    {
        ToTitle();
        PendulumSwing swing = Get<PendulumSwing>("Furiko");
        // From 272 going LEFT, a 0.5 s step stops at 270 and the next frame turns the pendulum
        // RIGHT so the angle rises again; 88 likewise stops at 90 and turns LEFT.
        swing.SetPendulumAngle(272);
        swing.rotationState = DIR.LEFT;
        swing.MovePendulum(0.5f);
        Assert.Equal(270f, swing.GetPendulumRotation().z);
        swing.MovePendulum(Host.FrameTime);
        Assert.Equal(DIR.RIGHT, swing.GetRotateState());
        Assert.True(swing.GetPendulumRotation().z > 270f);

        swing.SetPendulumAngle(88);
        swing.MovePendulum(0.5f);
        Assert.Equal(90f, swing.GetPendulumRotation().z);
        swing.MovePendulum(Host.FrameTime);
        Assert.Equal(DIR.LEFT, swing.GetRotateState());
        Assert.True(swing.GetPendulumRotation().z < 90f);
    }

    [Fact]
    public void FirstLaunchWritesTheDefaultsOnceAndALaterLaunchKeepsTheSavedValues()
    {
        string dir = ToTitle();
        // A first launch writes the init flag and the defaults: zero high score and play count, no
        // name or Facebook flags, sound and recording on; a later launch on the same folder keeps
        // 9 and recording off instead of rewriting them.
        Assert.Equal(1, GlobalData.GetPlayerPrefsInt(GlobalData.SaveKeyType.SAVEKEY_INITFLAG));
        Assert.Equal(0, GlobalData.GetHightScore());
        Assert.Equal(0, GlobalData.GetCountPlay());
        Assert.False(GlobalData.GetNameRegistered() || GlobalData.GetFBFirstConnect() || GlobalData.GetFBViewFlag());
        Assert.True(GlobalData.GetSoundFlag());
        Assert.True(GlobalData.GetRecordFlag());
        GlobalData.SetHightScore(9);
        GlobalData.SetRecordFlag(false);

        ToTitle(dir);
        Assert.Equal(9, GlobalData.GetHightScore());
        Assert.False(GlobalData.GetRecordFlag());
    }

    [Fact]
    public void HighRecordAndHighScoreAreSavedOnlyWhenStrictlyBeaten()
    {
        ToTitle();
        // A game over at 5 then one at 3 keeps the record at 5.
        GlobalData.GameOverMethod(5);
        GlobalData.GameOverMethod(3);
        Assert.Equal(5, GlobalData.GetHighRecord());

        // Score 4 beats the saved high score of 0 and marks a backend save as needed; a second
        // game over at the same 4 leaves the cleared flag false, while the play count still counts
        // both rounds.
        Game.ScoreUp(4);
        Game.StartGameOverAnime();
        Assert.Equal(4, GlobalData.GetHightScore());
        Assert.True(GlobalData.GetNiftySaveNeed());
        GlobalData.SetNiftySaveNeed(false);
        Game.StartGameOverAnime();
        Assert.False(GlobalData.GetNiftySaveNeed());
        Assert.Equal(2, GlobalData.GetCountPlay());
    }

    [Fact]
    public void DialogTextResizesTheBoxByItsLineCount()
    {
        ToTitle();
        DialogManager.OpenDialog("one\ntwo\nthree");
        RectTransform text = (RectTransform)Get<Text>("BaseDialog/Text").transform;
        RectTransform frame = (RectTransform)Typed.Find("BaseDialog/Frame").transform;
        // A line is 48 here, so three lines from OpenDialog give the text box 100 + 96 = 196, the
        // frame 400 + 96 = 496 and the OK button y = −48; after a frame, SetText with one line
        // gives 100 + 48 = 148.
        float line = 40 * 1.2f;
        Assert.Equal(100 + 2 * line, text.sizeDelta.y, 3);
        Assert.Equal(400 + 2 * line, frame.sizeDelta.y, 3);
        Assert.Equal(-line, Typed.Find("BaseDialog/OkBtn").transform.localPosition.y, 3);

        Host.Step();
        Get<DialogBase>("BaseDialog").SetText("single");
        Assert.Equal(100 + line, text.sizeDelta.y, 3);
    }
}
