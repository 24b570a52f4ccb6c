// The host's part of the game: Unity would load these scenes and prefabs from the editor's files,
// which this repository does not have. Each scene holds the objects that the scripts find by name or
// bind through fields, with the components named, and nothing else. Clicks and pointer events are
// wired as persistent calls, as a scene wires them.
using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Registers the four scenes in build order and the dialog prefabs under Resources.</summary>
    public static void Register()
    {
        // The order of these calls gives each scene its index, so nBootScene, added first, is the
        // scene that Program.Start loads as index 0; moving a call changes which scene an index
        // loads.
        Host.AddScene("nBootScene", BuildNBootScene);
        Host.AddScene("BootScene", BuildBootScene);
        Host.AddScene("GameScene", BuildGameScene);
        Host.AddScene("RankingScene", BuildRankingScene);
        // The dialogs are built once here rather than inside a scene, each builder kept under a
        // path instead of being placed in any scene's hierarchy.
        BuildDialogPrefabs();
    }

    // ------------------------------------------------------------ helpers

    public static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        // Objects made without a parent become root objects, the ones Typed.Look starts its tree
        // from.
        var go = new GameObject(name);
        // Passing false keeps the new object's local position, rotation and scale as they are,
        // instead of adjusting them to keep its world placement under the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // An inactive object is still built out completely. Its children stay active themselves
        // but are inactive in the hierarchy, so Typed.Find and Typed.Look skip the whole subtree
        // until some script activates it.
        if (!active) go.SetActive(false);
        return go;
    }

    public static Sprite Placeholder(string name)
    {
        // Only the name is read back: Typed.Look prints it in angle brackets, and Typed.Number
        // builds a number from glyph sprite names.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Reusing an existing Button means OnClick, OnDown and OnExit on the same object all add to
    /// one Button, so Typed's click and drag act on every listener wired to that object.
    /// </summary>
    private static Button ButtonOf(GameObject go) { return go.GetComponent<Button>() ?? go.AddComponent<Button>(); }
    /// <summary>
    /// Each call appends one persistent call that names the method as a string, with an optional
    /// argument such as 301. Two calls on one object leave two listeners that run in the order
    /// added, as on AcceptBtn.
    /// </summary>
    private static void OnClick(GameObject go, Object target, string method, object arg = null) { ButtonOf(go).onClick.AddListener(target, method, arg); }
    private static void OnDown(GameObject go, Object target, string method) { ButtonOf(go).onPointerDown.AddListener(target, method); }
    private static void OnExit(GameObject go, Object target, string method) { ButtonOf(go).onPointerExit.AddListener(target, method); }

    private static Text MakeText(string name, GameObject parent, string text = "", bool active = true)
    {
        // Text objects get no Button, so Typed.Click never finds them, while Typed.TypeText
        // accepts only objects that carry a Text.
        Text t = Make(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    private static Image MakeImage(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Make(name, parent, active).AddComponent<Image>();
        // With no sprite name the sprite stays unset, and Typed.Look then prints no angle brackets
        // for the image.
        if (sprite != null) image.sprite = Placeholder(sprite);
        return image;
    }

    private static GameObject MakeButton(string name, GameObject parent, Object target, string method, object arg = null)
    {
        // The sprite takes the button's own name, so Look shows, for example, "StartBtn <StartBtn>
        // [click]".
        GameObject go = MakeImage(name, parent, name).gameObject;
        OnClick(go, target, method, arg);
        return go;
    }

    private static T With<T>(GameObject go, System.Action<T> set) where T : Component
    {
        // The setter runs before the component is returned, so fields such as dialogType are
        // already set when the caller wires the component as a click target.
        T c = go.AddComponent<T>();
        set(c);
        return c;
    }

    /// <summary>A number in sprites: the eleven glyphs "0".."9","/" and an inactive glyph template.</summary>
    public static FontSprite MakeFont(string name, GameObject parent)
    {
        GameObject go = Make(name, parent);
        FontSprite font = go.AddComponent<FontSprite>();
        // Sprite order is the glyph table: indexes 0 to 9 are the digits and index 10 is the
        // slash, each named by its character, so Typed.Number turns active glyphs straight back
        // into text.
        font.m_reportSprite = new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "/" }.Select(Placeholder).ToArray();
        // The template is made inactive. Typed.IsGlyph counts it as a glyph so Look hides it, and
        // Typed.Number skips it explicitly.
        Image glyph = MakeImage("Glyph", go, null, false);
        glyph.rectTransform.sizeDelta = new Vector2(40, 60);
        font.fImagePrefab = glyph.gameObject;
        font.fontWidth = 4;
        font.fontSetType = FontSprite.FontSetType.Center;
        return font;
    }

    /// <summary>
    /// Makes one clip per name, every clip with the same length; the lists below keep the order of
    /// the names.
    /// </summary>
    private static AudioClip[] Clips(float length, params string[] names) { return names.Select(n => new AudioClip(n, length)).ToArray(); }

    // ------------------------------------------------------------ scene 0: nBootScene

    public static void BuildNBootScene()
    {
        Make("GameMain").AddComponent<Boot2Main>();

        GameObject fader = Make("ScreenFader");
        Image fadeImg = MakeImage("FadeImg", fader);
        fadeImg.color = Color.black;
        // ScreenFader receives its black child image through FadeImg, the only field set on it
        // here.
        fader.AddComponent<ScreenFader>().FadeImg = fadeImg;

        With<SoundManager>(Make("SoundManager"), s =>
        {
            // BGMList gets a single long clip and SEList the short effects, each in the order
            // named.
            s.BGMList = Clips(90f, "bgm01").ToList();
            s.SEList = Clips(0.5f, "enter", "start", "good", "great", "miss", "clear", "coin", "praise").ToList();
        });

        Make("AppsFlyerController").AddComponent<AppsFlyerController>();
    }

    // ------------------------------------------------------------ scene 1: BootScene

    public static void BuildBootScene()
    {
        GameObject main = Make("GameMain");
        BootMain boot = main.AddComponent<BootMain>();
        // BootMain is given the Loading text as a plain GameObject, not as its Text component.
        boot.loading = MakeText("Loading", main, "Loading...").gameObject;
        Make("Canvas", main);
        Make("Chartboost").AddComponent<Chartboost>();
    }

    // ------------------------------------------------------------ scene 2: GameScene

    public static void BuildGameScene()
    {
        GameObject main = Make("GameMain");
        GameMain game = main.AddComponent<GameMain>();
        // The GameMain object's Animator has one clip, goGameOver, of length 1.0, tied to the
        // method CallEndFailAnime; the other Animators below are built the same way.
        main.AddComponent<Animator>().AddClip("goGameOver", 1.0f, "CallEndFailAnime");
        GameObject canvas = Make("Canvas", main);

        GameObject bg = MakeImage("BG", canvas).gameObject;
        bg.AddComponent<BackGround>();
        GameObject bgFade = MakeImage("BGFade", canvas).gameObject;
        // Only BGFade's BackGround knows the main background, through m_mainBg; the BackGround on
        // BG itself gets no fields.
        bgFade.AddComponent<BackGround>().m_mainBg = bg;
        // BGFade has its own Animator, whose clip StartFadeColorBg, of length 0.5, is tied to
        // EndFadeColorBg.
        bgFade.AddComponent<Animator>().AddClip("StartFadeColorBg", 0.5f, "EndFadeColorBg");

        GameObject circleParent = Make("CircleParent", canvas);
        GameObject plate = MakeImage("MainPlate", canvas).gameObject;
        // The plate's CircleState points back at GameMain's object through m_pObject, as
        // PendulumPointer and PauseCounter do.
        plate.AddComponent<CircleState>().m_pObject = main;
        plate.AddComponent<BackGround>();

        GameObject furiko = Make("Furiko", canvas);
        // Omori is made inside the setter, so it is both a child of Furiko and held by m_omori.
        With<PendulumSwing>(furiko, p => { p.m_mainObject = main; p.m_omori = MakeImage("Omori", furiko, "omori").gameObject; });
        GameObject pointer = MakeImage("Pointer", canvas, "pointer").gameObject;
        pointer.AddComponent<PendulumPointer>().m_mainObject = main;
        // The pointer is deactivated only after its component is added, so PendulumPointer exists,
        // but the pointer is hidden from Find and Look until it is activated.
        pointer.SetActive(false);

        GameObject effectParent = Make("EffectParent", canvas);
        GameObject hazureParent = Make("HazureParent", canvas);

        GameObject titleSet = Make("TitleSet", canvas);
        // StartBtn, MoreGameBtn, FBLikeBtn and RetryBtn all call GameMain.ClickEventScene; only
        // the integer argument tells these calls apart.
        MakeButton("StartBtn", titleSet, game, "ClickEventScene", 301);
        MakeButton("MoreGameBtn", titleSet, game, "ClickEventScene", 110);
        GameObject configBtn = MakeImage("ConfigBtn", titleSet, "ConfigBtn").gameObject;
        // With returns the configured OpenWindowButton, which then becomes the click's target, so
        // one line both adds the component and wires it.
        OnClick(configBtn, With<OpenWindowButton>(configBtn, o => o.dialogType = DialogManager.DIALOG_TYPE.CONFIG), "OnClick");
        GameObject shareBtn = MakeImage("ShareBtn", titleSet, "ShareBtn").gameObject;
        OnClick(shareBtn, shareBtn.AddComponent<ModeSelectShareSSBtn>(), "OnClick");

        GameObject logo = MakeImage("Logo", canvas, "logo").gameObject;
        GameObject rankingBtn = MakeImage("RankingBtn", canvas, "RankingBtn").gameObject;
        // RankingBtn opens the TERMDIALOG window rather than the ranking; the term dialog's
        // AcceptBtn is what changes the scene to RANKINGSCENE.
        OnClick(rankingBtn, With<OpenWindowButton>(rankingBtn, o => o.dialogType = DialogManager.DIALOG_TYPE.TERMDIALOG), "OnClick");
        GameObject fbLikeBtn = MakeButton("FBLikeBtn", canvas, game, "ClickEventScene", 10);
        GameObject copy = MakeText("Copy", canvas, "(c) the developers").gameObject;

        GameObject gameSet = Make("GameSet", canvas, false);
        // TapGround sits inside the inactive GameSet, so it cannot be clicked until GameSet is
        // activated. Its Button comes from the OnClick below, since it has no image.
        GameObject tapGround = Make("TapGround", gameSet);
        tapGround.AddComponent<TapGround>();
        OnClick(tapGround, game, "TapDisplay");

        FontSprite nowScore = MakeFont("NowScore", canvas);
        // NowScore is built active and switched off afterwards, so its glyphs are built before the
        // object is hidden.
        nowScore.gameObject.SetActive(false);

        GameObject countWindow = MakeText("CountWindow", canvas, "3 2 1", false).gameObject;
        countWindow.AddComponent<PauseCounter>().m_pObject = main;
        // This clip has no name, is 3 long, and is tied to SetDropCatEndFlagTrue.
        countWindow.AddComponent<Animator>().AddClip(null, 3f, "SetDropCatEndFlagTrue");

        GameObject recordData = Make("RecordData", canvas);
        MakeImage("Record", recordData, "record");
        FontSprite recordFont = MakeFont("RecordFont", recordData);
        // RecordText gets the font's GameObject, which sits inside RecordData beside the Record
        // image.
        recordData.AddComponent<RecordText>().fontData = recordFont.gameObject;

        GameObject tutorial = Make("Tutorial", canvas, false);
        // Tutorial's clip deleteText has no method tied to it, unlike the others.
        tutorial.AddComponent<Animator>().AddClip("deleteText", 0.5f, null);
        MakeText("TutorialText", tutorial);

        GameObject gameOverBg = MakeImage("GameOverBg", canvas, "gameover", false).gameObject;
        GameObject retryBtn = MakeButton("RetryBtn", canvas, game, "ClickEventScene", 302);
        // RetryBtn is wired first and hidden after, so its listener is already in place when it is
        // activated.
        retryBtn.SetActive(false);
        GameObject rateBtn = MakeImage("RateBtn", canvas, "RateBtn").gameObject;
        // RateBtn, like MovieShareBtn, wires a script added to the button itself rather than
        // GameMain.
        OnClick(rateBtn, rateBtn.AddComponent<RateButton>(), "OpenReviewUrl");
        GameObject noAdsBtn = MakeImage("NoAdsBtn", canvas, "NoAdsBtn").gameObject;
        OnClick(noAdsBtn, With<OpenWindowButton>(noAdsBtn, o => o.dialogType = DialogManager.DIALOG_TYPE.PURCHASE), "OnClick");

        // ShareScreen starts inactive with its own back and OK buttons; ScreenShotShareBtn,
        // outside it, calls OpenSS on the same ShareScreenDialog.
        GameObject shareScreen = Make("ShareScreen", canvas, false);
        ShareScreenDialog share = shareScreen.AddComponent<ShareScreenDialog>();
        GameObject shareBg = MakeImage("ShareBg", shareScreen).gameObject;
        shareBg.AddComponent<BackGround>();
        share.bg = shareBg;
        share.imgScore = MakeFont("ShareScore", shareScreen);
        MakeButton("BackBtn", shareScreen, share, "CloseSS");
        MakeButton("OkBtn", shareScreen, share, "OnPushShare");

        GameObject movieShareBtn = MakeImage("MovieShareBtn", canvas, "MovieShareBtn").gameObject;
        OnClick(movieShareBtn, movieShareBtn.AddComponent<RecordButton>(), "OnClick");
        GameObject screenShotShareBtn = MakeButton("ScreenShotShareBtn", canvas, share, "OpenSS");

        GameObject windowBack = Make("WindowBack", canvas, false);
        windowBack.AddComponent<WindowBack>();
        GameObject adGuard = Make("AdGuard", canvas, false);
        // WindowBack, AdGuard and DisableClicked start inactive and reach GameMain only through
        // the fields set below.
        GameObject disableClicked = Make("DisableClicked", canvas, false);

        // GameMain gets these objects as one array in this order. Any position GameMain reads from
        // it refers to this order, so inserting or moving an entry shifts every entry after it.
        game.m_gameMainObject = new[] {
            titleSet, logo, rankingBtn, fbLikeBtn, copy, gameSet, furiko, plate, pointer, nowScore.gameObject,
            countWindow, recordFont.gameObject, recordData, tutorial, gameOverBg, retryBtn, rateBtn, noAdsBtn };
        game.m_windowBack = windowBack;
        game.circleParent = circleParent;
        game.m_bg = bg;
        game.m_bgFade = bgFade;
        game.m_AdGuard = adGuard;
        game.effectParent = effectParent;
        game.hazureParent = hazureParent;
        game.movieShareBtn = movieShareBtn;
        game.screenShotShareBtn = screenShotShareBtn;
        game.disableClicked = disableClicked;
        // Prefabs are passed as builders. The lambdas fix each tap animation's name, and Hazure
        // uses the same builder as the two tap animations.
        game.circlePrefab = Host.MakePrefab(MakeCirclePrefab);
        game.tapAnime1Prefab = Host.MakePrefab(() => MakeTapAnimePrefab("TapAnime1"));
        game.tapAnime2Prefab = Host.MakePrefab(() => MakeTapAnimePrefab("TapAnime2"));
        game.hazureAnimePrefab = Host.MakePrefab(() => MakeTapAnimePrefab("Hazure"));

        Make("PurchaseManager").AddComponent<PurchaseManager>();
        Make("Main Camera").AddComponent<Camera>();
    }

    public static GameObject MakeCirclePrefab()
    {
        // The circle is made inactive with no parent, as a template that GameMain receives through
        // circlePrefab.
        GameObject circle = Make("Circle", null, false);
        SubCircle sub = circle.AddComponent<SubCircle>();
        GameObject inner = MakeImage("SubPlate", circle).gameObject;
        inner.AddComponent<CircleState>();
        sub.m_circle = inner;
        // SubCircle's clip has no name and is tied to EndSubCircleMove.
        circle.AddComponent<Animator>().AddClip(null, 1.0f, "EndSubCircleMove");
        return circle;
    }

    public static GameObject MakeTapAnimePrefab(string name)
    {
        // The object and its sprite share the name passed in, so TapAnime1, TapAnime2 and Hazure
        // differ only in that name.
        GameObject anime = MakeImage(name, null, name, false).gameObject;
        anime.AddComponent<TapAnime>();
        anime.AddComponent<Animator>().AddClip(null, 0.5f, "CallAnimeEnd");
        return anime;
    }

    // ------------------------------------------------------------ scene 3: RankingScene

    public static void BuildRankingScene()
    {
        GameObject main = Make("GameMain");
        RankingMain ranking = main.AddComponent<RankingMain>();
        GameObject canvas = Make("Canvas", main);

        // The ScrollTile object is 1000 by 1200 and holds the bar, the bar's button and the
        // BtnObjects container.
        GameObject scroll = Make("ScrollTile", canvas);
        ((RectTransform)scroll.transform).sizeDelta = new Vector2(1000, 1200);
        ScrollTile tiles = With<ScrollTile>(scroll, s =>
        {
            s.friction = 0.1f;
            s.frictionStop = 0.5f;
            s.buttonLayoutSpace = new Vector2(0, -160);
            s.buttonLayoutPlacementNum = 1;
        });
        // OnDown gives the ScrollTile object a Button with a pointer-down listener and no click
        // listener, so Typed.Drag can move it while Look prints no [click] mark for it.
        OnDown(scroll, tiles, "OnPointerDown");
        ((RectTransform)MakeImage("ScrollBar", scroll, "ScrollBar").transform).sizeDelta = new Vector2(20, 1100);
        // The bar button reacts only to pointer-down, so a typed click on it runs
        // OnClickScrollBarButton and nothing else.
        OnDown(MakeImage("ScrollBarBtn", scroll, "ScrollBarBtn").gameObject, tiles, "OnClickScrollBarButton");
        Make("BtnObjects", scroll);

        GameObject typeChange = MakeButton("TypeChangeBtn", canvas, ranking, "ChangeRankingType");
        FontSprite myRank = MakeFont("MyRankNum", canvas);
        FontSprite myScore = MakeFont("MyScoreNum", canvas);
        Text myName = MakeText("MyName", canvas);
        Image myThumbnail = MakeImage("MyThumbnail", canvas);

        GameObject nameOpenBtn = MakeImage("NameOpenBtn", canvas, "NameOpenBtn").gameObject;
        GameObject nameInput = Make("NameInput", canvas, false);
        NameInput input = nameInput.AddComponent<NameInput>();
        OnClick(nameOpenBtn, input, "Open");
        GameObject field = Make("InputField", nameInput);
        // The field text is reached as "InputField/Text", which tells it apart from NameConfirm's
        // Text; TapHere starts with its prompt.
        input.fieldTextObject = MakeText("Text", field).gameObject;
        input.tapHereObject = MakeText("TapHere", field, "Tap here to enter a name").gameObject;
        input.nameOpenBtnObject = nameOpenBtn;
        MakeButton("OkBtn", nameInput, input, "PushOk");
        MakeButton("CloseBtn", nameInput, input, "Close");

        GameObject nameConfirm = Make("NameConfirm", canvas, false);
        MakeText("Text", nameConfirm);
        GameObject confirmOk = MakeButton("OkBtn", nameConfirm, input, "ConfirmOk");
        // ConfirmOk on NameInput runs first, then NameUpdate on RankingMain, both from the same
        // click.
        OnClick(confirmOk, ranking, "NameUpdate");
        MakeButton("CancelBtn", nameConfirm, input, "ConfirmCancel");
        input.confirmObject = nameConfirm;

        GameObject backBtn = MakeImage("BackBtn", canvas, "BackBtn").gameObject;
        // BackBtn leaves through a SceneChangeButton set to GAMESCENE.
        OnClick(backBtn, With<SceneChangeButton>(backBtn, s => s.nextScene = GlobalData.GD_SCENE_NUMBER.GAMESCENE), "OnClick");

        ranking.scrollTileObject = scroll;
        ranking.nameInputObj = nameInput;
        ranking.nameOpenBtnObject = nameOpenBtn;
        ranking.typeChangeObj = typeChange;
        ranking.myRankNum = myRank.gameObject;
        ranking.myScoreNum = myScore.gameObject;
        ranking.myName = myName;
        ranking.myThumbnail = myThumbnail.gameObject;
        ranking.allType = Placeholder("allType");
        ranking.socialType = Placeholder("socialType");
        ranking.myTileALL = Placeholder("myTileALL");
        ranking.myTileFB = Placeholder("myTileFB");
        // Both tile prefabs share MakeRankingTile and differ only in the root name.
        ranking.rankingFBPrefab = Host.MakePrefab(() => MakeRankingTile("FBTile"));
        ranking.rankingAllPrefab = Host.MakePrefab(() => MakeRankingTile("WorldTile"));
        ranking.inviteFriendPrefab = Host.MakePrefab(() =>
        {
            // The invite tile's click calls InviteFriend on this scene's RankingMain, which the
            // lambda captures.
            GameObject invite = MakeButton("InviteTile", null, ranking, "InviteFriend");
            invite.SetActive(false);
            return invite;
        });
        ranking.FBLoginObject = Host.MakePrefab(() =>
        {
            GameObject login = MakeButton("FBLoginTile", null, ranking, "ChangeFBRankingType");
            GameObject term = MakeImage("btnTerm", login, "btnTerm").gameObject;
            // btnTerm sits inside the login tile and opens the POLICY address, so the tile holds
            // two click targets.
            OnClick(term, With<OpenURLButton>(term, o => o.url = GameSetting.URL_TYPE.POLICY), "OnClick");
            login.SetActive(false);
            return login;
        });
        // ToArray runs the projection at once, so all three medal prefabs are made here, in the
        // order Medal1, Medal2, Medal3, and each builder captures its own name.
        ranking.medalPrefab = new[] { "Medal1", "Medal2", "Medal3" }.Select(n => Host.MakePrefab(() => MakeImage(n, null, n).gameObject)).ToArray();
    }

    public static GameObject MakeRankingTile(string name)
    {
        GameObject tile = Make(name);
        tile.AddComponent<RankingTile>();
        // The tile's Button has pointer-down and pointer-exit listeners but no click listener, so
        // a typed click on a tile runs OnPointerDown and then OnPointerExit.
        ScrollTileOnButton onButton = tile.AddComponent<ScrollTileOnButton>();
        OnDown(tile, onButton, "OnPointerDown");
        OnExit(tile, onButton, "OnPointerExit");
        FontSprite rank = MakeFont("RankSprite", tile);
        // rankOver is a child of the RankSprite font, but its sprite is not in the font's glyph
        // table, so Look would list it apart from the number once it is active.
        MakeImage("rankOver", rank.gameObject, "rankOver", false);
        MakeFont("ScoreSprite", tile);
        MakeText("UserName", tile);
        MakeImage("Thumbnail", tile);
        MakeImage("base", tile, "tile");
        return tile;
    }

    // ------------------------------------------------------------ Resources/Prefab/Dialog

    public static void BuildDialogPrefabs()
    {
        // Each builder is stored under its path; none of these dialogs is placed in a scene here.
        Host.MakePrefab(MakeBaseDialog, "Prefab/Dialog/BaseDialog");
        Host.MakePrefab(MakeConfigDialog, "Prefab/Dialog/ConfigDialog");
        Host.MakePrefab(MakePurchaseDialog, "Prefab/Dialog/PurchaseDialog");
        Host.MakePrefab(MakePurchaseConfirmDialog, "Prefab/Dialog/PurchaseConfirmDialog");
        Host.MakePrefab(MakeTermDialog, "Prefab/Dialog/TermDialog");
    }

    private static GameObject MakeBaseDialog()
    {
        GameObject dialog = Make("BaseDialog");
        DialogBase dialogBase = dialog.AddComponent<DialogBase>();
        MakeImage("WindowBack", dialog);
        GameObject frame = MakeImage("Frame", dialog, "frame").gameObject;
        ((RectTransform)frame.transform).sizeDelta = new Vector2(800, 400);
        // CloseBtn is inside Frame, while Text and OkBtn hang directly off the dialog root; both
        // buttons call DialogBase.
        MakeButton("CloseBtn", frame, dialogBase, "OnClickClose");
        Text text = MakeText("Text", dialog);
        text.fontSize = 40;
        text.lineSpacing = 1.2f;
        ((RectTransform)text.transform).sizeDelta = new Vector2(700, 100);
        MakeButton("OkBtn", dialog, dialogBase, "OnClickOK");
        return dialog;
    }

    // A button whose script also reacts to being pressed and left: OnClick, then the named handlers.
    private static void Press(GameObject button, Object script, string down, string exit)
    {
        // The three listener lists are separate, so the order of these calls does not matter:
        // Typed.Click always fires down, then click, then exit.
        OnClick(button, script, "OnClick");
        OnDown(button, script, down);
        OnExit(button, script, exit);
    }

    private static GameObject MakeConfigDialog()
    {
        GameObject dialog = Make("ConfigDialog");
        // ConfigDialog holds only its black border; each button's script is wired on that button
        // itself.
        dialog.AddComponent<ConfigDialog>().blackBorder = MakeImage("BlackBorder", dialog);

        Image soundImage = MakeImage("SoundBtn", dialog);
        // Each toggle gets its own Image plus four sprites: on and off, with a pushed variant of
        // each.
        SoundButton sound = With<SoundButton>(soundImage.gameObject, s =>
        {
            s.image = soundImage;
            s.onBtnSprite = Placeholder("sound_on"); s.onPushBtnSprite = Placeholder("sound_on_push");
            s.offBtnSprite = Placeholder("sound_off"); s.offPushBtnSprite = Placeholder("sound_off_push");
        });
        Press(soundImage.gameObject, sound, "OnMouseDown", "OnMouseExit");

        Image recordImage = MakeImage("RecordBtn", dialog);
        RecordChangeButton record = With<RecordChangeButton>(recordImage.gameObject, r =>
        {
            r.image = recordImage;
            r.onBtnSprite = Placeholder("record_on"); r.onPushBtnSprite = Placeholder("record_on_push");
            r.offBtnSprite = Placeholder("record_off"); r.offPushBtnSprite = Placeholder("record_off_push");
        });
        Press(recordImage.gameObject, record, "OnMouseDown", "OnMouseExit");

        GameObject restore = MakeImage("RestoreBtn", dialog, "RestoreBtn").gameObject;
        // RestoreButton has only a click listener, unlike the sound and record buttons.
        OnClick(restore, restore.AddComponent<RestoreButton>(), "OnClick");
        AddCloseButton(dialog);
        return dialog;
    }

    private static void AddCloseButton(GameObject dialog)
    {
        GameObject close = MakeImage("CloseBtn", dialog, "CloseBtn").gameObject;
        // closeTarget is the dialog root, not the close button itself.
        OnClick(close, With<CloseWindowButton>(close, c => c.closeTarget = dialog), "OnClick");
    }

    private static GameObject MakePurchaseDialog()
    {
        GameObject dialog = Make("PurchaseDialog");
        GameObject button = MakeImage("PurchaseBtn", dialog, "PurchaseBtn").gameObject;
        MakeText("Text", button);
        // OffMark and SoldOut start inactive under the purchase button.
        MakeImage("OffMark", button, "OffMark", false);
        MakeImage("SoldOut", button, "SoldOut", false);
        PurchaseButton purchase = With<PurchaseButton>(button, p =>
        {
            p.closeTarget = dialog;
            p.scaling = 0.9f;
            // NO_ADS is the only value PAY_TYPE has.
            p.payType = GameSetting.PAY_TYPE.NO_ADS;
            p.soldOutNoAds = Placeholder("soldOutNoAds");
        });
        Press(button, purchase, "OnPointerDown", "OnPointerExit");
        AddCloseButton(dialog);
        return dialog;
    }

    private static GameObject MakePurchaseConfirmDialog()
    {
        GameObject dialog = Make("PurchaseConfirmDialog");
        MakeText("Text", dialog);
        GameObject button = MakeImage("BuyBtn", dialog, "BuyBtn").gameObject;
        MakeText("Text", button);
        // The buy button names its own dialog as closeTarget and gets the same scaling of 0.9 as
        // the purchase button.
        PurchaseBuy buy = With<PurchaseBuy>(button, b => { b.closeTarget = dialog; b.scaling = 0.9f; });
        Press(button, buy, "OnPointerDown", "OnPointerExit");
        AddCloseButton(dialog);
        return dialog;
    }

    private static GameObject MakeTermDialog()
    {
        GameObject dialog = Make("TermDialog");
        TermDialog term = dialog.AddComponent<TermDialog>();
        term.blackBorder = MakeImage("BlackBorder", dialog);
        term.txtContent = MakeText("Text", dialog);

        GameObject policy = MakeImage("PolicyBtn", dialog, "PolicyBtn").gameObject;
        OnClick(policy, With<OpenURLButton>(policy, o => o.url = GameSetting.URL_TYPE.POLICY), "OnClick");
        // Four objects in this dialog are named Text; a typed path such as "PolicyBtn/Text" picks
        // one of them.
        term.txtBtnPolicy = MakeText("Text", policy);

        GameObject accept = MakeImage("AcceptBtn", dialog, "AcceptBtn").gameObject;
        // AcceptBtn carries two click listeners that run in the order added: OnBtnAcceptClicked on
        // TermDialog, then the SceneChangeButton to RANKINGSCENE.
        OnClick(accept, term, "OnBtnAcceptClicked");
        OnClick(accept, With<SceneChangeButton>(accept, s => s.nextScene = GlobalData.GD_SCENE_NUMBER.RANKINGSCENE), "OnClick");
        term.txtBtnAccept = MakeText("Text", accept);

        GameObject decline = MakeButton("DeclineBtn", dialog, term, "OnBtnDeclineClicked");
        term.txtBtnDecline = MakeText("Text", decline);
        return dialog;
    }
}
