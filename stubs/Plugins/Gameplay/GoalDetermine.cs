// Stand-in for the outside plugin's GoalDetermine: decides each shot once. The goal is centred at
// x = 0 on the line z = 0, 7.32 m wide and 2.44 m high; shots fly toward +z. A shot scores when the
// ball crosses the line inside the frame where the keeper's hands are not; it misses when it
// crosses wide or high, turns back, stops, or has not crossed _timeout seconds after the strike.
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using UnityEngine;

/// <summary>
/// Where a shot crossed the goal; the callers only pass None.
/// </summary>
public enum Area
{
    None
}

public class GoalDetermine : MonoBehaviour
{
    public delegate void GoalEvent(bool isGoal, Area area);

    public static GoalEvent EventFinishShoot;
    public static GoalDetermine share;

    [SerializeField]
    private float _goalHalfWidth = 3.66f;
    [SerializeField]
    private float _goalHeight = 2.44f;
    [SerializeField]
    private float _timeout = 4f;

    private bool _isShotInFlight;
    private float _strikeTime;
    private Vector3 _lastPosition;
    private StrikeController _strikeController;

    private void Awake()
    {
        share = this;
    }

    private void Start()
    {
        _strikeController = StrikeController.Instance;
        _strikeController.OnStrikeStarted += OnStrikeStarted;
    }

    private void OnDestroy()
    {
        if (_strikeController)
        {
            _strikeController.OnStrikeStarted -= OnStrikeStarted;
        }
    }

    /// <summary>
    /// Forgets a shot still in flight; it will not be decided.
    /// </summary>
    public void reset()
    {
        _isShotInFlight = false;
    }

    private void OnStrikeStarted()
    {
        _isShotInFlight = true;
        _strikeTime = Time.time;
        _lastPosition = Shoot.share._ball.transform.position;
    }

    private void FixedUpdate()
    {
        if (!_isShotInFlight)
        {
            return;
        }

        Vector3 position = Shoot.share._ball.transform.position;
        float flightTime = Time.time - _strikeTime;
        if (position.z >= 0f)
        {
            Vector3 crossing = Vector3.Lerp(_lastPosition, position, -_lastPosition.z / (position.z - _lastPosition.z));
            bool inFrame = Mathf.Abs(crossing.x) <= _goalHalfWidth && crossing.y <= _goalHeight;
            bool isSaved = inFrame && GoalKeeperHorizontalFly.share.Covers(crossing.x);
            Debug.Log($"Ball crosses the goal line at x {crossing.x:0.0}, height {crossing.y:0.0}: "
                + (isSaved ? "saved" : inFrame ? "goal" : "off target"));
            Finish(inFrame && !isSaved);
        }
        else if (flightTime > _timeout || flightTime > 0.5f && Shoot.share._ball.velocity.z <= 0.1f)
        {
            Debug.Log("The ball does not reach the goal line: missed");
            Finish(false);
        }

        _lastPosition = position;
    }

    private void Finish(bool isGoal)
    {
        _isShotInFlight = false;
        EventFinishShoot?.Invoke(isGoal, Area.None);
    }
}
