/*
 * Three pawn roles, valued 0 to 2, Forward first.
 */
namespace Assets.Content.Scripts.Core.Pawn
{
    public enum PawnRole
    {
        Forward,
        Goalkeeper,
        WallDefender
    }
}
