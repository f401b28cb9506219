/*
 * Three final pawn states; Default is 0, then Win, Lose.
 */
namespace Assets.Content.Scripts.Core.Pawn
{
    public enum PawnFinalStatus
    {
        Default,
        Win,
        Lose
    }
}
