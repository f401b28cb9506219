/// <summary>
/// Five states numbered from 0 for UnActive up to 4 for Win.
/// </summary>
public enum CupPannelStatus
{
    UnActive = 0,
    Start = 1,
    Search = 2,
    Found = 3,
    Win = 4
}
