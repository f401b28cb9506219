/*
 * Shows a turn banner for the home or guest side, with a team icon and a player name, and fires
 * the matching animator trigger. InitializeMessage chooses the side from its flag, and
 * DeactivateMessage hides both banners. Showing one side does not hide the other, so
 * DeactivateMessage is what clears an earlier banner.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.NextTurnAnnouncer
{
    [Serializable]
    public class NextTurnAnnouncer
    {
        [SerializeField]
        private GameObject _homeTeamMessage;
        [SerializeField]
        private GameObject _guestTeamMessage;
        [SerializeField]
        private Image _homeTeamIconHolder;
        [SerializeField]
        private Image _guestTeamIconHolder;
        [SerializeField]
        private Text _homeTeamPlayerNameHolder;
        [SerializeField]
        private Text _guestTeamPlayerNameHolder;
        [SerializeField]
        private Animator _animator;

        public void Initialize()
        {

        }

        public void InitializeMessage(Sprite teamIcon, string playerName, bool isHomeTeam)
        {
            if (isHomeTeam)
            {
                SetHomeTurnMessage(teamIcon, playerName);
            }
            else
            {
                SetGuestTurnMessage(teamIcon, playerName);
            }
        }

        public void DeactivateMessage()
        {
            _homeTeamMessage.SetActive(false);
            _guestTeamMessage.SetActive(false);
        }




        private void SetHomeTurnMessage(Sprite teamIcon, string playerName)
        {
            _homeTeamMessage.SetActive(true);
            // Trigger names have to match parameters in the animator controller; the home and
            // guest paths differ only in the objects they fill and the trigger they fire.
            _animator.SetTrigger("homeTrigger");
            _homeTeamIconHolder.sprite = teamIcon;
            _homeTeamPlayerNameHolder.text = playerName;
        }

        private void SetGuestTurnMessage(Sprite teamIcon, string playerName)
        {
            _guestTeamMessage.SetActive(true);
            _animator.SetTrigger("guestTrigger");
            _guestTeamIconHolder.sprite = teamIcon;
            _guestTeamPlayerNameHolder.text = playerName;
        }
    }
}
