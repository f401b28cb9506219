/*
 * Holds the UI pieces of one team entry: flag, icon, name text, points text and a private button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class TeamSelectionElement : MonoBehaviour
{
    [SerializeField]
    public Image _flag;
    [SerializeField]
    public Image _teamIcon;
    [SerializeField]
    public Text _teamName;
    [SerializeField]
    public Text _teamPoints;
    [SerializeField]
    private Button _button;


    /// <summary>
    /// Gives outside code access to the button, which is otherwise private.
    /// </summary>
    public Button SelectButton() => _button;

}
