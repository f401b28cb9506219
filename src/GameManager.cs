/*
 * A single persistent manager drives game flow between the menu screens, the cup competition and
 * matches. Initialize must run first: it sets the static Instance and subscribes handlers to
 * static Cup and MatchController events. Cup outcomes then decide which UiController screen is
 * shown and when the current competition's data is deleted. Choosing a game mode fixes which
 * competition those handlers act on, and only Cup is accepted. During a match, Time.timeScale and
 * MatchController activation are switched together for pause and resume, and BackToMenu returns to
 * the menu through a coroutine that may raise an ad event first.
 */
using Assets.Content.Scripts.AdsAndPurchasing;
using Assets.Content.Scripts.AI;
using Assets.Content.Scripts.Core.Match;
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.Core.PvP.Common;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.Tutorials.Second;
using Assets.Content.Scripts.UI;
using Assets.Content.Scripts.UI.Screens;
using Assets.Content.Scripts.UI.Screens.TeamSelection;
using Assets.Content.Scripts.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Stays null until the first Initialize call assigns it.
    /// </summary>
    public static GameManager Instance;

    private Tournament _currentCupTournament;

    private GameMode _currentGameMode;
    /// <summary>
    /// Set only by SetCurrentCompetition. The outcome handlers and DeleteCompetition call through
    /// it, so a game mode must be chosen before cup results arrive.
    /// </summary>
    private ICompetition _currentCompetition;

    /// <summary>
    /// Static and raised only from BackToMenuCoroutine. Callers check for null because an event
    /// with no subscribers is null.
    /// </summary>
    public static event Action OnShowAd;
    public event Action OnShowAdMobRewarded;

    /// <summary>
    /// Both conditions must hold: the Cup marker must equal 1 and a cup data file must exist. A
    /// file left behind while the marker is 0 counts as no save.
    /// </summary>
    public bool CupGameSavesExist
    {
        get { return Cup.Instance.CupMarker == 1 && DataManagingUtility<CupData>.DataExists(DataFileNames.CupDataFileName); }
    }

    public ICompetition CurrentCompetition
    {
        get { return _currentCompetition; }
    }

    public GameMode CurrentGameMode
    {
        get { return _currentGameMode; }
    }

    public Tournament CurrentCupTournament
    {
        get { return _currentCupTournament; }
    }

    /// <summary>
    /// Called explicitly rather than from Awake. The first caller becomes Instance and survives
    /// scene loads. Any later copy destroys its own GameObject and returns before subscribing, so
    /// each handler is registered once.
    /// </summary>
    public void Initialize()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyObject(gameObject);
            return;
        }

        RaiseInitializers();
        SignForCupEvents();
        SignForInMatchEvents();
        SignForGAEvents();

        // On every menu scene load, the stored game mode is applied again.
        CompetitionActivator.OnMenuSceneLoaded += ActivateCurrentGameMode;
    }

    private void RaiseInitializers()
    {
        AchievementsHandler.InitializeAchievementsData();
        PlayerStatisticsHandler.InitializeStatisticsData();
    }

    private void SignForInMatchEvents()
    {
        // The method group binds to the Cup instance that exists when Initialize runs, so
        // Cup.Instance must already be set.
        MatchController.OnMatchFinalized += Cup.Instance.SetUserMatchResult;
    }

    private void SignForCupEvents()
    {
        Cup.OnCupStarted += StartCup;
        Cup.OnGroupStageCompleted += ConcludeGroupStage;
        Cup.OnPlayOffStageStarted += GoToExistingPlayOff;
        Cup.OnFinalMatchLeft += GoToFinalMatch;
        Cup.OnUserLose += OnLose;
        Cup.OnUserWon += OnWon;
        Cup.OnUserTookSecondPlace += OnSecondPlace;
    }

    private void SignForGAEvents()
    {
        Cup.OnMatchCompleted += GoogleAnalyticsBridge.LogCupStage;
    }

    /// <summary>
    /// The mode is stored before the competition lookup. For a mode other than Cup,
    /// _currentGameMode is therefore updated even though SetCurrentCompetition then throws.
    /// </summary>
    public void OnGameModeChosen(GameMode gameMode)
    {
        SetCurrentGameMode(gameMode);
        SetCurrentCompetition(gameMode);
    }

    /// <summary>
    /// Passes whatever mode is stored, so any stored mode other than Cup throws here during the
    /// menu load.
    /// </summary>
    public void ActivateCurrentGameMode()
    {
        ActivateCompetition(_currentCompetition);
        OnGameModeChosen(_currentGameMode);
    }

    private void ActivateCompetition(ICompetition competition)
    {
    }

    private void SetCurrentGameMode(GameMode gameMode)
    {
        _currentGameMode = gameMode;
    }

    private void SetCurrentCompetition(GameMode gameMode)
    {
        switch (gameMode)
        {
            case GameMode.Cup:
                _currentCompetition = Cup.Instance;
                break;
            default:
                // Only GameMode.Cup maps to a competition, namely Cup.Instance.
                throw new ArgumentOutOfRangeException("gameMode", gameMode, null);
        }
    }

    public void InitializeCurrentCupTournament(Tournament tournament)
    {
        _currentCupTournament = tournament;
    }

    public void StartCup()
    {
        ProcessCupGameSaves(_currentCupTournament);
    }

    private void ProcessCupGameSaves(Tournament tournament)
    {
        ApplicationController.Instance.UiController.SimulateShowScreen(ScreenType.Start);

        // Saved progress is resumed only for the tournament recorded as current in player
        // statistics; otherwise the Start screen stays shown, unless no cup is saved: then a team
        // is chosen for a new cup.
        if (CupGameSavesExist && _currentCupTournament == PlayerStatisticsHandler.GetCurrentCupTournament())
        {
            ContinueCup();
        }
        else if (!CupGameSavesExist)
        {
            GoToTeamSelection();
        }
    }

    public void GoToTeamSelection()
    {
        var uiController = ApplicationController.Instance.UiController;
        uiController.ShowScreen(ScreenType.TeamSelection);
        // The screen is shown before the lookup because GetComponentInChildren skips inactive
        // objects by default. StartsCup marks the coming team pick as the start of a cup.
        uiController.GetComponentInChildren<TeamSelection>().StartsCup = true;
    }

    public void GoToCupSelection()
    {
        TournamentsStorage.Instance.InitializeCupFeatures();
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.CupSelection);
    }
    public void GoToLeageSelection()
    {
    }

    /// <summary>
    /// Clears the previous competition before the Cup starts a new one, and counts the
    /// participation in player statistics.
    /// </summary>
    public void StartNewCup()
    {
        DeleteCompetition();
        Cup.Instance.StartNewCup();
        PlayerStatisticsHandler.IncrementParticipations();

        ApplicationController.Instance.UiController.ShowScreen(ScreenType.GroupStage);
    }

    public void StartCupAgain()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Start);

    }

    /// <summary>
    /// Outside the play-off the GroupStage screen is shown. In the play-off, no screen is switched
    /// here.
    /// </summary>
    public void ContinueCup()
    {
        Cup.Instance.ContinueCup();

        if (!Cup.Instance.InPlayOff)
        {
            ApplicationController.Instance.UiController.ShowScreen(ScreenType.GroupStage);
        }
    }

    public void ChangeTeamOnStart()
    {
        // Deletes the saved competition so the new team choice starts clean.
        DeleteCompetition();
        GoToTeamSelection();
    }

    public void GoToNextCupMatch()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.NextMatch);
    }

    public void ConcludeGroupStage()
    {
    }

    public void ResetGroupStageMode()
    {
    }

    public void GoToExistingPlayOff()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.PlayOff);
    }

    public void StartNewPlayOff()
    {
        Cup.Instance.StartPlayOff();
    }

    public void GoToFinalMatch()
    {
    }

    public void GoToOptions()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Options);
    }

    public void GoToStore()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Store);
    }

    public void StartMatch()
    {
        // The Cup registers the user's match before the game scene starts loading.
        Cup.Instance.PlayUserMatch();
        ApplicationController.IsGame = true;
        LevelLoader.Instance.LoadGame();
    }

    public void QuitMatch()
    {
        LevelLoader.Instance.LoadMenu();
    }

    /// <summary>
    /// Pauses scaled time and deactivates the match. ContinueMatch reverses both steps in the same
    /// order.
    /// </summary>
    public void PauseMatch()
    {
        StopTime();
        MatchController.DeactivateMatch();
    }

    public void ContinueMatch()
    {
        TurnOnTime();
        MatchController.ActivateMatch();
    }

    public void RestartMatch(WatchAdReason reason)
    {
        // Only a Revive reason restarts the match. Any other reason is ignored.
        if (reason != WatchAdReason.Revive) { return; }

        MatchController.Instance.RestartMatch();
        // Cleared right after the restart.
        MatchController.Instance.RestartIsAllowed = false;

       
    }

    /// <summary>
    /// A defeat records no result. The Gold and Silver handlers set and save a result before
    /// deleting.
    /// </summary>
    private void OnLose()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Defeat);
        DeleteCompetition();
    }

    private void OnWon()
    {
        UpdateCompetitionFeatures(TournamentResult.Gold);
        // The reward is read from the competition's features while they still exist, before
        // DeleteCompetition runs.
        PlayerStatisticsHandler.IncrementCurrencyCount(_currentCompetition.Features.Reward);
        PlayerStatisticsHandler.IncrementTournamentVictories();
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Victory);
        DeleteCompetition();
    }

    private void OnSecondPlace()
    {
        UpdateCompetitionFeatures(TournamentResult.Silver);
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.SecondPlace);
        DeleteCompetition();
    }

    private void UpdateCompetitionFeatures(TournamentResult result)
    {
        // The result is set first so that the following save includes it.
        _currentCompetition.SetCompetitionResult(result);
        _currentCompetition.SaveCompetitionFeatures();
    }

    private void DeleteCompetition()
    {
        _currentCompetition.DeleteCompetition();
    }

    public void BackToMenu()
    {
        // Restores normal time before the coroutine starts, because PauseMatch may have set the
        // time scale to 0.
        TurnOnTime();

        StartCoroutine(BackToMenuCoroutine());
    }

    private IEnumerator BackToMenuCoroutine()
    {
        // Suspends the coroutine so the steps below run on a later frame rather than inside
        // BackToMenu.
        yield return new WaitForSeconds(0f);

        // The ad event is raised unless the player is returning from the tutorial or the PvP cup
        // is won, and only when it has subscribers.
        if (!ApplicationController.Instance.BackAfterTutorial && ApplicationController.Instance.PvPCup.PvPCupStatus != PvPCupStatusCode.Won && OnShowAd != null)
        {
            OnShowAd();
        }

       

        LevelLoader.Instance.LoadMenu();

        //RESET_BOOLEANS
        ApplicationController.IsGame = false;

        if (ApplicationController.Instance.BackAfterTutorial)
        {
            // This flag applies to a single return to the menu.
            ApplicationController.Instance.BackAfterTutorial = false;
        }

        if (ApplicationController.Instance.SeasonTimer.SeasonEnded)
        {
            ApplicationController.Instance.SeasonTimer.FinilizeTimer();
        }

     

        // The UI controller is re-enabled before any screen is shown. For a PvP cup match, the PvP
        // cup screen is shown after Start.
        ApplicationController.Instance.UiController.gameObject.SetActive(true); 

        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Start);

        if(ApplicationController.Instance.PvPMatchLobby.CurrentPvPMatchType == PvPMatchCode.CupMatch)
        {
            ApplicationController.Instance.UiController.ShowScreen(ScreenType.PVPCupScreen);
            yield break;
        }
    }

    public void ShowAdMobRewarded()
    {
        if (OnShowAdMobRewarded != null)
        { OnShowAdMobRewarded(); }
    }

    private void OnMatchFinished()
    {
        StopTime();
        BackToMenu();
    }

    private void StopTime()
    {
        // A scale of 0 halts scaled time until TurnOnTime sets it back to 1.
        Time.timeScale = 0;
    }

    private void TurnOnTime()
    {
        Time.timeScale = 1;
    }
}
