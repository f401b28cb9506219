/*
 * Builds the match scene in code. A root object is created inactive, and the shared pitch is
 * added: ball, goal logic, kicker with its strike controller, five-pawn wall and input handler. A
 * MatchController is then given the pieces it references: the pre-match fly-over, cameras,
 * after-match player, HUD, pause, result, quit and restart screens, and the stadium dressing. Each
 * builder returns the component it made, so the caller can store it on the controller through Set
 * and the field's name. The pitch, pawn and small UI helpers (Window, Label, Tap, Hidden) are also
 * used by the tutorial scene, and the root is switched on only at the very end.
 */
using System.Linq;
using Assets.Content.Scripts.Core.Match.Audience;
using Assets.Content.Scripts.Core.Match.Ball;
using Assets.Content.Scripts.Core.Match.Banners;
using Assets.Content.Scripts.Core.Match.Cameras;
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.Core.Match.Replay;
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Match.WallCore;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.Core.Pawn.Appearance;
using Assets.Content.Scripts.Core.Tutorial.TutorialLogic;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.NextTurnAnnouncer;
using Assets.Content.Scripts.UI.Screens.Pause;
using Assets.Content.Scripts.UI.Screens.Quit;
using Assets.Content.Scripts.UI.Screens.RestartMatch;
using Assets.Content.Scripts.UI.Screens._InMatchScreen;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The match scene ("PhotonGameScene"): the pitch (ball, goal, kicker, wall), MatchController with
/// its pre-match fly-over, HUD, result view, after-match player and stadium; and the pitch part the
/// tutorial scene shares.
/// </summary>
public static partial class GameScenes
{
    /// <summary>What the match and the tutorial scenes both hold.</summary>
    private struct Pitch
    {
        public PawnController Kicker;
        public Wall Wall;
        public UIInputHandler Input;
    }

    static partial void BuildMatch()
    {
        var scene = new GameObject("Match");
        // The root stays inactive while everything below is added and wired, so objects under it
        // do not start running before their fields are filled. The last step of this method
        // activates it.
        scene.SetActive(false);
        var pitch = BuildPitch(scene);

        var controller = Add<MatchController>(scene, "MatchController");
        Set(controller, "_strikeType", StrikeType.Both);
        Set(controller, "_preMatchBehavior", BuildPreMatch(scene));
        // Passing true also finds managers on inactive children. The wall's five pawns are built
        // as children of the wall object, so this collects their animator managers.
        Set(controller, "_wallPawns", pitch.Wall.GetComponentsInChildren<PawnAnimatorControllerManager>(true));
        Set(controller, "_inMatchFrontCamera", Add<Camera>(scene, "InMatchFrontCamera"));
        Set(controller, "_inMatchBackCamera", Add<Camera>(scene, "InMatchBackCamera"));
        var afterMatchCamera = Add<Camera>(scene, "AfterMatchCamera");
        // The after-match camera and player start switched off. Only the controller keeps
        // references to them.
        afterMatchCamera.gameObject.SetActive(false);
        Set(controller, "_afterMatchCamera", afterMatchCamera);
        // This is a separate Forward pawn, built the same way as the pitch's kicker but not the
        // same object.
        var afterMatchPlayer = Pawn(scene, "AfterMatchPlayer", PawnRole.Forward);
        afterMatchPlayer.gameObject.SetActive(false);
        Set(controller, "_afterMatchPlayer", afterMatchPlayer);
        Set(controller, "_afterMatchPlayerAnimatorControllerManager", afterMatchPlayer.GetComponent<PawnAnimatorControllerManager>());

        // The pause screen is built before the HUD because the HUD's pause button needs the pause
        // screen's game object to open it.
        var pause = BuildPauseScreen(scene, pitch.Input);
        Set(controller, "_pauseScreen", pause);
        BuildInMatchView(scene, pitch.Input, controller, pause.gameObject);
        Set(controller, "_inMatchResultView", BuildResultView(scene));
        Set(controller, "_quitScreen", Hidden<QuitScreen>(scene, "QuitScreen"));
        Set(controller, "_restartMatchScreen", Hidden<RestartMatchScreen>(scene, "RestartMatchScreen"));
        BuildStadium(scene, controller);
        // The replay system gets the same kicker pawn that the strike controller drives.
        Set(Add<ReplaySystem>(scene, "ReplaySystem"), "_kicker", pitch.Kicker);
        scene.SetActive(true);
    }

    /// <summary>
    /// Ball, goal with keeper, the free-kick plugin's objects, the kicker with its strike controller,
    /// the wall of five pawns and the UI input handler.
    /// </summary>
    private static Pitch BuildPitch(GameObject scene)
    {
        var ball = Add<Rigidbody>(scene, "Ball");
        // The mass is set on the Rigidbody before Ball is added to the same object. The strike
        // controller later fetches Ball from that object with GetComponent.
        ball.mass = 0.43f;
        ball.gameObject.AddComponent<Ball>();

        var gameplay = Add<Shoot>(scene, "Gameplay");
        // Shoot takes the ball through a public field. The goal, keeper and camera components
        // below are added to the same Gameplay object with no fields set.
        gameplay._ball = ball;
        foreach (var type in new[] { typeof(GoalDetermine), typeof(GoalKeeperLevel), typeof(GoalKeeperHorizontalFly),
                     typeof(SlowMotion), typeof(SwitchCamera), typeof(CameraManager) })
            gameplay.gameObject.AddComponent(type);
        Add<GoalKeeper>(scene, "GoalKeeper");

        var kicker = Pawn(scene, "Kicker", PawnRole.Forward);
        var strike = Add<StrikeController>(scene, "StrikeController");
        Set(strike, "_ball", ball.GetComponent<Ball>());
        Set(strike, "_pawnController", kicker);
        // The swipe visualizer is added to the strike controller's own object and then handed back
        // to it.
        Set(strike, "_swipeVisualizer", strike.gameObject.AddComponent<SwipeVisualizer>());

        var wall = Add<Wall>(scene, "Wall");
        // Range(1, 5) yields WallPawn1 to WallPawn5, all parented under the wall object. The wall
        // stores their appearances, not their controllers.
        Set(wall, "_pawns", Enumerable.Range(1, 5)
            .Select(i => Pawn(wall.gameObject, "WallPawn" + i, PawnRole.WallDefender).GetComponent<PawnAppearance>()).ToArray());

        // Only the kicker, wall and input handler are returned. The input handler is made here, so
        // the match and the tutorial each get their own.
        return new Pitch { Kicker = kicker, Wall = wall, Input = Add<UIInputHandler>(scene, "UIInputHandler") };
    }

    /// <summary>
    /// A pawn: Animator and animator manager of its role, appearance (three haircuts, three beards,
    /// a body with Skin, Boots and Uniform materials) and a spline walker on a spline of its own.
    /// </summary>
    private static PawnController Pawn(GameObject parent, string name, PawnRole role)
    {
        var pawn = Add<PawnController>(parent, name);
        var go = pawn.gameObject;
        // The same role value also goes to the controller's player type further down, so the
        // animator manager and the controller agree on the kind of player.
        Set(go.AddComponent<PawnAnimatorControllerManager>(), "_pawnRole", role);
        var appearance = go.AddComponent<PawnAppearance>();
        Set(appearance, "_headAppearances", Head(go));
        var body = Add<SkinnedMeshRenderer>(go, "Body");
        // Three materials are cloned from the renderer's default one. The appearance finds them by
        // name, so these names must match the three name fields set just below.
        body.sharedMaterials = NewMaterials(body, "Skin", "Boots", "Uniform");
        Set(appearance, "_bodyMesh", body);
        Set(appearance, "_skinMaterialName", "Skin");
        Set(appearance, "_bootsMaterialName", "Boots");
        Set(appearance, "_uniformMaterialName", "Uniform");

        // The run-up path lies apart from the pawn (the walker moves the pawn along it).
        var spline = Add<BezierSpline>(Child(parent, name + "SplineParent"), name + "Spline");
        // The three points lie on the z axis at 0, 2.2 and 4.2, giving a straight path. The walker
        // below moves the pawn along it, while the spline itself lives under a separate parent.
        Set(spline, "_points", new[] { Vector3.zero, new Vector3(0f, 0f, 2.2f), new Vector3(0f, 0f, 4.2f) });
        var walker = go.AddComponent<SplineWalker>();
        Set(walker, "_spline", spline);

        Set(pawn, "_soccerPlayerType", role);
        Set(pawn, "_splineWalker", walker);
        Set(pawn, "_animator", go.GetComponent<Animator>());
        Set(pawn, "_pawnAppearance", appearance);
        return pawn;
    }

    private static HeadAppearance Head(GameObject pawn)
    {
        var head = new HeadAppearance();
        // Hair0 to Hair2 and Beard0 to Beard2 are children of the pawn itself. HeadAppearance is
        // created with new rather than added as a component.
        Set(head, "_hairMesheGameObjects", Enumerable.Range(0, 3).Select(i => Child(pawn, "Hair" + i)).ToArray());
        Set(head, "_beardMeshGameObjects", Enumerable.Range(0, 3).Select(i => Child(pawn, "Beard" + i)).ToArray());
        return head;
    }

    /// <summary>New materials of these names (made from the renderer's default one).</summary>
    private static Material[] NewMaterials(Renderer renderer, params string[] names)
        => names.Select(n => new Material(renderer.sharedMaterial) { name = n }).ToArray();

    /// <summary>The fly-over camera with its three paths and the fading background.</summary>
    private static PreMatchBehavior BuildPreMatch(GameObject scene)
    {
        var camera = Add<CinemaCameraController>(scene, "CinemaCamera");
        camera.gameObject.AddComponent<Camera>();
        // The camera's own spline walker gets no spline here; the paths are carried by the three
        // rules below.
        Set(camera, "_splineWalker", camera.gameObject.AddComponent<SplineWalker>());
        Set(camera, "_cameraRules", Enumerable.Range(1, 3).Select(i =>
        {
            var rule = Add<CinemaCameraRule>(scene, "CameraRule" + i);
            // Only the third rule allows camera rotation.
            Set(rule, "_enableRotation", i == 3);
            // Only the first point changes from rule to rule: x is -20, -40 and -60 for rules 1, 2
            // and 3. The other two points are the same for all three rules.
            Set(rule.GetComponent<BezierSpline>(), "_points", new[] { new Vector3(-20f * i, 15f, -40f), new Vector3(0f, 8f, -30f), new Vector3(20f, 4f, -20f) });
            return rule;
        }).ToArray());

        var background = Add<FadingBackgroundScreen>(scene, "FadingBackground");
        Set(background, "_backgroundImage", background.gameObject.AddComponent<Image>());
        // The before-kick fade is set at twice the speed of the after-menu fade.
        Set(background, "_fadingAfterMenuSpeed", 0.05f);
        Set(background, "_fadingBeforeKickSpeed", 0.1f);

        var behavior = Add<PreMatchBehavior>(scene, "PreMatchBehavior");
        Set(behavior, "_cinemaCameraController", camera);
        Set(behavior, "_backgroundScreen", background);
        return behavior;
    }

    /// <summary>
    /// The HUD: score, names, icons, shot marks, turn timer, pause button and turn announcer (menu
    /// canvas), the dive buttons (control canvas), the disconnection window and the two tutorial
    /// windows of a first match.
    /// </summary>
    private static void BuildInMatchView(GameObject scene, UIInputHandler input, MatchController controller, GameObject pause)
    {
        var view = Add<InMatchView>(scene, "InMatchView");
        // Passing false creates the menu canvas hidden, as with the control canvas and the windows
        // below.
        var menu = Child(view.gameObject, "MenuCanvas", false);
        Set(view, "_menuCanvas", menu);
        // Each object name is derived from its field name by dropping the underscore and raising
        // the first letter. For example, _userTeamName becomes UserTeamName and _aiShots becomes
        // AiShots. The labels start empty.
        foreach (var field in new[] { "_userTeamName", "_userGoalsCount", "_aiGoalsCount", "_aiTeamName", "_userShots", "_aiShots" })
            Set(view, field, Label(menu, char.ToUpper(field[1]) + field.Substring(2), ""));
        Set(view, "_userTeamIcon", Add<Image>(menu, "UserTeamIcon"));
        Set(view, "_aiTeamIcon", Add<Image>(menu, "AITeamIcon"));

        var timer = Add<TurnTimerHandler>(menu, "TurnTimer");
        Set(timer, "_timerStripe", Add<Image>(timer.gameObject, "TimerStripe"));
        Set(timer, "_timerValue", Label(timer.gameObject, "TimerValue", ""));
        // The pause button gets two listeners in order: first the input handler's pause callback
        // (added by Tap), then showing the pause screen object.
        Tap(menu, "PauseButton", "II", input.OnPauseButtonClicked).onClick.AddListener(() => pause.SetActive(true));

        var announcer = new NextTurnAnnouncer();
        // The announcer is made with new and handed to the controller. Its Animator is put on the
        // menu canvas.
        Set(announcer, "_animator", menu.AddComponent<Animator>());
        foreach (var side in new[] { "home", "guest" })
        {
            // For "home" this creates HomeTurnMessage and fills _homeTeamMessage,
            // _homeTeamIconHolder and _homeTeamPlayerNameHolder. "guest" gives GuestTurnMessage
            // and the matching _guest fields.
            var message = Child(menu, char.ToUpper(side[0]) + side.Substring(1) + "TurnMessage", false);
            Set(announcer, $"_{side}TeamMessage", message);
            Set(announcer, $"_{side}TeamIconHolder", Add<Image>(message, "Flag"));
            Set(announcer, $"_{side}TeamPlayerNameHolder", Label(message, "Kicker", ""));
        }
        Set(controller, "_nextTurnAnnouncer", announcer);

        var control = Child(view.gameObject, "ControlCanvas", false);
        Set(view, "_controlCanvas", control);
        // Both dive buttons get no handler here; the view only stores them.
        Set(view, "_diveLeftButton", Tap(control, "DiveLeftButton", "DIVE LEFT", null));
        Set(view, "_diveRightButton", Tap(control, "DiveRightButton", "DIVE RIGHT", null));

        // With a null message, Window makes no label, so the message label is added separately and
        // kept by the view.
        var window = Window(view.gameObject, "DisconnectionWindow", null);
        Set(view, "_disconnectionWindow", window);
        Set(view, "_disconnectionMessage", Label(window, "Message", ""));
        Set(view, "_disconnectedTeamIcon", Add<Image>(window, "TeamIcon"));
        Set(view, "_disconnectionConfirmButton", Tap(window, "ConfirmButton", "OK", null));

        var tutorial = new TutorialView();
        var shot = Window(view.gameObject, "ShotTutorial", "Swipe from the ball toward the goal to shoot. Longer is stronger; sideways aims.");
        // OK first reports to the input handler that the shot tutorial is finished, then hides its
        // own window. The keeper window below works the same way.
        Tap(shot, "ShotTutorialOkButton", "OK", input.OnShotTutorialFinished, shot);
        Set(tutorial, "_shotExample", shot);
        var keeper = Window(view.gameObject, "GoalkeeperTutorial", "Now you keep goal: press DIVE LEFT or DIVE RIGHT to the side the ball flies.");
        Tap(keeper, "GoalkeeperTutorialOkButton", "OK", input.OnGoalkeeperTutorialFinished, keeper);
        Set(tutorial, "_goalkeeperControls", keeper);
        Set(controller, "_tutorialView", tutorial);

        Set(controller, "_turnTimer", timer);
        Set(controller, "_inMatchView", view);
    }

    /// <summary>The after-match panel (hidden until the match ends).</summary>
    private static InMatchResultView BuildResultView(GameObject scene)
    {
        var result = Hidden<InMatchResultView>(scene, "InMatchResultView");
        var go = result.gameObject;
        Set(result, "_resultText", Label(go, "Result", ""));
        Set(result, "_scoreText", Label(go, "Score", ""));
        Set(result, "_pointsText", Label(go, "Points", ""));
        foreach (var field in new[] { "_ratingBarView", "_topPannelRatingBarView" })
        {
            // The object name comes from the field: _ratingBarView gives Rating, and
            // _topPannelRatingBarView gives TopPanelRating. The value label reuses the bar's name.
            var bar = Add<RatingBarView>(go, field == "_ratingBarView" ? "Rating" : "TopPanelRating");
            Set(bar, "_ratingValueHolder", Label(bar.gameObject, bar.name, ""));
            Set(result, field, bar);
        }
        // Neither result button gets a handler here; the result view only stores them.
        Set(result, "_doublePointsButton", Tap(go, "DoublePointsButton", "x3 POINTS (watch an ad)", null));
        Set(result, "_backToMenuButton", Tap(go, "BackToMenuButton", "MENU", null));
        return result;
    }

    /// <summary>The pause overlay: the HUD's pause button opens it; continue closes it.</summary>
    private static PauseScreen BuildPauseScreen(GameObject scene, UIInputHandler input)
    {
        var pause = Hidden<PauseScreen>(scene, "PauseScreen");
        Label(pause.gameObject, "Title", "PAUSE");
        // Continue reports to the input handler and then hides the pause screen. Menu below only
        // reports.
        Tap(pause.gameObject, "ContinueButton", "CONTINUE", input.OnContinueMatchButtonClicked, pause.gameObject);
        Tap(pause.gameObject, "MenuButton", "MENU", input.OnBackToMenuButtonClicked);
        return pause;
    }

    /// <summary>Banners and audience layers, each a mesh with its own scrolling material.</summary>
    private static void BuildStadium(GameObject scene, MatchController controller)
    {
        var banners = Add<StadiumBanners>(scene, "StadiumBanners");
        Set(banners, "_dynamicModeEnabled", true);
        // Two banners are built, each a MeshRenderer under the banners object with its own cloned
        // material named Banner1 or Banner2. The single assignment both puts the material on the
        // renderer and stores it in the config.
        Set(banners, "_bannerConfigs", Enumerable.Range(1, 2).Select(i =>
        {
            var config = new BannerConfig();
            var mesh = Add<MeshRenderer>(banners.gameObject, "Banner" + i);
            Set(config, "_bannerMaterial", mesh.sharedMaterial = NewMaterials(mesh, "Banner" + i)[0]);
            return config;
        }).ToArray());

        // Audience is created with new. Its layers are components on their own objects directly
        // under the scene root.
        var audience = new Audience();
        Set(audience, "_audienceLayers", Enumerable.Range(1, 2).Select(i =>
        {
            var layer = Add<AudienceLayer>(scene, "AudienceLayer" + i);
            var mesh = layer.gameObject.AddComponent<MeshRenderer>();
            Set(layer, "_audienceMaterial", mesh.sharedMaterial = NewMaterials(mesh, "Audience" + i)[0]);
            return layer;
        }).ToArray());
        Set(controller, "_audience", audience);
        Set(controller, "_stadiumBanners", banners);
    }

    /// <summary>A new T on an object that starts hidden.</summary>
    private static T Hidden<T>(GameObject parent, string name) where T : Component => Hide(Add<T>(parent, name));

    /// <summary>A hidden window, with a message when given.</summary>
    private static GameObject Window(GameObject parent, string name, string message)
    {
        var window = Child(parent, name, false);
        // Without a message, the window is just an empty hidden object.
        if (message != null)
            Label(window, "Message", message);
        return window;
    }

    private static Text Label(GameObject parent, string name, string text)
    {
        var label = Add<Text>(parent, name);
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button with a caption, wired as the scene wires it: to the handler, and to hiding the
    /// window it closes.
    /// </summary>
    private static Button Tap(GameObject parent, string name, string caption, UnityEngine.Events.UnityAction onClick, GameObject closes = null)
    {
        var button = Add<Button>(parent, name);
        // The caption label takes the button's name and sits on the button's own object.
        Label(button.gameObject, name, caption);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        // UnityEvent listeners run in the order they were added. The handler therefore runs before
        // the window it closes is hidden.
        if (closes != null)
            button.onClick.AddListener(() => closes.SetActive(false));
        return button;
    }
}
