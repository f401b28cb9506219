/*
 * Holds inspector-assigned UI references for a team's icon and name and a player's flag and name.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamInCupView : MonoBehaviour
{
    public Image teamIcon;
    public Text teamName;
    public Image playerFlag;
    public Text playerName;  

}
