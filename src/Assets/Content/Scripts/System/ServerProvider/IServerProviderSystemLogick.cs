namespace Assets.Content.Scripts.System.ServerProvider
{
    public interface IServerProviderSystemLogick
    {
        /// <summary>
        /// Downloads the game data. Safe to call again, e.g. to retry after no connection.
        /// </summary>
        void Initialize();
    }
}
