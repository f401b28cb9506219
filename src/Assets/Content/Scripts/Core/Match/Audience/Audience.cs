/*
 * Serializable container that starts every configured audience layer's animation by calling
 * RunLayers on each, in array order.
 */
using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Audience {
    [Serializable]
    public class Audience  {

        [SerializeField]
        private AudienceLayer[] _audienceLayers;

        public void Run() {
            for(int layerIndex = 0; layerIndex < _audienceLayers.Length; layerIndex ++) {
                _audienceLayers[layerIndex].RunLayers();
            }
        }
    }
}
