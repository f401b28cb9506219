/*
 * Animates an audience material by shifting its texture's vertical offset one step at a time on a
 * real-time delay. It moves one way for as many steps as there are vertical lines, then reverses.
 * RunLayers starts an endless coroutine and Stop ends it. The step counter and direction persist
 * across a stop and restart.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Audience {
    public class AudienceLayer : MonoBehaviour {

        [SerializeField]
        private Material _audienceMaterial;

        [SerializeField]
        private int _verticalLinesCount = 3;

        [SerializeField]
        private float _delay = 10;

        private int _currentKey = 0;
        private int _direction = 1;
        private Coroutine _layerCoroutine;

        /// <summary>
        /// Fraction of the texture height moved per step; with 3 lines each step is 1/3.
        /// </summary>
        private float Step {
            get {
                return 1f / _verticalLinesCount;
            }
        }

        public float Delay {
            get {
                return _delay;
            }
        }


        public void RunLayers() {
            _layerCoroutine = StartCoroutine(SetNextLayerCoroutine());
        }

        public void Stop() {
            if(_layerCoroutine != null) {
                StopCoroutine(_layerCoroutine);
                _layerCoroutine = null;
            }
        }

        private IEnumerator SetNextLayerCoroutine() {
            while(true) {
                // The wait uses real time, so the pace does not change with Time.timeScale, for
                // example during slow motion or pause.
                yield return new WaitForSecondsRealtime(_delay);
                // After _verticalLinesCount steps the direction flips. With 3 lines the offset
                // goes +1/3 three times, then -1/3 three times, and ends back at its start.
                if(_currentKey == _verticalLinesCount) {
                    _currentKey = 0;
                    _direction *= -1;
                }
                var newOffsetY = _audienceMaterial.mainTextureOffset.y + Step * _direction;
                _audienceMaterial.mainTextureOffset = new Vector2(_audienceMaterial.mainTextureOffset.x, newOffsetY);
                _currentKey++;
            }
        }
    }
}
