namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// One played match of the player. An Id of -1 marks a match not yet stored (or, as the only
    /// row, an empty history).
    /// </summary>
    public class PlayerStatistic
    {
        public int Id { get; set; }
        public int SelfTeamId { get; set; }
        public int EnemyTeamId { get; set; }
        public int SelfGoals { get; set; }
        public int EnemyGoals { get; set; }

        public PlayerStatistic(int id, int selfTeamId, int enemyTeamId, int selfGoals, int enemyGoals)
        {
            Id = id;
            SelfTeamId = selfTeamId;
            EnemyTeamId = enemyTeamId;
            SelfGoals = selfGoals;
            EnemyGoals = enemyGoals;
        }
    }
}
