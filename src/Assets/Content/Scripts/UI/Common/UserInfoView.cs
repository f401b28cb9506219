/*
 * Holds the avatar, flag, name and country-name UI elements set in the Inspector and exposes them
 * read-only, so callers fill them in but cannot replace the references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    [Serializable]
    public class UserInfoView
    {
        [SerializeField]
        private Image _avatarHolder;

        [SerializeField]
        private Image _countryFlagHolder;

        [SerializeField]
        private Text _nameHolder;

        [SerializeField]
        private Text _countryNameHolder;


        public Image AvatarHolder { get { return _avatarHolder; } }
        public Image CountryFlagHolder { get { return _countryFlagHolder; } }
        public Text NameHolder { get { return _nameHolder; } }
        public Text CountryNameHolder { get { return _countryNameHolder; } }
    }
}
