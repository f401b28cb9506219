using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The two scores of a PvP cup match panel.
/// </summary>
public class ScoreView : MonoBehaviour
{
    public Text homeScore;
    public Text guestScore;
}
