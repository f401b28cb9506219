// Stand-in for the outside BezierSpline: a Bezier curve through control points given in the
// spline object's own space.
using UnityEngine;

public class BezierSpline : MonoBehaviour
{
    [SerializeField]
    private Vector3[] _points = new Vector3[0];

    /// <summary>
    /// World position at t in [0, 1] (de Casteljau); the object's position without points.
    /// </summary>
    public Vector3 GetPoint(float t)
    {
        if (_points.Length == 0)
        {
            return transform.position;
        }

        var points = (Vector3[])_points.Clone();
        for (int count = points.Length - 1; count > 0; count--)
        {
            for (var index = 0; index < count; index++)
            {
                points[index] = Vector3.Lerp(points[index], points[index + 1], t);
            }
        }

        return transform.position + transform.rotation * points[0];
    }
}
