/*
 * Physics ball that takes a strike as two impulses: a horizontal push along the strike direction
 * and a vertical lift. Until it touches anything, it then bends its flight each physics tick with
 * a spin force. Any collision clears the spin. Contact with a Net-tagged object cuts the velocity
 * to a third. Every collision is broadcast through a static event.
 */
using Assets.Content.Scripts.Core.Match.StrikeLogic;
using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.Ball {

    [RequireComponent(typeof(Rigidbody))]
    public class Ball : MonoBehaviour {

        /// <summary>
        /// Static, so subscribers hear the collisions of any Ball instance.
        /// </summary>
        public static event Action<Collision> CollisionEnteredEvent;

        private bool _isStriked = false;

        private Vector3 _spinDirection;
        private float _spinForce;
        private Quaternion _spinForceAngle;

        private Transform _ballTransform;
        private Rigidbody _ballRigidbody;

        public Transform ThisTransform {
            get {
                return _ballTransform;
            }
        }

        public Rigidbody ThisRigidbody {
            get {
                return _ballRigidbody;
            }
        }
              
        public void Strike(StrikeData strikeData) {
            Vector3 direction = strikeData.StrikeDirection;
            // Normalized so that Force.x alone sets the size of the push, whatever the length of
            // the given direction.
            direction.Normalize();
            _ballRigidbody.AddForce(direction * strikeData.Force.x, ForceMode.Impulse);
            _ballRigidbody.AddForce(Vector3.up * strikeData.Force.y, ForceMode.Impulse);
            _spinForce = strikeData.SpinForce;
            _spinForceAngle = strikeData.SpinAngle;
            _isStriked = true;
        }

        private void Awake() {
            _ballRigidbody = GetComponent<Rigidbody>();
            _ballTransform = transform;
        }

        private void FixedUpdate() {
            if(_isStriked) {
                // The spin is built from horizontal velocity only: normalized, scaled by
                // _spinForce, then rotated by _spinForceAngle. A 90° rotation about the up axis
                // therefore pushes the ball sideways to its travel. With no horizontal velocity,
                // Normalize gives zero and no force is added.
                Vector3 spinDirection = _ballRigidbody.velocity;
                spinDirection.y = 0;
                spinDirection.Normalize();
                spinDirection *= _spinForce;
                spinDirection = _spinForceAngle * spinDirection;
                _ballRigidbody.AddForce(spinDirection);
            }
        }

        private void OnCollisionEnter(Collision other) {
            // Any contact ends the curve, so after a bounce the ball flies without spin.
            _isStriked = false;
            var tag = other.gameObject.tag;
            if(tag.Equals("Player") || tag.Equals("Obstacle") || tag.Equals("Net") || tag.Equals("Wall")) {
                if(tag.Equals("Net"))
                    _ballRigidbody.velocity /= 3f;
            }
            if(CollisionEnteredEvent == null)
                return;
            CollisionEnteredEvent(other);
        }
    }
}
