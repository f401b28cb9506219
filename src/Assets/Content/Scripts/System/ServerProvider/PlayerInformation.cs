namespace Assets.Content.Scripts.System.ServerProvider
{
    /// <summary>
    /// The local player as the server knows them. Name is the numeric player id as text.
    /// </summary>
    public class PlayerInformation
    {
        public string Name { get; set; } = string.Empty;
        public int CountryId { get; set; }
        public int Ranking { get; set; }
    }
}
