/*
 * Drives a ticker made of several content views. While running, a coroutine polls every 0.3
 * seconds and raises OnUpdateTickerContentView when any view's anchored x has moved left of the
 * update point. A subscriber can then refill views one by one with UpdateContentInfoWithStep,
 * which cycles through them, or all at once with UpdateContentInfo. Initialize starts polling and
 * Deactivate stops it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Content.Scripts.UI.Screens.Start.Ticker
{
    public class Ticker:MonoBehaviour
    {
        public event Action OnUpdateTickerContentView;

        [SerializeField]
        private TickerContentView[] _tickerContentViews;
        [SerializeField]
        private float _leftContentViewUpdatePoint=-1200f;

        public int TickerDataCount => _tickerContentViews.Length;
        private int _currentStep = 0;
        private Coroutine _statusCheckerCoroutine;

        public void Initialize()
        {
            RunContentViewStatusChecker();
        }

        public void Deactivate()
        {
            StopContentViewStatusChecker();
        }

        /// <summary>
        /// Fills views in round-robin order: with 3 views, successive calls fill slots 0, 1, 2, 0
        /// and so on.
        /// </summary>
        public void UpdateContentInfoWithStep(TickerContent tickerContent)
        {
            _tickerContentViews[_currentStep].Initialize(tickerContent);
            _currentStep += 1;
            
            if (_currentStep > _tickerContentViews.Length - 1)
            {
                _currentStep = 0;
            }
        }


        /// <summary>
        /// Fills from index 0 and leaves _currentStep unchanged. An array longer than the view
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public void UpdateContentInfo(TickerContent[] tickerContents)
        {
            for (int index = 0; index < tickerContents.Length; index++)
            {
                _tickerContentViews[index].Initialize(tickerContents[index]);
            }
        }

        /// <summary>
        /// Skips starting when this object's own active flag is off, because StartCoroutine cannot
        /// run on an inactive object.
        /// </summary>
        private void RunContentViewStatusChecker()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }
            _statusCheckerCoroutine = StartCoroutine(CheckContentViewStatusCoroutine());
        }

        private IEnumerator CheckContentViewStatusCoroutine()
        {
            while (true)
            {
                for (int index = 0; index < _tickerContentViews.Length; index++)
                {
                    // The null check avoids raising the event with no subscribers. The break
                    // limits raising to at most once per poll, even if several views are past the
                    // point.
                    if (_tickerContentViews[index].TickerContentViewTransform.anchoredPosition.x < _leftContentViewUpdatePoint
                        && OnUpdateTickerContentView!=null)
                    {
                        OnUpdateTickerContentView();
                        break;
                    }
                }
                yield return new WaitForSeconds(0.3f);
            }
        }

        /// <summary>
        /// Clearing the handle lets Deactivate be called repeatedly without stopping an
        /// already-stopped coroutine.
        /// </summary>
        private void StopContentViewStatusChecker()
        {
            if (_statusCheckerCoroutine != null)
            {
                StopCoroutine(_statusCheckerCoroutine);
                _statusCheckerCoroutine = null;
            }
        }
    }
}
