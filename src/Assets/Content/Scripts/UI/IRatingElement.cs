using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI
{
    /// <summary>
    /// One row of a rating table: position, icon, name and points.
    /// </summary>
    public interface IRatingElement
    {
        Text PositionHolder { get; }
        Image IconHolder { get; }
        Text NameHolder { get; }
        Text PointsHolder { get; }

        void SetHighlightedBackgroundState(bool state);
        void SetTextColor(Color color);
        void SetPositionFrame(Color color);
        void SetActiveState(bool state);
    }
}
