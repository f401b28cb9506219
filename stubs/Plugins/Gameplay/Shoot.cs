// Stand-in for the outside free-kick plugin's Shoot component, which owns the ball: it places the
// ball for a shot and keeps it on the ground (the engine stand-in has no collisions).
using System;
using UnityEngine;

public class Shoot : MonoBehaviour
{
    public static Shoot share;

    /// <summary>
    /// Raised by the original on its own shots; the strike controller here raises its own event.
    /// </summary>
    public static Action EventShoot;

    public Rigidbody _ball;

    [SerializeField]
    private float _ballRadius = 0.11f;
    [SerializeField]
    private float _bounce = 0.4f;
    [SerializeField]
    private float _groundFriction = 0.98f;

    public float BallPositionX { get; set; }
    public float BallPositionZ { get; set; }

    private void Awake()
    {
        share = this;
    }

    /// <summary>
    /// Puts the ball at rest on the ground at (x, z).
    /// </summary>
    public void reset(float x, float z)
    {
        BallPositionX = x;
        BallPositionZ = z;
        reset();
    }

    public void reset()
    {
        _ball.isKinematic = true;
        _ball.velocity = Vector3.zero;
        _ball.transform.position = new Vector3(BallPositionX, _ballRadius, BallPositionZ);
    }

    /// <summary>
    /// A moving ball bounces off the ground and rolls with friction.
    /// </summary>
    private void FixedUpdate()
    {
        Vector3 position = _ball.transform.position;
        Vector3 velocity = _ball.velocity;
        if (_ball.isKinematic || position.y > _ballRadius || velocity.y > 0f)
        {
            return;
        }

        _ball.transform.position = new Vector3(position.x, _ballRadius, position.z);
        _ball.velocity = new Vector3(velocity.x * _groundFriction, -velocity.y * _bounce, velocity.z * _groundFriction);
    }
}
