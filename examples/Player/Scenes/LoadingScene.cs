using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.Core.Energy;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.Core.PvP;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.Core.PvP.Core;
using Assets.Content.Scripts.Core.PvP.Player;
using Assets.Content.Scripts.Core.UI.Screens.SeasonCompletedScreen;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI;
using Assets.Content.Scripts.UI.Common;
using Assets.Content.Scripts.UI.Common.ScrollBarIndicator;
using Assets.Content.Scripts.UI.Common.Toggles;
using Assets.Content.Scripts.UI.PlayerInfo;
using Assets.Content.Scripts.UI.Screens;
using Assets.Content.Scripts.UI.Screens.Cup.CupSelection;
using Assets.Content.Scripts.UI.Screens.Cup.GroupStage;
using Assets.Content.Scripts.UI.Screens.Cup.PlayOff;
using Assets.Content.Scripts.UI.Screens.CountrySelection;
using Assets.Content.Scripts.UI.Screens.CriticalUpdate;
using Assets.Content.Scripts.UI.Screens.EnergyScreen;
using Assets.Content.Scripts.UI.Screens.HallOfFame;
using Assets.Content.Scripts.UI.Screens.Loading;
using Assets.Content.Scripts.UI.Screens.Login;
using Assets.Content.Scripts.UI.Screens.Matches.NextMatch;
using Assets.Content.Scripts.UI.Screens.NeedUpdate;
using Assets.Content.Scripts.UI.Screens.NoInternet;
using Assets.Content.Scripts.UI.Screens.Options;
using Assets.Content.Scripts.UI.Screens.PvPScreen;
using Assets.Content.Scripts.UI.Screens.QuickLoading;
using Assets.Content.Scripts.UI.Screens.Rating;
using Assets.Content.Scripts.UI.Screens.Start;
using Assets.Content.Scripts.UI.Screens.Store;
using Assets.Content.Scripts.UI.Screens.TeamSelection;
using Assets.Content.Scripts.UI.Screens.TournamentResult.Defeat;
using Assets.Content.Scripts.UI.Screens.TournamentResult.SecondPlace;
using Assets.Content.Scripts.UI.Screens.TournamentResult.Victory;
using Assets.Content.Scripts.UI.Screens.Warning;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Loading scene: the object holding ApplicationController and the prefabs it names (the UI
/// controller with one child per screen, the services), as the scene file would hold them.
/// </summary>
public static partial class GameScenes
{
    /// <summary>
    /// Builds ApplicationController and its prefabs. Fields are named by string, so a renamed field
    /// in a component is not caught when this compiles.
    /// </summary>
    static partial void BuildLoading()
    {
        var app = new GameObject("ApplicationController");
        // The object stays inactive while its fields are filled, so ApplicationController's Awake
        // and OnEnable do not run until the last step activates it.
        app.SetActive(false);
        var controller = app.AddComponent<ApplicationController>();
        Set(controller, "_uiControllerPrefab", BuildUIController());
        Set(controller, "_levelLoaderPrefab", Add<LevelLoader>(Holder, "LevelLoader"));
        // Its required PvPNetworkOperationsHandler comes with it and subscribes in its own Start.
        Set(controller, "_pvPNetworkClientPrefab", Add<PvPNetworkClient>(Holder, "PvPNetworkClient"));
        // The lobby gets its generator before it is handed to the controller as a prefab.
        var lobby = Add<PvPMatchLobby>(Holder, "PvPMatchLobby");
        Set(lobby, "_pvpPlayerInfoGenerator", new PvPPlayerInfoGenerator());
        Set(controller, "_pvPMatchLobbyPrefab", lobby);
        Set(controller, "_energyControllerPrefab", Add<EnergyController>(Holder, "EnergyController"));
        Set(controller, "_adMobPrefab", Add<AdMob>(Holder, "AdMob"));
        Set(controller, "_unityIAPPrefab", Add<UnityIAP>(Holder, "UnityIAP"));
        Set(controller, "_googleAnalyticsPrefab", Add<GoogleAnalyticsV4>(Holder, "GoogleAnalyticsV4"));
        Set(controller, "_buildVersion", 1);
        // Activation comes last; moving it earlier lets ApplicationController start with unset
        // prefab fields.
        app.SetActive(true);
    }

    /// <summary>The UI prefab: UIController, the player panel and one child per screen with what each screen reads.</summary>
    private static GameObject BuildUIController()
    {
        var ui = Add<UIController>(Holder, "UIController");
        var screens = new List<ScreenIdentifier>();
        // Every screen is a child of the UI controller named after its type. Each registers one
        // ScreenIdentifier that maps its ScreenType to that child object.
        T Screen<T>(ScreenType type) where T : Component
        {
            var screen = Add<T>(ui.gameObject, typeof(T).Name);
            var identifier = new ScreenIdentifier();
            Set(identifier, "_screenType", type);
            Set(identifier, "_screenRootGameObject", screen.gameObject);
            screens.Add(identifier);
            return screen;
        }
        // Three highlight colours, passed to the rating, hall-of-fame and season-completed
        // screens.
        var podium = new[] { new Color(1f, 0.84f, 0f), new Color(0.75f, 0.75f, 0.75f), new Color(0.8f, 0.5f, 0.2f) };
        // These templates live under Holder, not on a screen. The rating screen uses the same row
        // for teams and players, and the match row also serves the group stage.
        var ratingRow = RatingRow(Holder, "ElementInRatingView");
        var matchView = MatchRow(Holder, "MatchView");

        Screen<LoadingScreen>(ScreenType.LoadingScreen);
        Screen<LoginScreen>(ScreenType.LoginScreen);
        Set(Screen<StartScreen>(ScreenType.Start), "_ratingElementPrefab", ratingRow);

        var options = Screen<OptionsScreen>(ScreenType.Options);
        var noAds = Add<NoAdButton>(options.gameObject, "NoAdButton");
        noAds.item = ShopItem(noAds.gameObject, Store.NoAdsProductId);
        Set(options, "_noAdButton", noAds);
        Set(options, "_restoreButton", Add<RestoreButton>(options.gameObject, "RestoreButton"));
        Set(options, "_startNewGameButton", Tap(options.gameObject, "startNewGameButton", "NEW GAME", options.OnStartNewGameButtonClicked));

        var teams = Screen<TeamSelection>(ScreenType.TeamSelection);
        // One toggle per PvPTeamTournamentCode name, in the enum's value order, each named by its
        // code; a new code adds a toggle.
        var toggles = Enum.GetNames(typeof(PvPTeamTournamentCode)).Select(code => TournamentToggle(teams.gameObject, code)).ToList();
        Set(teams, "_tooglesArray", toggles);
        Set(teams, "_contentParentTransform", Child(teams.gameObject, "Teams").transform);
        Set(teams, "_teamSelectionElementPrefab", Add<TeamSelectionElement>(Holder, "TeamSelectionElement"));

        var countries = Screen<CountrySelectionScreen>(ScreenType.CountrySelectionScreen);
        Set(countries, "_contentParentTransform", Child(countries.gameObject, "Countries").transform);
        Set(countries, "_countryViewPrefab", Add<CountryView>(Holder, "CountryView"));

        var store = Screen<StoreScreen>(ScreenType.Store);
        Set(store, "_noAdItem", ShopItem(store.gameObject, Store.NoAdsProductId));
        Set(store, "_endLessEnergyItem", ShopItem(store.gameObject, Store.EndlessEnergyProductId));

        BuildRating(Screen<RatingScreen>(ScreenType.RatingScreen), ratingRow, matchView, podium);

        var hallOfFame = Screen<HallOfFameScreen>(ScreenType.HallOfFameScreen);
        // Five season views per hall-of-fame panel.
        Set(hallOfFame, "_seasonInfoViewsInPanelCount", 5);
        Set(hallOfFame, "_seasonInfoPanelPrefab", Add<SeasonInfoPanel>(Holder, "SeasonInfoPanel"));
        // Hall-of-fame cards have three finalist rows and start in the uncompleted state; the
        // season-completed cards below start completed.
        Set(hallOfFame, "_seasonInfoViewPrefab", SeasonView(Holder, "SeasonInfoView", 3, false));
        Set(hallOfFame, "_tabTogglesGroup", Tabs(hallOfFame.gameObject, "TEAMS", "PLAYERS"));
        Set(hallOfFame, "_teamPanelsParentTransform", Child(hallOfFame.gameObject, "TeamSeasons").transform);
        Set(hallOfFame, "_playersPanelsParentTransform", Child(hallOfFame.gameObject, "PlayerSeasons").transform);
        Set(hallOfFame, "_ratingHighlightColors", podium);

        var seasonCompleted = Screen<SeasonCompletedScreen>(ScreenType.SeasonCompletedScreen);
        Set(seasonCompleted, "_bestTeamsView", SeasonView(seasonCompleted.gameObject, "BestTeams", 3, true));
        Set(seasonCompleted, "_bestPlayersView", SeasonView(seasonCompleted.gameObject, "BestPlayers", 3, true));
        Set(seasonCompleted, "_ratingHighlightColors", podium);

        Screen<EndedEnergyScreen>(ScreenType.EndedEnergyScreen);
        Screen<NoInternetScreen>(ScreenType.NoInternetScreen);

        var nextMatch = Screen<NextMatchScreen>(ScreenType.NextMatch);
        var guest = Child(nextMatch.gameObject, "guestTeamPannel");
        // Object names drop the leading underscore, so "_guestTeamNameHolder" becomes
        // "guestTeamNameHolder" while the field keeps its name.
        foreach (var field in new[] { "guestPlayerName", "guestPlayerPoints", "_guestTeamNameHolder" })
            Set(nextMatch, field, Add<Text>(guest, field.TrimStart('_')));
        foreach (var field in new[] { "guestPlayerFlag", "_guestTeamIconHolder" })
            Set(nextMatch, field, Add<Image>(guest, field.TrimStart('_')));
        Set(nextMatch, "guestTeamPannel", guest);
        var searching = Child(nextMatch.gameObject, "guestTeamLoadingPannel");
        Set(nextMatch, "guestTeamLoadingPannel", searching);
        Set(nextMatch, "guestTeamLoadingImage", Child(searching, "guestTeamLoadingImage").transform);

        BuildPvPCup(Screen<PVPCupScreen>(ScreenType.PVPCupScreen));
        var pvp = Screen<PvPScreen>(ScreenType.PvPScreen);
        Set(pvp, "_pawnAnimatorControllerManager", PlayerModel(pvp.gameObject));
        var cupSelection = Screen<CupSelectionScreen>(ScreenType.CupSelection);
        Set(cupSelection, "_unlockWindow", Child(cupSelection.gameObject, "unlockWindow", false));
        // Fills _goldResultIcon, _silverResultIcon and _noneResultIcon from
        // Resources/CupResultIcons; a missing sprite loads as null.
        foreach (var result in new[] { "gold", "silver", "none" })
            Set(cupSelection, $"_{result}ResultIcon", Resources.Load<Sprite>("CupResultIcons/" + result));
        // A tournament's button picks it, then the cup goes on: its saved cup continues, else a team is chosen.
        Set(cupSelection, "_resultIconHolders", new[] { "CHAMPIONS LEAGUE", "EUROPA LEAGUE", "COPA LIBERTADORES" }.Select((caption, n) =>
        {
            // Select's index n (0 to 2) is the tournament picked. Tap registers the selection
            // first, and UnityEvent listeners run in the order added, so StartCup runs after the
            // choice is made. The closing ToArray builds the buttons exactly once.
            var button = Tap(cupSelection.gameObject, "Tournament" + n, caption, () => UIInputHandler.Instance.OnCupTournamentSelectButtonClicked(n));
            button.onClick.AddListener(() => GameManager.Instance.StartCup());
            return Add<Image>(button.gameObject, "resultIcon");
        }).ToArray());
        Tap(cupSelection.gameObject, "BackButton", "BACK", cupSelection.Close);

        var groupStage = Screen<GroupStageScreen>(ScreenType.GroupStage);
        var group = Add<GroupView>(groupStage.gameObject, "GroupView");
        // Four rows per group, Team1 to Team4.
        Set(group, "_teamsInGroup", Enumerable.Range(1, 4).Select(i => GroupRow(group.gameObject, "Team" + i)).ToArray());
        Set(groupStage, "_groupView", group);
        Set(groupStage, "_groupStageMask", Child(groupStage.gameObject, "groupStageMask", false));
        Set(groupStage, "_startPlayOffButton", Tap(groupStage.gameObject, "startPlayOffButton", "PLAY", null));
        Set(groupStage, "_matchesContentHolder", Child(groupStage.gameObject, "Matches").transform);
        Set(groupStage, "_matchViewTemplate", matchView);
        Set(groupStage, "_currentMatchView", MatchRow(groupStage.gameObject, "CurrentMatch"));

        var playOff = Screen<PlayOffScreen>(ScreenType.PlayOff);
        var bracket = Add<PlayOffView>(playOff.gameObject, "PlayOffView");
        // Bracket sizes halve from 8 match views down to the final, which is also an array, of
        // one. All start hidden, with names like "firstPlayOffStageMatchViews1".
        foreach (var (field, count) in new[] { ("_firstPlayOffStageMatchViews", 8), ("_secondPlayOffStageMatchViews", 4), ("_quaterFinalMatchViews", 2), ("_finalMatchView", 1) })
            Set(bracket, field, Enumerable.Range(1, count).Select(i => Hide(MatchRow(bracket.gameObject, field.TrimStart('_') + i))).ToArray());
        Set(playOff, "_playOffView", bracket);
        // Seven stage indicators, stage1 to stage7, all inactive at first.
        Set(playOff, "_stageIndicators", Enumerable.Range(1, 7).Select(i => Child(playOff.gameObject, "stage" + i, false)).ToArray());
        Tap(playOff.gameObject, "PlayButton", "PLAY", () => GameManager.Instance.StartMatch());
        Tap(playOff.gameObject, "BackButton", "BACK", playOff.OnBackButtonClicked);

        var victory = Screen<VictoryScreen>(ScreenType.Victory);
        Tap(victory.gameObject, "StartNewLeageButton", "OK", victory.OnStartNewLeageButtonClicked);
        var defeat = Screen<DefeatScreen>(ScreenType.Defeat);
        Set(defeat, "_pawnAnimatorControllerManager", PlayerModel(defeat.gameObject));
        Tap(defeat.gameObject, "StartNewLeageButton", "OK", defeat.OnStartNewLeageButtonClicked);
        var secondPlace = Screen<SecondPlaceScreen>(ScreenType.SecondPlace);
        Set(secondPlace, "_teamPlaceNameHolder", Label(secondPlace.gameObject, "teamPlaceNameHolder", "SECOND PLACE"));
        Tap(secondPlace.gameObject, "CloseButton", "OK", secondPlace.Close);
        var warning = Screen<NewLeageWarningScreen>(ScreenType.NewGameWarningScreen);
        Set(warning, "_currentMatchView", MatchRow(warning.gameObject, "CurrentMatch"));
        Tap(warning.gameObject, "StartNewLeageButton", "START A NEW GAME", warning.OnStartNewLeageButtonClicked);
        Tap(warning.gameObject, "CloseButton", "BACK", warning.Close);
        Screen<QuickLoadingScreen>(ScreenType.QuickLoadingScreen);
        Screen<CriticalUpdateScreen>(ScreenType.CriticalUpdateScreen);
        Tap(Screen<NeedUpdateScreen>(ScreenType.NeedUpdateScreen).gameObject, "CloseButton", "OK", ui.CloseScreen);
        // Every Screen call comes before this, so all screens are registered here.
        Set(ui, "_screens", screens);

        var panel = Add<PlayerInfoPanel>(ui.gameObject, "PlayerInfoPanel");
        // Three energy bar colours, from green to red.
        Set(panel, "_energyBarInstanceColors", new[] { Color.green, Color.yellow, Color.red });
        // The player panel starts hidden.
        panel.gameObject.SetActive(false);
        Set(ui, "_playerInfoPanel", panel);
        return ui.gameObject;
    }

    /// <summary>
    /// The rating screen: rows under their own content holders (teams; country and world pages of
    /// the snapping players scroll), the season panel, the personal statistics, tabs and page marks.
    /// </summary>
    private static void BuildRating(RatingScreen rating, ElementInRatingView row, MatchView matchView, Color[] podium)
    {
        var go = rating.gameObject;
        // One season card with no finalist rows: 0 rows gives an empty array.
        Set(rating, "_SeasonInfosList", new List<SeasonInfoView> { SeasonView(go, "Season", 0, false) });
        Set(rating, "_playersRatingViewRule", new PlayersRatingViewRule(100, 5));
        Set(rating, "_tabTogglesGroup", Tabs(go, "TEAMS", "PLAYERS", "STATISTICS", "WORLD"));
        // Team rows sit in a plain ScrollRect. The country and world pages of players share one
        // snapping scroll whose content holds both page objects.
        var teams = Add<ScrollRect>(go, "TeamRating");
        teams.content = (RectTransform)Child(teams.gameObject, "Teams").transform;
        Set(rating, "_mainScrollRect", teams);
        Set(rating, "_teamRatingContentHolder", teams.content);
        var players = Add<ScrollSnapRect>(go, "PlayersRating");
        var scroll = players.GetComponent<ScrollRect>();
        scroll.content = (RectTransform)Child(players.gameObject, "Pages").transform;
        Set(rating, "_scrollSnapRect", players);
        Set(rating, "_playersRatingScrollRect", scroll);
        Set(rating, "_playerCountryRatingContentHolder", Child(scroll.content.gameObject, "CountryRating").transform);
        var world = Child(scroll.content.gameObject, "WorldRating");
        Set(rating, "_worldRaitingScrol", world);
        Set(rating, "_playerWorldRatingContentHolder", world.transform);
        Set(rating, "_lastMatchesContentHolder", Child(go, "LastMatches").transform);
        Set(rating, "_teamInRatingPrefab", row);
        Set(rating, "_playerInRatingPrefab", row);
        Set(rating, "_matchViewPrefab", matchView);
        var statistics = Add<PersonalStatisticsView>(go, "PersonalStatistics");
        // Every private instance field declared on PersonalStatisticsView itself gets a
        // PersonalStatisticsFieldView, so every such field must be of that type. Each Text is
        // named without the underscore and "View": a field "_winsView" would give "wins".
        // GetFields does not guarantee order, so the child order may vary.
        foreach (var field in typeof(PersonalStatisticsView).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            var view = new PersonalStatisticsFieldView();
            Set(view, "_valueHolder", Add<Text>(statistics.gameObject, field.Name.TrimStart('_').Replace("View", "")));
            Set(statistics, field.Name, view);
        }
        Set(rating, "_personalStatisticsView", statistics);
        var tabTitle = Label(go, "CountryRatingTitle", "COUNTRY RATING");
        // Index 0 is the country page, shown; index 1 the world page, hidden. This matches page1
        // on and page2 off below. Both icon slots stay null.
        Set(rating, "_ratingTabLabelValues", new[] { tabTitle, Hide(Label(go, "WorldRatingTitle", "WORLD RATING")) });
        Set(rating, "_ratingTabIconValues", new Sprite[2]);
        var pages = Add<ScrollBarIndicator>(go, "PageMarks");
        Set(pages, "_stepMarkers", new[] { Child(pages.gameObject, "page1"), Child(pages.gameObject, "page2", false) });
        Set(rating, "_scrollBarIndicator", pages);
        Set(rating, "_ratingHighlightColors", podium);
    }

    /// <summary>
    /// The online cup screen: its Animator, the alert window with its OK button, the two stage
    /// panels (FIGHT finds an opponent), the home button and the next button of a won cup.
    /// </summary>
    private static void BuildPvPCup(PVPCupScreen cup)
    {
        var go = cup.gameObject;
        // The Animator gets no controller here.
        go.AddComponent<Animator>();
        var alert = Child(go, "alertWindow");
        foreach (var field in new[] { "alertInfoHeader", "alertInfoText" })
            Set(cup, field, Add<Text>(alert, field));
        // The caption starts empty; the screen keeps the label Text that Tap put under the button,
        // to fill it later.
        Set(cup, "alertButtonText", Tap(alert, "alertButton", "", cup.onOKButtonClicked).GetComponentInChildren<Text>(true));
        Set(cup, "alertWindow", alert);
        Tap(go, "homeButton", "HOME", cup.OnHomeButtonClicked);
        Set(cup, "nextButton", Tap(go, "nextButton", "NEXT", cup.onNextButtonClicked).gameObject);
        var main = Child(go, "mainPannelObject");
        Set(cup, "mainPannelObject", main);
        // The main panel sits under mainPannelObject, so hiding that object hides it. The next
        // panel hangs straight off the screen.
        Set(cup, "mainPannel", CupPanel(main, "mainPannel", cup));
        Set(cup, "nextPannel", CupPanel(go, "nextPannel", cup));
        var fake = Child(go, "FakePannel");
        Set(cup, "FakePannel", fake);
        Set(cup, "fakeStageLable", Add<Text>(fake, "fakeStageLable"));
    }

    /// <summary>A stage panel of the online cup: each state's part under its own object.</summary>
    private static PannelInPVPCupView CupPanel(GameObject parent, string name, PVPCupScreen cup)
    {
        var panel = Add<PannelInPVPCupView>(parent, name);
        var home = Child(panel.gameObject, "homeTeamPannel");
        var away = Child(panel.gameObject, "guestTeamPannel");
        Set(panel, "homeTeamPannel", home);
        Set(panel, "guestTeamPannel", away);
        panel.homeTeam = Add<TeamInCupView>(home, "homeTeam");
        panel.guestTeam = Add<TeamInCupView>(away, "guestTeam");
        // The three state parts (FIGHT, SEARCHING, WIN) all start hidden. FIGHT calls the cup
        // screen's findOpponent.
        Set(panel, "startingPannel", Hide(Tap(panel.gameObject, "startingPannel", "FIGHT", cup.findOpponent)).gameObject);
        Set(panel, "searchPannel", Hide(Label(panel.gameObject, "searchPannel", "SEARCHING")).gameObject);
        Set(panel, "winLable", Hide(Label(panel.gameObject, "winLable", "WIN")).gameObject);
        return panel;
    }

    /// <summary>A rating row: its highlight, even-row background and position frame start hidden.</summary>
    private static ElementInRatingView RatingRow(GameObject parent, string name)
    {
        var row = Add<ElementInRatingView>(parent, name);
        Set(row, "_highlightedBackground", Hide(Label(row.gameObject, "highlightedBackground", "*")).gameObject);
        Set(row, "_evenBackground", Child(row.gameObject, "evenBackground", false));
        Set(row, "_positionFrameHolder", Hidden<Image>(row.gameObject, "positionFrameHolder"));
        return row;
    }

    /// <summary>A match row: highlights and masks start hidden.</summary>
    private static MatchView MatchRow(GameObject parent, string name)
    {
        var view = Add<MatchView>(parent, name);
        foreach (var field in new[] { "_homeHighlight", "_guestHighlight", "_homeMask", "_guestMask" })
            Set(view, field, Child(view.gameObject, field.TrimStart('_'), false));
        return view;
    }

    /// <summary>A team row of a cup group: its highlight starts hidden.</summary>
    private static TeamInGroupView GroupRow(GameObject parent, string name)
    {
        var row = Add<TeamInGroupView>(parent, name);
        Set(row, "_highlight", Hide(Label(row.gameObject, "highlight", "*")).gameObject);
        return row;
    }

    /// <summary>A season card: the finalists' rows or the days-left mask, by the season's state.</summary>
    private static SeasonInfoView SeasonView(GameObject parent, string name, int rows, bool completed)
    {
        var view = Add<SeasonInfoView>(parent, name);
        // By completed, exactly one of the finalists root and the days-left mask is active. The
        // days-left text lives under the mask in both cases.
        var finalists = Child(view.gameObject, "completedElements", completed);
        var mask = Child(view.gameObject, "unCompletedMask", !completed);
        Set(view, "_completedElementsRootGameObject", finalists);
        Set(view, "_unCompletedMaskRootGameObject", mask);
        Set(view, "_daysLeftHolder", Add<Text>(mask, "daysLeft"));
        // Rows go under the finalists root, named place1 upward.
        Set(view, "_elementsInRatingViews", Enumerable.Range(1, rows).Select(i => RatingRow(finalists, "place" + i)).ToArray());
        return view;
    }

    /// <summary>Tab toggles with their labels; the first is on.</summary>
    private static TabTogglesGroup Tabs(GameObject parent, params string[] labels)
    {
        var tabs = new TabTogglesGroup();
        var toggles = labels.Select(label => Add<Toggle>(parent, label + "Tab")).ToArray();
        // labels must hold at least one name, or this index throws.
        toggles[0].isOn = true;
        Set(tabs, "_contentToggles", toggles);
        // Each label is a child named "label" under its toggle, in the same order as the captions.
        Set(tabs, "_toggleLabels", toggles.Select((t, i) => Label(t.gameObject, "label", labels[i])).ToArray());
        // No tab icons: an empty array.
        Set(tabs, "_toggleIcon", new Image[0]);
        Set(tabs, "_toggleHighlightColor", Color.white);
        Set(tabs, "_toggleIdleColor", Color.gray);
        return tabs;
    }

    /// <summary>A team-list toggle: the count shows in its selected or its unselected state.</summary>
    private static ToggleButtonSelectScript TournamentToggle(GameObject parent, string code)
    {
        var toggle = Add<ToggleButtonSelectScript>(parent, code);
        var selected = Child(toggle.gameObject, "selectedState");
        var unselected = Child(toggle.gameObject, "unselectedState");
        Set(toggle, "_selectedState", selected);
        Set(toggle, "_unselectedState", unselected);
        // Both amount texts are public fields, set directly; the selected one's object name ends
        // in " (selected)".
        toggle._selectedTeamAmount = Add<Text>(selected, code + " (selected)");
        toggle._unselectedTeamAmount = Add<Text>(unselected, code);
        return toggle;
    }

    private static ShopItem ShopItem(GameObject parent, string productId)
    {
        var item = Add<ShopItem>(parent, productId);
        Set(item, "_productId", productId);
        return item;
    }

    /// <summary>The 3D player shown on a screen: its animator manager needs the Animator beside it.</summary>
    private static PawnAnimatorControllerManager PlayerModel(GameObject parent)
    {
        // The Animator object is made first, and the manager goes on that same object.
        return Add<Animator>(parent, "PlayerModel").gameObject.AddComponent<PawnAnimatorControllerManager>();
    }

    private static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var child = new GameObject(name);
        // With worldPositionStays false, the new child keeps an identity local transform under its
        // parent.
        child.transform.SetParent(parent.transform, false);
        // An inactive child also hides everything later added under it.
        child.SetActive(active);
        return child;
    }

    /// <summary>
    /// Returns the component, so one expression can hide it and assign it.
    /// </summary>
    private static T Hide<T>(T component) where T : Component
    {
        component.gameObject.SetActive(false);
        return component;
    }
}
