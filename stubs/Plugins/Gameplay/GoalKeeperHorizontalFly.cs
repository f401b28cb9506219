// Stand-in for the outside plugin's GoalKeeperHorizontalFly, the keeper's sideways dive. As AI it
// dives, once the ball flies, toward the ball's predicted crossing point off by up to
// GoalKeeperLevel's error; under the player's control it dives the way the player chose. The dive
// decides which stretch of the goal line the keeper's hands cover.
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.System;
using UnityEngine;

public class GoalKeeperHorizontalFly : MonoBehaviour
{
    public static GoalKeeperHorizontalFly share;

    /// <summary>
    /// Half the stretch the hands cover around the keeper's centre.
    /// </summary>
    [SerializeField]
    private float _reach = 1.3f;
    [SerializeField]
    private float _maxDive = 2.2f;

    private float _diveX;
    private bool _hasDived;
    private bool _awaitsShot;
    private StrikeController _strikeController;
    private EventsHolder _eventsHolder;

    public bool IsAIControl { get; set; } = true;

    private void Awake()
    {
        share = this;
    }

    private void Start()
    {
        _strikeController = StrikeController.Instance;
        _strikeController.OnStrikeStarted += OnStrikeStarted;
        _eventsHolder = EventsHolder.Instance;
        _eventsHolder.OnGoalkeeperInputReceived += OnGoalkeeperInput;
    }

    private void OnDestroy()
    {
        if (_strikeController)
        {
            _strikeController.OnStrikeStarted -= OnStrikeStarted;
        }

        if (_eventsHolder)
        {
            _eventsHolder.OnGoalkeeperInputReceived -= OnGoalkeeperInput;
        }
    }

    public void reset()
    {
        _diveX = 0f;
        _hasDived = false;
        _awaitsShot = false;
    }

    public bool Covers(float x)
    {
        return Mathf.Abs(x - _diveX) <= _reach && Mathf.Abs(x) <= _maxDive + _reach;
    }

    private void OnStrikeStarted()
    {
        _awaitsShot = IsAIControl && !_hasDived;
    }

    private void OnGoalkeeperInput(PawnMoveDirection direction)
    {
        if (!IsAIControl && !_hasDived)
        {
            Dive((int)direction * _maxDive);
        }
    }

    /// <summary>
    /// The AI reads the ball's flight on the first physics step it moves toward the goal.
    /// </summary>
    private void FixedUpdate()
    {
        Vector3 velocity = Shoot.share._ball.velocity;
        if (!_awaitsShot || velocity.z <= 0f)
        {
            return;
        }

        Vector3 position = Shoot.share._ball.transform.position;
        float error = GoalKeeperLevel.share.Error;
        _awaitsShot = false;
        Dive(position.x - position.z / velocity.z * velocity.x + Random.Range(-error, error));
    }

    private void Dive(float x)
    {
        _diveX = x;
        _hasDived = true;
        Transform keeper = GoalKeeper.Share.transform;
        keeper.position = new Vector3(Mathf.Clamp(x, -_maxDive, _maxDive), keeper.position.y, keeper.position.z);
        Debug.Log($"Goalkeeper dives for x {x:0.0}");
    }
}
