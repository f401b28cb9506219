/*
 * Cup status codes; InProgress is 0, the default, then Lose, Won.
 */
namespace Assets.Content.Scripts.Core.PvP.Common
{
    public enum PvPCupStatusCode
    {
        InProgress,
        Lose,
        Won
    }
}
