/*
 * Controls a PvP cup panel. Its status property decides which child panels, the win label and the
 * score panel are visible. Two setters copy a team name, icon, flag and player name into the home
 * or guest team view. Assigning CupPannelStatusProperty hides everything first and then shows only
 * the objects for that status.
 */
using UnityEngine;
using UnityEngine.UI;

public class PannelInPVPCupView: MonoBehaviour
{
    [SerializeField]
    public Text cupStageText;
    [Header("Pannels")]
    [SerializeField]
    private GameObject homeTeamPannel;
    [SerializeField]
    private GameObject startingPannel;
    [SerializeField]
    private GameObject searchPannel;
    [SerializeField]
    private GameObject guestTeamPannel;

    [Header("Teams")]
    [SerializeField]
    public TeamInCupView homeTeam;
    [SerializeField]
    public TeamInCupView guestTeam;

    [Header("Score")]
    [SerializeField]
    public ScoreView scorePannel;

    [Header("WinElements")]
    [SerializeField]
    GameObject winLable;

    /// <summary>
    /// This is the backing field. Assign through the property, because writing the field directly
    /// does not refresh visibility.
    /// </summary>
    private CupPannelStatus _cupPannelStatus;

    public CupPannelStatus CupPannelStatusProperty
    {
        get
        {
            return _cupPannelStatus;
        }
        set
        {
            _cupPannelStatus = value;
            updatePannelStatus();
        }
    }

    private void updatePannelStatus()
    {
        // Hiding all six objects first means that switching status never leaves objects from the
        // previous status on screen.
        homeTeamPannel.SetActive(false);
        startingPannel.SetActive(false);
        searchPannel.SetActive(false);
        guestTeamPannel.SetActive(false);
        winLable.SetActive(false);
        scorePannel.gameObject.SetActive(false);
        switch (_cupPannelStatus)
        {
            // UnActive, and any value without a case, leaves all six objects hidden.
            case CupPannelStatus.UnActive:
                break;
            case CupPannelStatus.Start:
                homeTeamPannel.SetActive(true);
                startingPannel.SetActive(true);
                break;
            case CupPannelStatus.Search:
                homeTeamPannel.SetActive(true);
                searchPannel.SetActive(true);
                break;
            case CupPannelStatus.Found:
                homeTeamPannel.SetActive(true);
                guestTeamPannel.SetActive(true);
                break;
            // Win is the only status that shows the win label and the score panel.
            case CupPannelStatus.Win:
                homeTeamPannel.SetActive(true);
                guestTeamPannel.SetActive(true);
                winLable.SetActive(true);
                scorePannel.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Writes directly into the home team view's fields, so homeTeam and its four elements must be
    /// assigned.
    /// </summary>
    public void SetHomeTeamInfo(string teamName, Sprite teamIcon, Sprite flag, string playerName)
    {
        homeTeam.teamName.text = teamName;
        homeTeam.teamIcon.sprite = teamIcon;
        homeTeam.playerFlag.sprite = flag;
        homeTeam.playerName.text = playerName;
    }

    public void SetGuestTeamInfo(string teamName, Sprite teamIcon, Sprite flag, string playerName)
    {
        guestTeam.teamName.text = teamName;
        guestTeam.teamIcon.sprite = teamIcon;
        guestTeam.playerFlag.sprite = flag;
        guestTeam.playerName.text = playerName;
    }
}
