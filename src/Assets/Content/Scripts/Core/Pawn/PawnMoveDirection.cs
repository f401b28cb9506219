namespace Assets.Content.Scripts.Core.Pawn
{
    /// <summary>
    /// Same values as GoalkeeperMoveDirection, so each can act as a sign.
    /// </summary>
    public enum PawnMoveDirection
    {
        Left = -1,
        Right = 1
    }
}
