/*
 * Plain data for one ticker entry: avatar sprite, display name and point total.
 */
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Start.Ticker
{
    public class TickerContent
    {
        public Sprite Avatar { get; set; }
        public string Name { get; set; }
        public int Points { get; set; }
    }
}
