/*
 * Serializable group of UI references for one ticker slot, held in Ticker's array. Ticker reads
 * its RectTransform position to decide when to refresh it, and calls Initialize to show a
 * TickerContent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens.Start.Ticker
{
    [Serializable]
    public class TickerContentView
    {
        public RectTransform TickerContentViewTransform => _tickerContentViewTransform;

        [SerializeField]
        private RectTransform _tickerContentViewTransform;
        [SerializeField]
        private Image _avatarHolder;
        [SerializeField]
        private Text _nameHolder;
        [SerializeField]
        private Text _pointsHolder;

        public void Initialize(TickerContent tickerContent)
        {
            // The avatar is optional: Unity's implicit bool check is false for an unassigned
            // Image. The name and points texts are required.
            if (_avatarHolder)
            {
                _avatarHolder.sprite = tickerContent.Avatar;
            }
            _nameHolder.text = tickerContent.Name;
            _pointsHolder.text = tickerContent.Points.ToString();
        }


    }
}
