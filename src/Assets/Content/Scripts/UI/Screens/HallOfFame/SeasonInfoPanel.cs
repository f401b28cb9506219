/*
 * Exposes the transform under which HallOfFameScreen parents the season cards that belong to this
 * panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Assets.Content.Scripts.UI.Screens.HallOfFame
{
    public class SeasonInfoPanel : MonoBehaviour
    {
        [SerializeField]
        private Transform _parentTransform;

        public Transform ParentTransform
        {
            get
            {
                return _parentTransform;
            }
        }
    }
}
