/*
 * Two kinds of fade: after the menu and before a kick.
 */
namespace Assets.Content.Scripts.UI.Screens._InMatchScreen
{
    public enum FadingType
    {
        FadingAfterMenu,
        FadingBeforeKick
    }
}
