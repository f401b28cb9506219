namespace Assets.Content.Scripts.System.ServerProvider
{
    /// <summary>
    /// The parts of the boot download. LoadingScreen keeps the step count of each part, in this
    /// order.
    /// </summary>
    public enum DownloadIndicator
    {
        Player = 0,
        Teams = 1,
        Countries = 2,
        Rankings = 3,
        Seasons = 4
    }

    /// <summary>
    /// One finished step of the boot download: Index counts from 1 within its Indicator.
    /// </summary>
    public class DownloadStatus
    {
        public DownloadIndicator Indicator { get; }
        public int Index { get; }

        public DownloadStatus(DownloadIndicator indicator, int index)
        {
            Indicator = indicator;
            Index = index;
        }
    }
}
