/*
 * Exposes parameterless and int-parameter methods for UI buttons to call, and each one forwards to
 * a singleton such as GameManager, Cup, MatchController, Store or LevelLoader. The cup flow needs
 * its calls in order: OnCupTournamentSelectButtonClicked sets the Cup game mode and stores the
 * tournament number. A later OnTeamSelectButtonClicked then uses both to build and start the cup.
 */
using Assets.Content.Scripts.Core.Match.MatchLogic;
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.UI.Screens;
using UnityEngine;

public class UIInputHandler : MonoBehaviour
{
    public static UIInputHandler Instance;

    private int _cupTournamentNumber;

    private void Awake()
    {
        // The static Instance points at whichever object ran Awake last.
        Instance = this;
    }

    //start screen
    public void OnBackToStartScreenButtonClicked()
    {
        ApplicationController.Instance.UiController.ShowScreen(ScreenType.Start);
    }

    public void OnSelectCupButtonClicked()
    {
        GameManager.Instance.GoToCupSelection();
    }

    public void OnSelectLeageButtonClicked()
    {
        GameManager.Instance.GoToLeageSelection();
    }

    public void OnOptionsButtonClicked()
    {
        GameManager.Instance.GoToOptions();
    }

    //select cup screen
    public void OnCupTournamentSelectButtonClicked(int tournamentNumber)
    {
        GameManager.Instance.OnGameModeChosen(GameMode.Cup);
        // The button's int is cast straight to Tournament, so it must match an enum value; it is
        // also kept for OnGoToCup.
        GameManager.Instance.InitializeCurrentCupTournament((Tournament)tournamentNumber);
        _cupTournamentNumber = tournamentNumber;
    }

    //team select screen
    public void OnTeamSelectButtonClicked(int teamId)
    {
        // Only the Cup mode is handled; in any other mode a team click does nothing.
        if (GameManager.Instance.CurrentGameMode == GameMode.Cup)
        {
            OnGoToCup(teamId);
        }
    }

    private void OnGoToCup(int teamId)
    {
        // Order matters: the competition is built from the stored tournament's features before the
        // user team is chosen in it, then the cup is started and the group stage mode is reset.
        Cup.Instance.InitializeCompetition(TournamentsStorage.GetCupFeatures((Tournament)_cupTournamentNumber));
        Cup.Instance.SelectUserTeam(teamId);
        GameManager.Instance.StartNewCup();
        GameManager.Instance.ResetGroupStageMode();
    }

    public void OnChangeTeamButtonClicked()
    {
        GameManager.Instance.ChangeTeamOnStart();
    }

    //cup match info screen
    public void OnPlayMatchButtonClicked()
    {
        GameManager.Instance.StartMatch();
    }

    public void OnNextMatchButtonClicked()
    {
        GameManager.Instance.GoToNextCupMatch();
    }

    //end cup screen
    public void OnStartAgainButtonClicked()
    {
        GameManager.Instance.StartCupAgain();
    }

    //match screen
    public void OnPauseButtonClicked()
    {
        GameManager.Instance.PauseMatch();
    }

    public void OnContinueMatchButtonClicked()
    {
        GameManager.Instance.ContinueMatch();
    }

    public void OnBackToMenuButtonClicked()
    {
        GameManager.Instance.BackToMenu();
    }

    public void OnAboutButtonClicked()
    {
        Application.OpenURL("https://studio.example/about");
    }

    //shop
    public void OnBuyItemButtonClicked(int index)
    {
        // The index is passed on to Store unchecked.
        Store.Instance.BuyShopItem(index);
    }

    //Achievements
    public void OnAchievementsButtonClicked()
    {
        AchievementsHandler.ShowAchievementsUI();
    }

    //Leaderboard
    public void OnLeaderBoardButtonClicked()
    {
        LeaderBoardHandler.ShowLeaderBoardUI();
    }

    //Tutorial
    public void OnGoalkeeperTutorialFinished()
    {
        MatchController.Instance.OnGoalkeeperTutorialFinished();
    }

    public void OnShotTutorialFinished()
    {
        MatchController.Instance.OnShotTutorialFinished();
    }

    public void OnTutorialButtonStartClicked()
    {
        LevelLoader.Instance.LoadTutorial();
    }
}
