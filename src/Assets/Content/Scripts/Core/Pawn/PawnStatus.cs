/*
 * Four pawn states, valued 0 to 3 in order, Idle first.
 */
namespace Assets.Content.Scripts.Core.Pawn
{
    public enum PawnStatus
    {
        Idle,
        Ready,
        BallReaction,
        FinalReaction
    }
}
