namespace Assets.Content.Scripts.Core.PvP.Common
{
    /// <summary>
    /// The network event code sent with each event's payload.
    /// </summary>
    public enum PvPNetworkEventCode : byte
    {
        Event_PlayerConnected = 1,
        Event_WallStateSet,
        Event_BallPositionSet,
        Event_TurnPrepared,
        Event_TurnCompleted,
        Event_ShotStarted,
        Event_ShotFinished,
        Event_MatchEnded,
        Event_GoalkeeperMoveStarted,
        Event_GoalkeeperMoveEnded,
        Event_GoalkeeperPlaced
    }
}
