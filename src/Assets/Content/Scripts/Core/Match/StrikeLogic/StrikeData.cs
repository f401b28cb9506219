using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.StrikeLogic
{
    /// <summary>
    /// One kick as Ball.Strike applies it: Force.x is the impulse along StrikeDirection, Force.y
    /// the extra upward impulse, and the spin force is turned by SpinAngle every physics step.
    /// </summary>
    public class StrikeData
    {
        public Vector3 StrikeDirection { get; }
        public Vector2 Force { get; }
        public float SpinForce { get; }
        public Quaternion SpinAngle { get; }

        public StrikeData(Vector3 strikeDirection, Vector2 force, float spinForce, Quaternion spinAngle)
        {
            StrikeDirection = strikeDirection;
            Force = force;
            SpinForce = spinForce;
            SpinAngle = spinAngle;
        }
    }
}
