/*
 * Toggles between a selected and an unselected visual state and shows one team count in a text
 * inside each state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class ToggleButtonSelectScript : MonoBehaviour
{

    [SerializeField]
    public Text _selectedTeamAmount;
    [SerializeField]
    public Text _unselectedTeamAmount;
    [SerializeField]
    private GameObject _selectedState;
    [SerializeField]
    private GameObject _unselectedState;
    private bool _isSelected;
    private int _teamAmount;

    public bool IsSelected
    {
        get => _isSelected;
        // Changing the value also switches the two state objects, so exactly one of them is
        // active.
        set
        {
            _isSelected = value;
            _selectedState.SetActive(value);
            _unselectedState.SetActive(!value);
        }
    }

    public int TeamAmount
    {
        get { return _teamAmount; }
        // Both texts get the value, so the count stays correct whichever state is showing.
        set
        {
            _teamAmount = value;

            _selectedTeamAmount.text = value.ToString();
            _unselectedTeamAmount.text = value.ToString();
        }
    }
}
