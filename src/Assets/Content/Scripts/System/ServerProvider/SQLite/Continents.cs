namespace Assets.Content.Scripts.System.ServerProvider.SQLite
{
    /// <summary>
    /// Dictionary row type that DataDictionary lists; no data is read from it.
    /// </summary>
    public class Continents
    {
    }
}
