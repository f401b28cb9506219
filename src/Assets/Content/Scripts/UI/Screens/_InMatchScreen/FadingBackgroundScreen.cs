/*
 * Fades a full-screen background image from opaque to transparent and then hides its GameObject.
 * RunFadingBackground picks one of two speeds, resets the alpha to 1, stops any running fade and
 * starts a coroutine that lowers the alpha by that speed once per fixed update.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Screens._InMatchScreen
{
    public class FadingBackgroundScreen : MonoBehaviour
    {
        [SerializeField]
        private Image _backgroundImage;

        private float _currentSpeed;

        [SerializeField]
        private float _fadingAfterMenuSpeed = 1;
        [SerializeField]
        private float _fadingBeforeKickSpeed = 1;

        public void RunFadingBackground(FadingType fadingType)
        {
            // Any type other than FadingAfterMenu uses the before-kick speed.
            _currentSpeed = fadingType == FadingType.FadingAfterMenu ? _fadingAfterMenuSpeed : _fadingBeforeKickSpeed;
            // Reactivating the GameObject comes before StartCoroutine, because a coroutine cannot
            // be started on an inactive GameObject.
            Reset();
            // A fade still running is stopped, so only the new one lowers the alpha.
            StopAllCoroutines();
            StartCoroutine(FadingCoroutine());
        }


        public void Reset()
        {
            _backgroundImage.color = new Color(_backgroundImage.color.r, _backgroundImage.color.g, _backgroundImage.color.b, 1);
            gameObject.SetActive(true);
        }

        private IEnumerator FadingCoroutine()
        {
            while(_backgroundImage.color.a > 0)
            {
                // The speed is alpha removed per physics step, not per second: at 0.05 with
                // Unity's default 0.02 s fixed step the fade takes 20 steps, 0.4 s. The last step
                // may push alpha below 0, which ends the loop.
                float newAlpha = _backgroundImage.color.a - _currentSpeed;
                _backgroundImage.color = new Color(_backgroundImage.color.r, _backgroundImage.color.g, _backgroundImage.color.b, newAlpha);
                yield return new WaitForFixedUpdate();
            }

            // The background is hidden once it is fully transparent; Reset turns it back on.
            gameObject.SetActive(false);
        }
    }
}
