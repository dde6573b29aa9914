/*
 * Registers one builder per scene name in SceneManager.builders; each builder makes the objects
 * and components that scene's scripts expect and wires their fields to children, sprites, clips
 * and labels made on the spot. Add wraps every builder so that, while Overlord.Instance is null,
 * the persistent Overlord object is made first, whichever scene comes first. Shared helpers do the
 * rest: Make creates and places an object, Renderer, Text and Label attach display components,
 * Arrow and Animate add an Animator with timed events, and ShootingScreen makes the camera, the
 * optional pad and the player for the menu, custom-levels and game scenes.
 */
using Controller;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What the editor's scenes hold: the objects that the scripts look up or are wired to, named as
/// the scripts find them, with their inspector fields set. Sprites and clips are named only.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before any scene is built from SceneManager.builders; calling it again stores fresh
    /// wrappers under the same names.
    /// </summary>
    public static void Register()
    {
        Add("Splash", Splash);
        Add("Intro Screen", IntroScreen);
        Add("Title Screen", TitleScreen);
        Add("Menu Screen", MenuScreen);
        Add("Custom Levels Screen", CustomLevelsScreen);
        Add("Game Screen", GameScreen);
        Add("Credits Screen", CreditsScreen);
    }

    // The first scene that loads also holds the persistent Overlord object.
    private static void Add(string name, System.Action build)
    {
        // The wrapper, not build itself, is what gets stored, so the Overlord check runs at the
        // start of every scene's build; indexing replaces any builder already stored under that
        // name.
        SceneManager.builders[name] = () =>
        {
            // A null Overlord.Instance is the only test, so whichever scene is built first makes
            // the Overlord ahead of its own objects, and later scenes skip this once the instance
            // is set.
            if (Overlord.Instance == null)
                PersistentObject();
            build();
        };
    }

    /// <summary>
    /// All the persistent components share one object. Host.mobile drives both platform fields:
    /// true gives isDesktop false and target Android, false gives isDesktop true and target Steam.
    /// </summary>
    private static void PersistentObject()
    {
        GameObject go = Make("Overlord");
        Overlord overlord = go.AddComponent<Overlord>();
        overlord.isDesktop = !Host.mobile;
        overlord.target = Host.mobile ? TargetType.Android : TargetType.Steam;
        overlord.showTutorial = true;
        go.AddComponent<SaveLoad>();
        go.AddComponent<SteamManager>();
        go.AddComponent<SteamController>();
        go.AddComponent<SteamStatsAchievements>();
        go.AddComponent<SteamLeaderboards>();
    }

    private static void Splash()
    {
        Camera();
        GameObject go = Make("Splash");
        go.AddComponent<AudioSource>();
        Splash splash = go.AddComponent<Splash>();
        splash.logoImage = Make("Logo", go).AddComponent<Image>();
        // Chained assignment: one Sprite object becomes both sprSplashWithWords and the logo's
        // starting sprite, while the icon variants are separate objects.
        splash.sprSplashWithWords = splash.logoImage.sprite = Sprite("splash_words");
        splash.sprSplashWithIcon = Sprite("splash_icon");
        splash.sprSplashWithIconAndWords = Sprite("splash_icon_words");
        splash.sndSplash = Clip("splash");
    }

    private static void IntroScreen()
    {
        Camera();
        IntroController intro = Make("Intro").AddComponent<IntroController>();
        intro.text1 = Label(Make("Intro Text"), "intro");
        intro.text1.color.a = 0;

        GameObject background = Make("Background");
        BGIntroController controller = background.AddComponent<BGIntroController>();
        controller.compAudio = background.AddComponent<AudioSource>();
        controller.compAudio.clip = Clip("mover_appears");
        // Each mover sits 10 units from the centre on its own side (red left, blue up, yellow
        // right, green down) and starts with its renderer disabled through Hidden, so none shows
        // until an Animator event names its Show method.
        controller.sprRendRedMover = Hidden(Renderer(Make("Red Mover", background, -10, 0), "mover_red"));
        controller.sprRendBlueMover = Hidden(Renderer(Make("Blue Mover", background, 0, 10), "mover_blue"));
        controller.sprRendYellowMover = Hidden(Renderer(Make("Yellow Mover", background, 10, 0), "mover_yellow"));
        controller.sprRendGreenMover = Hidden(Renderer(Make("Green Mover", background, 0, -10), "mover_green"));
        // Null-trigger events at delays 0.5, 1, 1.5 and 2 name ShowRedMover through
        // ShowGreenMover, the same clockwise order the movers were placed in.
        Animate(background, (null, 0.5f, "ShowRedMover"), (null, 1f, "ShowBlueMover"), (null, 1.5f, "ShowYellowMover"), (null, 2f, "ShowGreenMover"));
    }

    private static void TitleScreen()
    {
        // CameraShake goes on this scene's camera only, and it shakes nothing until ActivateShake
        // records the camera's rest position.
        Camera().AddComponent<CameraShake>();

        GameObject go = Make("Title");
        go.AddComponent<AudioSource>().clip = Clip("start");
        TitleScreenController title = go.AddComponent<TitleScreenController>();
        title.goLogo = Make("Logo", null, 0, 10);
        Renderer(title.goLogo, "logo");
        title.goWalls = Make("Walls");
        Renderer(title.goWalls, "walls");
        title.sprBGRed = Sprite("bg_red");
        title.sprBGYellow = Sprite("bg_yellow");
        title.sprBGBlue = Sprite("bg_blue");
        title.sprBGGreen = Sprite("bg_green");

        // Mobile and desktop prompts hang under separate parents; each has a visible prompt and an
        // inactive loading label at the same spot 20 below centre, so one can take the other's
        // place.
        GameObject mobile = Make("Mobile");
        title.goLabelMobile = Make("Label Mobile", mobile, 0, -20);
        Label(title.goLabelMobile, "touch_to_start");
        title.goLoadingMobile = Make("Loading Mobile", mobile, 0, -20, false);
        Label(title.goLoadingMobile, "loading");
        GameObject desktop = Make("Desktop");
        title.goLabelDesktop = Make("Label Desktop", desktop, 0, -20);
        Label(title.goLabelDesktop, "press_any_key");
        title.goLoadingDesktop = Make("Loading Desktop", desktop, 0, -20, false);
        Label(title.goLoadingDesktop, "loading");

        // LabelPulsing gets the very objects the title controller holds, so both scripts work on
        // one set of four labels.
        LabelPulsing pulsing = go.AddComponent<LabelPulsing>();
        pulsing.goLabelDesktop = title.goLabelDesktop;
        pulsing.goLabelMobile = title.goLabelMobile;
        pulsing.goLoadingDesktop = title.goLoadingDesktop;
        pulsing.goLoadingMobile = title.goLoadingMobile;
        Animate(go, (null, 0.5f, "DoFirstPulse"), (null, 0.6f, "DoSecondPulse"), (null, 0.7f, "DoThirdPulse"));
    }

    private static void MenuScreen()
    {
        Player.Model player = ShootingScreen();

        LevelsInfo info = Make("Levels Info").AddComponent<LevelsInfo>();
        info.sprWallsTopDoorBlocked = Sprite("wall_top_blocked");
        info.sprWallsTopRightDoorBlocked = Sprite("wall_top_right_blocked");
        info.sprWallsRightDoorBlocked = Sprite("wall_right_blocked");
        info.sprWallFree = Sprite("wall_free");

        GameObject go = Make("Menu");
        AudioSource preview = go.AddComponent<AudioSource>();
        Menu_C menu = go.AddComponent<Menu_C>();
        menu.obj_player = player;
        menu.compAudioPreview = preview;
        // Unlike the named clips elsewhere, the six song previews load from Resources by fixed
        // path, Music/Song1 to Music/Song6; Resources.Load gives null for a path with no asset,
        // which leaves that preview unset.
        menu.clipPreview1 = Resources.Load<AudioClip>("Music/Song1");
        menu.clipPreview2 = Resources.Load<AudioClip>("Music/Song2");
        menu.clipPreview3 = Resources.Load<AudioClip>("Music/Song3");
        menu.clipPreview4 = Resources.Load<AudioClip>("Music/Song4");
        menu.clipPreview5 = Resources.Load<AudioClip>("Music/Song5");
        menu.clipPreview6 = Resources.Load<AudioClip>("Music/Song6");

        menu.goLeftArrow = Arrow("Left Arrow", go, -20, 0);
        menu.goRightArrow = Arrow("Right Arrow", go, 20, 0);
        // Only the up arrow gets an event: trigger moveUp, delay 0.3, then GoToGameScreen; the
        // side arrows get an Animator with no events.
        menu.goUpArrow = Arrow("Up Arrow", go, 0, 20, ("moveUp", 0.3f, "GoToGameScreen"));
        menu.goScreens = Screens(9);

        menu.goLoading = Make("Loading", go, 0, -25, false);
        Label(menu.goLoading, "loading");
        menu.goCredits = Make("Credits Label", go, 0, 10);
        Label(menu.goCredits, "credits");
        // The custom label is plain Text with no TranslatedText, so unlike the credits and endless
        // labels it carries no translation ID.
        menu.goCustom = Make("Custom Label", go, 0, 10);
        Text(menu.goCustom);
        menu.goEndless = Make("Endless Label", go, 0, 10);
        Label(menu.goEndless, "endless");

        // The level number is drawn as two sprite renderers, tens and units, under one parent 10
        // above centre; both start with no sprite.
        menu.goLevelLabel = Make("Level Label", go, 0, 10);
        menu.goLevelLabelTens = Make("Tens", menu.goLevelLabel);
        Renderer(menu.goLevelLabelTens, null);
        menu.goLevelLabelUnits = Make("Units", menu.goLevelLabel);
        Renderer(menu.goLevelLabelUnits, null);

        menu.goDone = Make("Done", go, 0, -10);
        Renderer(menu.goDone, null);
        menu.sprDoneC = Sprite("rank_C");
        menu.sprDoneB = Sprite("rank_B");
        menu.sprDoneA = Sprite("rank_A");
        menu.sprDoneAPlus = Sprite("rank_A+");
        menu.goNope = Make("Nope", go, 0, 20, false);
        Renderer(menu.goNope, "nope");
        menu.textTimer = Text(Make("Timer", go, 0, -10));
        menu.statsLevel = Text(Make("Stats", go, 0, -28));
    }

    private static void CustomLevelsScreen()
    {
        Player.Model player = ShootingScreen();

        GameObject infoObject = Make("Custom Levels Info");
        infoObject.AddComponent<CustomLevelsInfo>().compAudio = infoObject.AddComponent<AudioSource>();

        GameObject go = Make("Custom");
        CustomScreen custom = go.AddComponent<CustomScreen>();
        custom.obj_player = player;
        custom.goLeftArrow = Arrow("Left Arrow", go, -20, 0);
        custom.goRightArrow = Arrow("Right Arrow", go, 20, 0);
        custom.goUpArrow = Arrow("Up Arrow", go, 0, 20, ("moveUp", 0.3f, "GoToGameScreen"));
        // The down arrow exists only on this screen: after trigger moveDown and a 0.3 delay it
        // names ReturnToMenuScreenFromCustom.
        custom.goDownArrow = Arrow("Down Arrow", go, 0, -20, ("moveDown", 0.3f, "ReturnToMenuScreenFromCustom"));
        // goFirstScreen is found by the name Screens gives index 0; if that naming changed, Find
        // would give null and the .gameObject access would throw.
        custom.goScreens = Screens(21);
        custom.goFirstScreen = custom.goScreens.transform.Find("Screen 0").gameObject;
        custom.sprWallTopBot = Sprite("wall_top_bottom");
        custom.sprWallLeftRightBot = Sprite("wall_left_right_bottom");
        custom.sprWallLeftTopBot = Sprite("wall_left_top_bottom");

        custom.goLoading = Make("Loading", go, 0, -25, false);
        Label(custom.goLoading, "loading");
        custom.goDone = Make("Done", go, 0, -10);
        Renderer(custom.goDone, null);
        custom.sprDoneC = Sprite("rank_C");
        custom.sprDoneB = Sprite("rank_B");
        custom.sprDoneA = Sprite("rank_A");
        custom.sprDoneAPlus = Sprite("rank_A+");
        custom.textTimer = Text(Make("Timer", go, 0, -10));
        custom.levelName = Text(Make("Level Name", go, 0, 10));
    }

    private static void GameScreen()
    {
        // Unlike the menu and custom screens, the game screen adds the play components to the
        // player object itself, reaching it through the model.
        Player.Model model = ShootingScreen();
        GameObject player = model.gameObject;
        model.sprDead = Sprite("player_dead");
        player.AddComponent<WallPulsing>();
        player.AddComponent<Player_C>();
        player.AddComponent<Rythm>();
        if (Host.autoplay)
            player.AddComponent<AutomaticShooter>();

        GameObject background = Make("Background");
        // The background starts on bg_red, also the first entry of sprBackgrounds, but each Sprite
        // call makes a new object, so the renderer's sprite and that entry are different objects
        // sharing one name.
        Renderer(background, "bg_red");
        Background_C backgroundController = background.AddComponent<Background_C>();
        backgroundController.sprBackgrounds = new[] { Sprite("bg_red"), Sprite("bg_blue"), Sprite("bg_purple"), Sprite("bg_green") };
        backgroundController.goSplitBackground = Make("Split Background", background);
        Renderer(backgroundController.goSplitBackground, "bg_split");

        GameObject walls = Make("Walls");
        Renderer(walls, "walls");
        walls.AddComponent<Animator>();
        walls.AddComponent<WallPulsing>();

        MoverPooler pooler = Make("Movers").AddComponent<MoverPooler>();
        pooler.sprEnemy = Sprite("enemy");
        pooler.sprFriend = Sprite("friend");

        // GUI
        GameObject gui = Make("GUI");
        // Time Info sits 105 below the GUI origin; the best pair sits at x -60 and the current
        // pair at 60, each value 30 below its label, and New Record later goes 40 above.
        GameObject timeInfo = Make("Time Info", gui, 0, -105);
        GUI_C guiController = gui.AddComponent<GUI_C>();
        guiController.textScreenTimer = Text(Make("Timer", gui, 245, 275));
        guiController.goBestLabel = Make("Best Label", timeInfo, -60, 0);
        guiController.goBestTime = Make("Best Time", timeInfo, -60, -30);
        guiController.goCurrentLabel = Make("Current Label", timeInfo, 60, 0);
        guiController.goCurrentTime = Make("Current Time", timeInfo, 60, -30);
        Label(guiController.goBestLabel, "best_time");
        Text(guiController.goBestTime);
        Label(guiController.goCurrentLabel, "current_time");
        Text(guiController.goCurrentTime);
        // These GUI labels are held by no field here; the streak label and its number share one
        // position.
        Label(Make("Streak Label", gui, -220, -275), "streak");
        Text(Make("Streak Number Label", gui, -220, -275));
        Label(Make("Biggest Streak Label", gui, 0, 40), "biggest_streak").enabled = false;
        Text(Make("Biggest Streak Number Label", gui, 0, 0));
        Text(Make("Rank Label", gui, 0, -40));
        Label(Make("Your Rank Is Label", gui, 0, 80), "your_rank_is").enabled = false;
        Text(Make("Rank Adjective Label", gui, 0, -80));
        GameObject message = Make("Message Label", gui, 0, 150);
        Text(message).color.a = 0;

        // Loss
        GameObject events = Make("Events");
        // Arrows is made inactive, so the retry and menu arrows made under it stay hidden with it
        // even though each is active itself.
        GameObject arrows = Make("Arrows", events, 0, 0, false);
        GameObject results = Make("Results", events);
        GameObject menuLabel = Make("Menu Label", results, 0, -40);
        Label(menuLabel, "menu_label").enabled = false;
        Animate(menuLabel, ("active", 1f, "NotifyLabelAnimationHasBeenCompleted"));
        menuLabel.AddComponent<AnimationCompleted>();
        GameObject reason = Make("Reason", events, 0, 450);
        Text(reason);
        GameObject newRecord = Make("New Record", timeInfo, 0, 40);
        newRecord.AddComponent<Animator>();

        Event_C eventController = events.AddComponent<Event_C>();
        eventController.goArrows = arrows;
        // Both arrows get a Collider2D that starts disabled; their shot events, after 0.3, name
        // RetryLevel and ReturnToMenuScreen.
        Arrow("Retry Arrow", arrows, 0, 20, ("shot", 0.3f, "RetryLevel")).AddComponent<Collider2D>().enabled = false;
        Arrow("Menu Arrow", arrows, 0, -20, ("shot", 0.3f, "ReturnToMenuScreen")).AddComponent<Collider2D>().enabled = false;
        eventController.goWalls = walls;
        eventController.goVerticalRects = Rects("Vertical Rects", events);
        eventController.goHorizontalRects = Rects("Horizontal Rects", events);
        eventController.goTutorialText = message;
        eventController.goTimeInfo = timeInfo;
        eventController.goResults = results;
        eventController.goReason = reason;
        eventController.textNewRecord = Label(newRecord, "new_record");
        // These reach the Text components that Label and Text added to the GUI objects above, so
        // the GUI block must run first or GetComponent finds nothing.
        eventController.textBestTime = guiController.goBestLabel.GetComponent<Text>();
        eventController.textBestTimeAmount = guiController.goBestTime.GetComponent<Text>();

        // The spawner starts before the game, which spawns its first pattern on its own start.
        PatternSpawner spawner = Make("Pattern Spawner").AddComponent<PatternSpawner>();

        GameObject game = Make("Game");
        Game_C gameController = game.AddComponent<Game_C>();
        gameController.obj_player = model;
        gameController.playerTransf = player.transform;
        gameController.pattern_spawner = spawner;
        gameController.goWalls = walls;
        gameController.compAudio = game.AddComponent<AudioSource>();
        gameController.closedSFX = Clip("closed");
        gameController.goLoadingHorizontal = Make("Loading Horizontal", game);
        Label(gameController.goLoadingHorizontal, "loading");
        gameController.goLoadingVertical = Make("Loading Vertical", game);
        Label(gameController.goLoadingVertical, "loading");
        gameController.goBlinkingLayer = Make("Blinking Layer", game);
        Renderer(gameController.goBlinkingLayer, "blink");
        gameController.goLevelCleared = Make("Level Cleared", game);
        Label(gameController.goLevelCleared, "level_cleared").color.a = 0;
        TranslatedText placed = gameController.goLevelCleared.GetComponent<TranslatedText>();
        placed.variablePosition = true;
        placed.posDesktop = new Vector2(0, 0);
        placed.posMobile = new Vector2(0, 150);
        gameController.sprCloseLeft = Sprite("walls_closed_left");
        gameController.sprCloseTop = Sprite("walls_closed_top");
        gameController.sprCloseRight = Sprite("walls_closed_right");
        gameController.sprCloseDown = Sprite("walls_closed_down");
        gameController.loadingYourSongs = Label(Make("Loading Your Songs", game), "loading_your_songs");
        gameController.loadingYourSongs.enabled = false;

        Make("Tutorial").AddComponent<TutorialControl>();
    }

    private static void CreditsScreen()
    {
        Camera();
        Make("Credits").AddComponent<Credits_C>().textCredits = Label(Make("Credits Text"), "credits_text");
    }

    // The camera, the player and, with --mobile, the pad of a screen where the player shoots.
    private static Player.Model ShootingScreen()
    {
        GameObject camera = Camera();
        camera.AddComponent<AudioSource>();
        camera.AddComponent<SFX_C>().shotSnd = Clip("shot");
        camera.AddComponent<Input_C>();

        // The pad exists only with Host.mobile: it sits 60 below centre with buttons 10 up and
        // down and 12 left and right, tagged w, a, s and d.
        if (Host.mobile)
        {
            GameObject pad = Make("dpad", null, 0, -60);
            PadButton("dpad Up", pad, 0, 10, "w");
            PadButton("dpad Left", pad, -12, 0, "a");
            PadButton("dpad Down", pad, 0, -10, "s");
            PadButton("dpad Right", pad, 12, 0, "d");
        }

        GameObject player = Make("Player");
        Renderer(player, "player");
        return player.AddComponent<Player.Model>();
    }

    /// <summary>
    /// tag names both the tag and the sprite, so tag w gives sprite dpad_w; each button is on layer
    /// dpad with an 8 by 8 collider.
    /// </summary>
    private static void PadButton(string name, GameObject pad, float x, float y, string tag)
    {
        GameObject button = Make(name, pad, x, y);
        button.tag = tag;
        button.layer = LayerMask.NameToLayer("dpad");
        Renderer(button, "dpad_" + tag);
        button.AddComponent<Collider2D>().size = new Vector2(8, 8);
    }

    /// <summary>
    /// Each scene makes its own camera tagged MainCamera; it is returned so TitleScreen and
    /// ShootingScreen can add their components to it.
    /// </summary>
    private static GameObject Camera()
    {
        GameObject camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraSetter>();
        return camera;
    }

    /// <summary>
    /// SetParent keeps local coordinates (worldPositionStays false), so x and y are offsets from
    /// the parent, or world coordinates without one, and z is always 0; an object made inactive
    /// hides every child later made under it.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Screen i sits at x = i * 64, so 9 screens span 0 to 512 and 21 span 0 to 1280; each is named
    /// Screen i, tagged Screen and has a child Wall renderer.
    /// </summary>
    private static GameObject Screens(int count)
    {
        GameObject screens = Make("Screens");
        for (int i = 0; i < count; i++)
        {
            GameObject screen = Make("Screen " + i, screens, i * 64, 0);
            screen.tag = "Screen";
            Renderer(Make("Wall", screen), "wall");
        }
        return screens;
    }

    /// <summary>
    /// The events go straight to Animate, so an arrow given none still gets an Animator with no
    /// events; AnimationCompleted is added after it.
    /// </summary>
    private static GameObject Arrow(string name, GameObject parent, float x, float y, params (string, float, string)[] events)
    {
        GameObject arrow = Make(name, parent, x, y);
        Renderer(arrow, "arrow");
        Animate(arrow, events);
        arrow.AddComponent<AnimationCompleted>();
        return arrow;
    }

    private static GameObject Rects(string name, GameObject parent)
    {
        GameObject rects = Make(name, parent);
        Make("Rect 1", rects).AddComponent<Animator>();
        Make("Rect 2", rects).AddComponent<Animator>();
        return rects;
    }

    /// <summary>
    /// Each call adds a new Animator, and its events are added in the order given, each a trigger
    /// name, a delay and a method name.
    /// </summary>
    private static void Animate(GameObject go, params (string trigger, float delay, string method)[] events)
    {
        Animator animator = go.AddComponent<Animator>();
        foreach (var e in events)
            animator.AddEvent(e.trigger, e.delay, e.method);
    }

    /// <summary>
    /// A new Sprite on every call, so two calls with one name give separate objects that are not
    /// reference-equal.
    /// </summary>
    private static Sprite Sprite(string name) => new Sprite { name = name };

    /// <summary>
    /// 4410 samples at 44100 Hz on one channel make a 0.1-second clip; the last argument asks for a
    /// clip that is not streamed.
    /// </summary>
    private static AudioClip Clip(string name) => AudioClip.Create(name, 4410, 1, 44100, false);

    private static SpriteRenderer Renderer(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // A null name leaves the renderer with no sprite, as for the level digits and Done.
        renderer.sprite = sprite == null ? null : Sprite(sprite);
        return renderer;
    }

    private static SpriteRenderer Hidden(SpriteRenderer renderer)
    {
        renderer.enabled = false;
        return renderer;
    }

    private static Text Text(GameObject go) => go.AddComponent<Text>();

    /// <summary>
    /// Adds Text, then TranslatedText with the ID and font sizes 32 on desktop and 40 on mobile; it
    /// returns the Text, so callers that need the TranslatedText use GetComponent.
    /// </summary>
    private static Text Label(GameObject go, string id)
    {
        Text text = Text(go);
        TranslatedText translated = go.AddComponent<TranslatedText>();
        translated.ID = id;
        translated.fontSizeDesktop = 32;
        translated.fontSizeMobile = 40;
        return text;
    }
}
