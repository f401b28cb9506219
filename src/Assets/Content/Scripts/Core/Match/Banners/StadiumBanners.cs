/*
 * Scrolls banner materials vertically in a single shared loop. Each banner's texture offset
 * advances by its speed, one banner per fixed update, and wraps to 0 once it passes 1. When the
 * offset lands on a line boundary, the loop pauses for that banner's delay. BannerConfig holds the
 * per-banner material and timing. StadiumBanners starts the coroutine from Activate and stops it
 * from Deactivate. Because one coroutine serves all banners, a pause on one banner holds every
 * other banner as well.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Banners {
    [Serializable]
    public class BannerConfig {

        [SerializeField]
        private Material _bannerMaterial;

        [SerializeField]
        private int _verticalLinesCount = 4;

        [SerializeField]
        private float _delay = 10;

        [SerializeField]
        private float _speed = 0.01f;


        public Material BannerMaterial {
            get {
                return _bannerMaterial;
            }
        }

        public int VerticalLinesCount {
            get {
                return _verticalLinesCount;
            }
        }

        public float Delay {
            get {
                return _delay;
            }
        }

        public float Speed {
            get {
                return _speed;
            }
        }

        /// <summary>
        /// Fraction of the texture height per line; 4 lines give 0.25.
        /// </summary>
        public float Step {
            get {
                return 1f / _verticalLinesCount;
            }
        }
    }
    public class StadiumBanners : MonoBehaviour {

        [SerializeField]
        private BannerConfig[] _bannerConfigs;

        [SerializeField]
        private bool _dynamicModeEnabled;

        private Coroutine _bannersCoroutine;


        public void Activate() {
            Initialize();
        }

        public void Deactivate() {
            // Unity's overloaded bool check returns early once the component has been destroyed,
            // so no coroutine call runs on a dead object.
            if (!this)
                return;
            DisableDynamicMode();
        }

        private void Initialize() {
            ResetTiling();
            EnableDynamicMode();
        }

        private void ResetTiling() {
            for(int bannerIndex = 0; bannerIndex < _bannerConfigs.Length; bannerIndex ++) {
                _bannerConfigs[bannerIndex].BannerMaterial.mainTextureScale = new Vector2(_bannerConfigs[bannerIndex].BannerMaterial.mainTextureScale.x, _bannerConfigs[bannerIndex].BannerMaterial.mainTextureScale.y);
            }
        }

        private void EnableDynamicMode() {
            _bannersCoroutine = StartCoroutine(ChangeBannersCoroutine());
        }

        private void DisableDynamicMode() {
            if (_bannersCoroutine != null) {
                StopCoroutine(_bannersCoroutine);
                _bannersCoroutine = null;
            }
        }


        private IEnumerator ChangeBannersCoroutine() {
            // The flag is only checked before each full pass over the banners, so turning it off
            // lets the current pass finish. If it is false when Activate runs, the coroutine ends
            // at once.
            while (_dynamicModeEnabled) {
                for(int i = 0; i < _bannerConfigs.Length; i ++) {
                    var newOffsetY = _bannerConfigs[i].BannerMaterial.mainTextureOffset.y + _bannerConfigs[i].Speed;
                    if(newOffsetY > 1f) {
                        newOffsetY = 0;
                    }
                    // IEEERemainder gives the distance to the nearest multiple of Step. With Step
                    // 0.25, offsets within 0.001 of 0, 0.25, 0.5 or 0.75 trigger the delay,
                    // including the wrap back to 0.
                    if (Math.Abs(Math.IEEERemainder(newOffsetY, _bannerConfigs[i].Step)) < 0.001f) {
                        yield return new WaitForSeconds(_bannerConfigs[i].Delay);
                    }
                    _bannerConfigs[i].BannerMaterial.mainTextureOffset = new Vector2(_bannerConfigs[i].BannerMaterial.mainTextureOffset.x, newOffsetY);
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }
}
