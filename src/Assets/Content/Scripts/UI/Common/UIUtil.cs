namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// Switches a view's highlight on and off.
    /// </summary>
    public static class UIUtil
    {
        public static void HighlightTarget(TeamInGroupView target)
        {
            target.IsHighlighted = true;
        }

        public static void UnHighlightTarget(TeamInGroupView target)
        {
            target.IsHighlighted = false;
        }
    }
}
