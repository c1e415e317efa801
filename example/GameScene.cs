/*
 * Assembles the whole game hierarchy under one inactive root, adds components and fills their
 * serialized fields and UnityEvent listeners by reflection, then activates the root so every
 * component wakes with its links in place. Build runs top to bottom: camera and managers, inactive
 * prefab objects, the UI canvas with its score panels, the three mini games, the planet with its
 * biomes and info panel, the title menu, and a draggable globe. Small helpers create objects,
 * while Add, Set and On write private fields and fetch events by name, so each string must match a
 * field name exactly. Positions given to Make are local to the parent, so a UI child's pixel place
 * is the sum of its ancestors' offsets.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as Unity would load it from the scene file: every part of the game joined,
/// each serialized field set as the scene sets it. World objects stand in world units (the camera shows
/// 5.6 x 10 of them), UI objects in screen pixels (1080 x 1920). Sprites are blank placeholders.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Program.Start registers Build under this name and loads the scene by it, so both sides must
    /// use this constant.
    /// </summary>
    public const string Name = "Planet";
    /// <summary>
    /// Targets are put on this layer, and arrows and rings get the mask 1 &lt;&lt; 8 = 256, so
    /// their overlap checks find only targets.
    /// </summary>
    private const int TargetLayer = 8;
    /// <summary>
    /// The four dust sprites use this layer, and the cleaning tool's mask 1 &lt;&lt; 9 = 512 finds
    /// only them, so the tool and the arrows never pick up each other's objects.
    /// </summary>
    private const int DebrisLayer = 9;

    public static void Build()
    {
        var scene = new GameObject(Name);
        scene.SetActive(false);//nothing wakes until every field is set

        // The camera keeps its defaults: an orthographicSize of 5 over 1920 pixels gives 10 / 1920
        // = 1/192 world units per pixel.
        var camera = Add<Camera>(Make("Main Camera", scene, 0, 0));
        // With the camera's x and y at zero, screen pixel (540, 960) maps to world (0, 0) and
        // pixel (540, 1920) maps to world (0, 5).
        camera.transform.position = new Vector3(0, 0, -10);
        // Reads the single touch each frame and raises the static touch events that the dragging
        // and shooting components listen to; without it no touch command reaches the game.
        Add<TouchInputManager>(Make("Touch Input", scene, 0, 0));
        var options = Add<OptionsManager>(Make("Options", scene, 0, 0));
        var flags = Add<PlayerPrefBoolManager>(Make("Player Pref Flags", scene, 0, 0));

        // Prefabs, kept under an inactive holder
        var prefabs = Make("Prefabs", scene, 0, 0);
        // Objects under this holder never run Update while it stays inactive. They are passed by
        // reference into fields of the bow, the thrower, the cleaning tracker and the biomes.
        prefabs.SetActive(false);
        var arrow = Sprite("Arrow", prefabs, 0, 0);
        Add<Rigidbody2D>(arrow);
        Add<ArrowManager>(arrow, ("layerToDetect", (LayerMask)(1 << TargetLayer)));
        // ArrowManager.Awake subscribes Miss to this component's OnDestroy, so the component must
        // be on the arrow by the time Awake runs. Adding it after ArrowManager works because the
        // holder is inactive and Awake has not run yet.
        Add<DestroyOnBecameInvisible>(arrow);
        var ring = Sprite("Ring", prefabs, 0, 0);
        Add<Rigidbody2D>(ring);
        var ringManager = Add<RingManager>(ring, ("layerToDetect", (LayerMask)(1 << TargetLayer)));
        // A ring that lands on a target calls SetTargetSortOrder on this same ring.
        On(ringManager, "OnHitUnityEvent").AddListener(ringManager.SetTargetSortOrder);
        Add<ScaleDownWithDistanceFromStart>(ring, ("scaleSpeed", .1f));
        var debris = Make("Debris", prefabs, 0, 0);
        for (int i = 0; i < 4; i++)
            Collider(Sprite("Dust " + (i + 1), debris, i % 2 == 0 ? i - 1 : 0, i % 2 == 1 ? i - 2 : 0), .2f).gameObject.layer = DebrisLayer;
        var buildIcon = Make("Build Icon", prefabs, 0, 0, true);
        // The three Images are children of the icon, and ImageFill receives them as fields; each
        // biome later gets this icon as its buildIcon.
        Add<ImageFill>(buildIcon, ("buildIconImage", Add<Image>(Make("Build Icon Image", buildIcon, 0, 0, true))),
            ("buildIconBackground", Add<Image>(Make("Build Icon Background", buildIcon, 0, 0, true))),
            ("lockedIcon", Add<Image>(Make("Locked Icon", buildIcon, 0, 0, true))));

        // The UI canvas
        var canvas = Make("Canvas", scene, 0, 0, true);
        // UI positions are pixels from the canvas origin, so this label sits near the top right of
        // the 1080 x 1920 screen.
        Add<DisplayCoins>(Label("Coins", canvas, 980, 1860, "0").gameObject);
        // Both score canvases sit at the screen centre, so the labels below are offsets from (540,
        // 960): Score at (0, 100) lands at pixel (540, 1060).
        var scoreCanvas = Make("Score Canvas", canvas, 540, 960, true);
        var planetScore = Make("Planet Score", scoreCanvas, 0, 0, true);
        // The panel starts hidden. ShotGame hands it to each shot game as PlanetScoreCanvasObject,
        // and its Continue button hides it again.
        planetScore.SetActive(false);
        Add<ScoreCanvas>(scoreCanvas, ("scoreText", Label("Score", planetScore, 0, 100, "")), ("goldText", Label("Gold", planetScore, 0, 0, "")),
            ("waitTimeText", Label("Wait Time", planetScore, 0, -100, "")));
        // The button is a child of the hidden panel, so press Continue finds it only while the
        // panel is shown.
        Button("Continue", planetScore, 0, -200, () => planetScore.SetActive(false));
        var arcadeScoreCanvas = Make("Arcade Score Canvas", canvas, 540, 960, true);
        var arcadeScore = Make("Arcade Score", arcadeScoreCanvas, 0, 0, true);
        // Hidden like the planet panel; ShotGame passes it as ArcadeScoreCanvasObject, and
        // ArcadeContinue hides it.
        arcadeScore.SetActive(false);
        Add<ArcadeScoreCanvas>(arcadeScoreCanvas, ("scoreText", Label("Arcade Score Points", arcadeScore, 0, 100, "")),
            ("goldText", Label("Arcade Score Gold", arcadeScore, 0, 0, "")));
        Button("ArcadeContinue", arcadeScore, 0, -200, () => arcadeScore.SetActive(false));
        // Restart calls the options manager directly and sits at the top left, opposite the coin
        // count.
        Button("Restart", canvas, 100, 1860, options.Restart);

        // The mini games
        var miniGames = Add<MiniGameManager>(Make("Mini Games", scene, 0, 0));
        // One hit, one miss and one ready sprite are shared by the five shot images of both shot
        // games; their names are what show prints for each image.
        var hit = new Sprite { name = "hit" };
        var miss = new Sprite { name = "miss" };
        var ready = new Sprite { name = "ready" };

        var archery = Make("Archery", miniGames.gameObject, 0, 0);
        var bow = Make("Bow", archery, 0, -3.5f);
        bow.transform.eulerAngles = new Vector3(0, 0, 90);//the bow points up the screen
        // The arrow on the bow is the bow's child and has a 1.1 collider; the shoot and new-arrow
        // events below hide it and show it again.
        var arrowToPull = Collider(Sprite("Arrow To Pull", bow, 0, 0), 1.1f).gameObject;
        var bowManager = Add<BowManager>(bow, ("arrowToPull", arrowToPull), ("arrowToShoot", arrow), ("minArrowHeight", -1f), ("maxArrowHeight", 0f));
        On(bowManager, "OnShootUnityEvent").AddListener(() => arrowToPull.SetActive(false));
        On(bowManager, "OnNewArrowReturnUnityEvent").AddListener(() => arrowToPull.SetActive(true));
        // Arrows check a .25 radius plus the target's collider radius. The large target at (0, 3)
        // therefore counts a hit within .75 of its centre, for 20 points and 5 coins. The small
        // one at (-1.5, 2) counts a hit within .55, for 30 points and 10 coins.
        var archeryTargets = new[] { Target("Archery Target", archery, 0, 3, .5f, 20, 5), Target("Archery Target Small", archery, -1.5f, 2, .3f, 30, 10) };
        var lastArrow = Label("Last Arrow", archery, 540, 1500, "Last arrow!").gameObject;
        var archeryGame = ShotGame(archery, "Archery", archeryTargets, Label("Archery Points", archery, 540, 1800, "0"), hit, miss, ready, planetScore, arcadeScore, miniGames);
        // Each time the archery game is enabled, the last-arrow notice is hidden, so a notice left
        // from an earlier round does not carry over.
        On(archeryGame, "onEnable").AddListener(() => lastArrow.SetActive(false));
        // A hit and a miss both call OnNewArrowInvoke, so the bow gets a new arrow whatever the
        // outcome of the shot.
        On(archeryGame, "onShotHitUnityEvent").AddListener(bowManager.OnNewArrowInvoke);
        On(archeryGame, "onShotMissedUnityEvent").AddListener(bowManager.OnNewArrowInvoke);
        // The event for ShotNumber 4 shows the notice; with five shot images, that is the shot
        // before the last.
        Set(archeryGame, ("shotEvents", new[] { ShotEvent(4, () => lastArrow.SetActive(true)) }));

        var ringToss = Make("Ring Toss", miniGames.gameObject, 0, 0);
        // The thrower sits near the bottom, like the bow, and gets the inactive ring as the object
        // to shoot.
        Add<ShootWithDrag>(Make("Thrower", ringToss, 0, -3.5f), ("objectToShoot", ring), ("moveSpeed", 4f));
        // Each ring target sits at (0, 0) of its own group, so the group's position places it: (0,
        // 1) for the first target and (1.5, 2) for the second.
        var ringTargets = new[] { Target("Ring Target 1", Make("Ring Target Group 1", ringToss, 0, 1), 0, 0, .3f, 20, 5),
            Target("Ring Target 2", Make("Ring Target Group 2", ringToss, 1.5f, 2), 0, 0, .3f, 10, 3) };
        var ringPoints = Label("Ring Points", ringToss, 540, 1800, "0");
        var ringGame = ShotGame(ringToss, "Ring", ringTargets, ringPoints, hit, miss, ready, planetScore, arcadeScore, miniGames);
        foreach (Target target in ringTargets)
        {
            // The face is a sibling of the target under its group rather than its child, so
            // turning the face does not turn or rescale the target.
            var face = Make(target.name + " Face", target.transform.parent.gameObject, 0, 0);
            var popup = Sprite(target.name + " Popup", face, 0, 0);
            popup.SetActive(false);
            // RotateToFaceUIRect follows the target's transform and turns the face toward the ring
            // points label.
            var rotate = Add<RotateToFaceUIRect>(face, ("transformToFollow", target.transform), ("rectToFace", ringPoints.transform),
                ("transformToRotate", face.transform));
            On(rotate, "onActivateUnityEvent").AddListener(() => popup.SetActive(true));
        }
        // At ShotNumber 3 the ring game calls its own RevertTargetScales.
        Set(ringGame, ("shotEvents", new[] { ShotEvent(3, ringGame.RevertTargetScales) }));

        var cleaning = Make("Cleaning", miniGames.gameObject, 0, 0);
        var tool = Sprite("Cleaning Tool", cleaning, 0, 0);
        tool.SetActive(false);
        // The tracker counts against the debris holder with a maximum of 4, the number of dust
        // sprites made above.
        var tracker = Add<TrackObjectsDestroyed>(cleaning, ("objectsToDestroy", debris), ("maxObjects", 4f));
        var toolDestroy = Add<DestroyObjectsWithinRange>(tool, ("layerToDetect", (LayerMask)(1 << DebrisLayer)));
        // Every debris object that the tool destroys adds one to the tracker's count.
        On(toolDestroy, "onDestroy").AddListener(tracker.AddToNumberDestroyed);
        var countdownText = Label("Countdown", cleaning, 540, 1700, "0:20");
        // The 20-second start matches the label's initial text of 0:20.
        var countdown = Add<CountdownText>(countdownText.gameObject, ("startTime", 20f));
        // When the time runs out, the tracker works out the share of debris destroyed.
        On(countdown, "onTimeEnd").AddListener(tracker.CalculatePercentageDestroyed);
        // FollowTouchPoint gets the hidden tool as the object to activate.
        var following = Add<FollowTouchPoint>(cleaning, ("objectToActivate", tool));
        // Both first-touch listeners run in the order they were added: destruction is enabled
        // after .1 second, then the countdown starts.
        On(following, "onFirstTouch").AddListener(() => toolDestroy.EnableDestroyAfterTime(.1f));
        On(following, "onFirstTouch").AddListener(countdown.StartCountdown);
        var bossDialogue = Label("Boss Dialogue", cleaning, 540, 1500, "Help! Clean up the ocean").gameObject;
        bossDialogue.SetActive(false);
        // Enabling the cleaning game checks the BossDialogueSeen flag, and the listeners below act
        // on its answer.
        On(Add<OnEnableInvokeUnityEvent>(cleaning), "unityEvent").AddListener(() => flags.CheckPlayerPref("BossDialogueSeen"));
        On(flags, "onBoolFalseWhenChecked").AddListener(() => bossDialogue.SetActive(true));
        // The dialogue is shown first and the flag is then stored as true. The next check
        // therefore takes the true branch, so the dialogue appears only while the stored flag is
        // false.
        On(flags, "onBoolFalseWhenChecked").AddListener(() => flags.SetPlayerPrefToTrue("BossDialogueSeen"));
        On(flags, "onBoolTrueWhenChecked").AddListener(() => bossDialogue.SetActive(false));

        // Field names are matched exactly by reflection, including case, so each name here must
        // match a field of MiniGameManager.
        Set(miniGames, ("ArcheryMiniGame", archery), ("RingTossMiniGame", ringToss), ("CleaningMiniGame", cleaning));
        foreach (GameObject game in new[] { archery, ringToss, cleaning })
        {
            // Each game starts off. Leaving a game triggers ReenablesObject, the counterpart of
            // the AddObjectToEnable call in hidePlanet below.
            game.SetActive(false);
            On(Add<OnDisableInvokeUnityEvent>(game), "unityEvent").AddListener(miniGames.ReenablesObject);
        }

        // The planet and its biomes, unlocked after the wait that a mini game's score sets
        var planet = Make("Planet", canvas, 540, 700, true);
        // Build icons stack in a vertical group 400 pixels to the right of the planet's centre.
        var buildIcons = Add<VerticalLayoutGroup>(Make("Build Icons", planet, 400, 0, true));
        var info = Make("Planet Info", canvas, 540, 1200, true);
        // Terra is the higher tier: each biome names it as its higherTierUnlockable, and Terra
        // lists the biomes as its lowerTierUnlockables below.
        var terra = Add<UnlockableObject>(Make("Terra", planet, 0, 0, true));
        var restored = Label("Terra Restored", planet, 0, 300, "Terra restored!").gameObject;
        restored.SetActive(false);
        On(terra, "onUnlockUnityEvent").AddListener(() => restored.SetActive(true));
        var planetInfo = Add<PlanetInfo>(info, ("planetName", "Terra"));
        // Registers the planet with the mini game manager before hiding it; every biome button and
        // arcade button runs this first.
        UnityAction hidePlanet = () => { miniGames.AddObjectToEnable(planet); planet.SetActive(false); };
        // The last argument is availableForUnlockAtStart, so forest and desert start available and
        // ocean does not.
        var forest = Biome("Forest", terra, -300, "Fox", buildIcon, buildIcons, planetInfo, true);
        // The listeners run in the order given: hide the planet, choose forest as the unlockable,
        // open archery, then mark the game as played for the planet.
        var forestArchery = Button("ForestArchery", forest.gameObject, 0, -100, hidePlanet, () => miniGames.SetCurrentUnlockable(forest),
            () => miniGames.ToggleArcheryGame(true), () => miniGames.SetIsForPlanet(true));
        var desert = Biome("Desert", terra, 0, "Camel", buildIcon, buildIcons, planetInfo, true);
        var desertRingToss = Button("DesertRingToss", desert.gameObject, 0, -100, hidePlanet, () => miniGames.SetCurrentUnlockable(desert),
            () => miniGames.ToggleRingTossGame(true), () => miniGames.SetIsForPlanet(true));
        var ocean = Biome("Ocean", terra, 300, "Dolphin", buildIcon, buildIcons, planetInfo, false);
        // The ocean gets two buttons at different heights, and the events below keep only one of
        // them active at a time.
        var oceanClean = Button("OceanClean", ocean.gameObject, 0, -200, hidePlanet, () => miniGames.SetCurrentUnlockable(ocean),
            () => miniGames.ToggleCleaningGame(true)).gameObject;
        var oceanArchery = Button("OceanArchery", ocean.gameObject, 0, -100, hidePlanet, () => miniGames.SetCurrentUnlockable(ocean),
            () => miniGames.ToggleArcheryGame(true), () => miniGames.SetIsForPlanet(true)).gameObject;
        Set(forest, ("unlockButton", forestArchery));
        Set(desert, ("unlockButton", desertRingToss));
        // oceanArchery holds the GameObject, so its Button component is fetched for the
        // unlockButton field.
        Set(ocean, ("unlockButton", oceanArchery.GetComponent<Button>()));
        // While the ocean is not available, only the cleaning button shows; once the ocean is
        // available, the archery button replaces it.
        On(ocean, "onNotAvailableUnityEvent").AddListener(() => { oceanArchery.SetActive(false); oceanClean.SetActive(true); });
        On(ocean, "onAvailableUnityEvent").AddListener(() => { oceanArchery.SetActive(true); oceanClean.SetActive(false); });
        Set(terra, ("lowerTierUnlockables", new[] { forest, desert, ocean }));
        Set(planetInfo, ("biomes", new[] { forest, desert, ocean }));
        // Unlike the biome buttons, the arcade buttons pass false to SetIsForPlanet.
        Button("ArcadeArchery", planet, -300, -400, hidePlanet, miniGames.ActivateArcadeArchery, () => miniGames.SetIsForPlanet(false));
        Button("ArcadeRingToss", planet, 300, -400, hidePlanet, miniGames.ActivateArcadeRingToss, () => miniGames.SetIsForPlanet(false));
        Button("Info", planet, 0, -500, () => info.SetActive(true));

        // Planet info, shown by the Info button
        var completion = Label("Completion", info, 0, 100, "");
        var species = Label("Latest Species", info, 0, 0, "");
        var completionFill = Add<Image>(Make("Completion Fill", info, 0, 200, true));
        // Each time PlanetInfo raises onInfoUpdate, its two strings and its fill value are copied
        // into the panel.
        On(planetInfo, "onInfoUpdate").AddListener(() =>
        {
            completion.text = planetInfo.biomeCompletionString;
            species.text = planetInfo.latestSpeciesString;
            completionFill.fillAmount = planetInfo.completionValue;
        });
        Button("CloseInfo", info, 0, -100, () => info.SetActive(false));

        // The orbiting title menu
        var title = Make("Title", canvas, 540, 960, true);
        Add<Animator>(title);
        // CanvasAnimManager shares the title object with the Animator whose Zoom and Idle
        // parameters show prints.
        var canvasAnim = Add<CanvasAnimManager>(title);
        var orbit = Make("Orbit", title, 0, 0, true);
        var nodes = new TransformNode[3];
        string[] nodeNames = { "Play", "Planets", "Settings" };
        for (int i = 0; i < nodes.Length; i++)
        {
            var node = Make(nodeNames[i], orbit, 0, 0, true);
            Add<Image>(node);
            nodes[i] = Add<TransformNode>(node, ("Scaler", Add<ScaleToTargetScale>(node)));
            // Any node that becomes focused sets the animator back to idle.
            On(nodes[i], "onBecameFocused").AddListener(() => canvasAnim.SetIdle(true));
        }
        for (int i = 0; i < nodes.Length; i++)
            Set(nodes[i], ("LeftTransform", nodes[(i + 1) % 3]), ("RightTransorm", nodes[(i + 2) % 3]));
        // Starts with Play focused at 1.5 times scale and a spin speed of 180; swipes rotate the
        // container only between viewport heights .3 and .7.
        var radial = Add<RadialContainer>(orbit, ("directionToStartPopulating", Vector2.up), ("directionToFaceAfterPopulating", Vector2.right),
            ("transforms", nodes), ("focusedScale", new Vector2(1.5f, 1.5f)), ("minViewportYToRotate", .3f), ("maxViewportYToRotate", .7f),
            ("currrentFocusedNode", nodes[0]), ("spinSpeed", 180f), ("rotatesWithInputSwipe", true));
        Button("SpinLeft", title, -400, -700, () => radial.Rotate(false));
        Button("SpinRight", title, 400, -700, () => radial.Rotate(true));
        // Zooming in leaves only the focused node enabled, and zooming out enables all three
        // again.
        On(canvasAnim, "onZoomInUnityEvent").AddListener(radial.DisableTransformsExceptFocused);
        On(canvasAnim, "onZoomOutUnityEvent").AddListener(radial.EnableAllTransforms);
        // Sets Zoom to 1 and Idle to false, then raises the zoom-in event, in that order.
        Button("ZoomIn", title, -400, -800, () => canvasAnim.SetZoomFloat(1), () => canvasAnim.SetIdle(false), canvasAnim.InvokeOnZoomIn);
        Button("ZoomOut", title, 400, -800, () => canvasAnim.SetZoomFloat(0), canvasAnim.InvokeOnZoomOut);

        // A globe in the sky: it turns a little, and a touch on it drags it
        var globe = Collider(Sprite("Globe", scene, 2, 4), .5f).gameObject;
        Add<RotateOverTime>(globe, ("rotateAboutZ", true));
        Add<MoveWithDrag>(globe);

        // Activating the root wakes every component at once, after all fields and listeners are
        // set.
        scene.SetActive(true);
    }

    // One archery or ring toss game: its targets, point text, slider and five shot images
    private static LimitedShotGameManager ShotGame(GameObject game, string prefix, Target[] targets, Text pointText, Sprite hit, Sprite miss, Sprite ready,
        GameObject planetScore, GameObject arcadeScore, MiniGameManager miniGames)
    {
        // Five images at x 340, 440, 540, 640 and 740 centre the row on 540, at height 1650.
        var shotImages = new Image[5];
        for (int i = 0; i < shotImages.Length; i++)
            shotImages[i] = Add<Image>(Make(prefix + " Shot " + (i + 1), game, 340 + 100 * i, 1650, true));
        // targetsToScale and spriteRenderers are built from the same array, so their entries line
        // up with the targets index by index. Each target must carry both components, as Target
        // gives them.
        var manager = Add<LimitedShotGameManager>(game, ("targetsToScale", Array.ConvertAll(targets, t => t.GetComponent<ScaleToTargetScale>())),
            ("spriteRenderers", Array.ConvertAll(targets, t => t.GetComponent<SpriteRenderer>())),
            ("pointSlider", Add<Slider>(Make(prefix + " Slider", game, 540, 1750, true))), ("pointText", pointText),
            ("PlanetScoreCanvasObject", planetScore), ("ArcadeScoreCanvasObject", arcadeScore), ("shotImages", shotImages),
            ("hitSprite", hit), ("missSprite", miss), ("startSprite", ready));
        // Exiting the game hides its object, which in turn fires the OnDisableInvokeUnityEvent
        // added in Build.
        On(manager, "onGameExit").AddListener(() => game.SetActive(false));
        return manager;
    }

    /// <summary>
    /// Builds a scorable target: a sprite with a circle collider on the target layer, a
    /// ScaleToTargetScale, and a Target linked to the collider with its point and coin values.
    /// </summary>
    private static Target Target(string name, GameObject parent, float x, float y, float radius, int points, int coins)
    {
        var collider = Collider(Sprite(name, parent, x, y), radius);
        collider.gameObject.layer = TargetLayer;
        Add<ScaleToTargetScale>(collider.gameObject);
        return Add<Target>(collider.gameObject, ("collider", collider), ("pointValue", points), ("coinValue", coins));
    }

    private static UnlockableObject Biome(string name, UnlockableObject planet, float x, string species, GameObject buildIcon,
        VerticalLayoutGroup buildIcons, PlanetInfo planetInfo, bool available)
    {
        // Biomes are children of the planet's object, spaced by x along its centre line.
        var biome = Make(name, planet.gameObject, x, 0, true);
        Add<TimeStampUnlock>(biome);
        var countdown = Label(name + " Countdown", biome, 0, 100, "");
        var unlockable = Add<UnlockableObject>(biome, ("isTimeStampUnlocked", true), ("addsBuildIcons", true), ("higherTierUnlockable", planet),
            ("Name", name), ("timeCountdownText", countdown), ("buildIcon", buildIcon), ("buildIconSprite", new Sprite { name = name }),
            ("buildIconGroup", buildIcons), ("availableForUnlockAtStart", available));
        // The countdown label appears when either timestamp is set and hides once the biome is
        // unlocked or becomes available.
        On(unlockable, "onUnlockTimeStampSetUnityEvent").AddListener(() => countdown.gameObject.SetActive(true));
        On(unlockable, "onAvailableTimeStampSetUnityEvent").AddListener(() => countdown.gameObject.SetActive(true));
        On(unlockable, "onUnlockUnityEvent").AddListener(() => countdown.gameObject.SetActive(false));
        On(unlockable, "onAvailableUnityEvent").AddListener(() => countdown.gameObject.SetActive(false));
        // Unlocking a biome records its species as PlanetInfo's latest species.
        On(unlockable, "onUnlockUnityEvent").AddListener(() => planetInfo.SetLatestSpecies(species));
        return unlockable;
    }

    private static ShotNumberEvent ShotEvent(int shotNumber, UnityAction call)
    {
        // The event object is created here because the field of a new ShotNumberEvent would
        // otherwise be null, and AddListener would throw.
        var shotEvent = new ShotNumberEvent { ShotNumber = shotNumber, ShotUnityEvent = new UnityEvent() };
        shotEvent.ShotUnityEvent.AddListener(call);
        return shotEvent;
    }

    private static GameObject Make(string name, GameObject parent, float x, float y, bool ui = false)
    {
        // UI objects get a RectTransform when they are created, and world objects keep a plain
        // Transform.
        var go = new GameObject(name, ui ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
        // Passing false keeps the new object's local transform rather than its world one, so the
        // localPosition set next is relative to the parent.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    private static GameObject Sprite(string name, GameObject parent, float x, float y)
    {
        var go = Make(name, parent, x, y);
        // Each sprite gets its own Sprite named after its object, and that name is what show
        // reports.
        Add<SpriteRenderer>(go).sprite = new Sprite { name = name };
        return go;
    }

    private static CircleCollider2D Collider(GameObject go, float radius)
    {
        var collider = Add<CircleCollider2D>(go);
        collider.radius = radius;
        return collider;
    }

    private static Text Label(string name, GameObject parent, float x, float y, string text)
    {
        var label = Add<Text>(Make(name, parent, x, y, true));
        label.text = text;
        return label;
    }

    private static Button Button(string name, GameObject parent, float x, float y, params UnityAction[] calls)
    {
        var button = Add<Button>(Make(name, parent, x, y, true));
        // Listeners are added in argument order, and onClick runs them in that order.
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    private static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        // Fields are set right after AddComponent; on an inactive hierarchy, that is before the
        // component's Awake runs.
        return Set(go.AddComponent<T>(), fields);
    }

    // Sets serialized fields, private ones too, as the scene file does
    private static T Set<T>(T component, params (string field, object value)[] fields)
    {
        // The field is looked up on T, the static type. A misspelled name, or a private field
        // declared only in a base class, makes GetField return null, and SetValue then throws.
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    private static UnityEvent On(Component component, string field)
    {
        // Returns the component's own event object, so listeners added to it stay on the
        // component. The field must hold a UnityEvent, or the cast throws.
        return (UnityEvent)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(component);
    }
}
