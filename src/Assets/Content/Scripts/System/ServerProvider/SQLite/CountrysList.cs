namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// One country the player can pick.
    /// </summary>
    public class CountrysList
    {
        public int countryId;
        public string name;
    }
}
