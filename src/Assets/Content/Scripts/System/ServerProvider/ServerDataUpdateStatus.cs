namespace Assets.Content.Scripts.System.ServerProvider
{
    /// <summary>
    /// Progress of a request round after boot; QuickLoadingScreen shows the name and closes on End.
    /// </summary>
    public enum ServerDataUpdateStatus
    {
        Sending,
        Loading,
        End
    }
}
