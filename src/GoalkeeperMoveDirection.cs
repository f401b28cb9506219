/// <summary>
/// Left is -1 and Right is +1, so each value also works as a sign.
/// </summary>
public enum GoalkeeperMoveDirection
{
    Left = -1,

    Right = 1
}
