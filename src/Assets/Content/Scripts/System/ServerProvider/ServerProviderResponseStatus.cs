/*
 * Result of a game request: Error unless the server's answer was applied.
 */
namespace Assets.Content.Scripts.System.ServerProvider
{
    public enum ServerProviderResponseStatus
    {
        Success,
        Error
    }
}
