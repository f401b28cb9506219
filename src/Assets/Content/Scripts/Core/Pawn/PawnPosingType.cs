/*
 * Three pawn pose kinds, valued 0 to 2 in order.
 */
namespace Assets.Content.Scripts.Core.Pawn
{
    public enum PawnPosingType
    {
        Happy,
        Sad,
        WarmUp
    }
}
