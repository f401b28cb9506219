/*
 * Match type; JoinLobby uses its name, through ToString, as the room name.
 */
namespace Assets.Content.Scripts.Core.PvP.Common
{
    public enum PvPMatchCode
    {
        SimpleMatch,
        CupMatch
    }
}
