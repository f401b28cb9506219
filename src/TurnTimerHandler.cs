/*
 * Counts a turn down each frame, showing whole seconds in a text and the remaining fraction as a
 * stripe fill that is green and turns red under three seconds. StartTurn resets the count and
 * starts it, and Update subtracts frame time until it reaches zero. Stop, EndTurn or the
 * StrikeController singleton's strike-start event halt the count. The handler subscribes to that
 * event in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Content.Scripts.Core.Match.StrikeLogic;

public class TurnTimerHandler : MonoBehaviour
{
    [SerializeField]
    private Image _timerStripe;
    [SerializeField]
    private Text _timerValue;
    private int _turnDuration;
    private float _secondsLeft;
    private bool _isWorking;
    private bool _criticalTimeReached;
    private int _criticalTime = 3;

    private void Start()
    {
        StrikeController.Instance.OnStrikeStarted += EndTurn;
    }

    public void Stop()
    {
        _isWorking = false;
    }

    public float SecondsLeft
    {
        get { return _secondsLeft; }
        set
        {
            _secondsLeft = value;

            if (_secondsLeft < 0)
            {
                _secondsLeft = 0;
            }
            // Rounds up, for example 2.3 shows 3 and 0 shows 0.
            _timerValue.text = ((int)(_secondsLeft + 0.99f)).ToString();
            // Fill is the remaining time over the full duration, for example 5 of 10 gives 0.5.
            _timerStripe.fillAmount = _secondsLeft / _turnDuration;
        }
    }

    public bool CriticalTimeReached
    {
        get { return _criticalTimeReached; }
        set
        {
            _criticalTimeReached = value;
            if (_criticalTimeReached)
            {
                _timerStripe.color = Color.red;
            }
            else
            {
                _timerStripe.color = Color.green;
            }
        }
    }

    public void StartTurn(int turnDuration)
    {
        _timerValue.gameObject.SetActive(true);
        _isWorking = true;
        CriticalTimeReached = false;
        // The duration has to be set before SecondsLeft, because the SecondsLeft setter divides by
        // it.
        _turnDuration = turnDuration;
        SecondsLeft = turnDuration;
    }


    private void Update()
    {
        if (_isWorking)
        {
            if (SecondsLeft > 0)
            {
                SecondsLeft -= Time.deltaTime;
            }
            else
            {
                // This branch runs on the frame after the setter has clamped the value to zero.
                _isWorking = false;
            }

            // Switches to red once per turn, the first frame that less than three seconds remain.
            if (!CriticalTimeReached && SecondsLeft < _criticalTime)
            {
                CriticalTimeReached = true;
            }
        }
    }

    public void EndTurn()
    {
        _isWorking = false;
    }

    private void OnDestroy()
    {
        StrikeController.Instance.OnStrikeStarted -= EndTurn;
    }
}
