// Stand-in for the outside ScrollSnapRect component (a ScrollRect that snaps to whole pages);
// only the page setter that RatingScreen calls.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages are the children of the ScrollRect's content, laid out left to right.
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollSnapRect : MonoBehaviour
{
    public void SetRatingPage(int page)
    {
        var scrollRect = GetComponent<ScrollRect>();
        var pagesCount = scrollRect.content != null ? scrollRect.content.childCount : 0;
        scrollRect.horizontalNormalizedPosition = pagesCount > 1 ? (float)page / (pagesCount - 1) : 0f;
    }
}
