namespace Assets.Content.Scripts.UI.Screens
{
    /// <summary>
    /// A screen sets itself up in Initialize each time UIController shows it.
    /// </summary>
    public interface IScreen
    {
        void Initialize();
    }
}
