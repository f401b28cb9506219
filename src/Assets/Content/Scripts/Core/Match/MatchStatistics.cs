/*
 * Per-match shot and goal tallies for both teams. Misses and whole-percent accuracy are derived on
 * read, and Reset zeroes all four counters.
 */
namespace Assets.Content.Scripts.Core.Match {
    public class MatchStatistics   {

        public int HomeShots {get; set;}
        public int GuestShots{get; set;}
        public int HomeGoals{get; set;}
        public int GuestGoals { get; set; }
        public int HomeMisses { get {return HomeShots - HomeGoals; } }
        public int GuestMisses { get { return GuestShots - GuestGoals; } }
        /// <summary>
        /// Float division, then truncation: 2 goals from 3 shots gives 66. Zero shots gives 0
        /// rather than dividing by zero.
        /// </summary>
        public int HomeAccuracy { get { return HomeShots == 0 ? 0 : (int)((100 * HomeGoals) / (HomeShots * 1f)); } }
        public int GuestAccuracy { get { return GuestShots == 0 ? 0 : (int)((100 * GuestGoals) / (GuestShots * 1f)); } }

        public void Reset() {
            HomeShots = 0;
            GuestShots = 0;
            HomeGoals = 0;
            GuestGoals = 0;
        }
    }
}
