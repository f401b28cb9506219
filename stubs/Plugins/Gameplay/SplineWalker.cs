// Stand-in for the outside SplineWalker: moves its object along a BezierSpline over _duration
// seconds of game time, facing along the path when told to.
using UnityEngine;

public class SplineWalker : MonoBehaviour
{
    [SerializeField]
    private BezierSpline _spline;
    [SerializeField]
    private float _duration = 1f;
    [SerializeField]
    private bool _lookForward;

    private float _progress;
    private bool _isWalking;

    public BezierSpline Spline => _spline;

    public void Initialize(BezierSpline spline, bool lookForward)
    {
        _spline = spline;
        _lookForward = lookForward;
        Initialize();
    }

    public void Initialize()
    {
        _progress = 0f;
        _isWalking = false;
    }

    public void StartWalking()
    {
        _progress = 0f;
        _isWalking = true;
    }

    public void StopWalking()
    {
        _isWalking = false;
    }

    /// <summary>
    /// Moves the spline's parent, or the spline itself when it has none.
    /// </summary>
    public void SetSplineParentsPosition(Vector3 position)
    {
        Transform splineTransform = _spline.transform;
        (splineTransform.parent ? splineTransform.parent : splineTransform).position = position;
    }

    private void Update()
    {
        if (!_isWalking)
        {
            return;
        }

        _progress = Mathf.Min(1f, _progress + Time.deltaTime / _duration);
        Vector3 position = _spline.GetPoint(_progress);
        if (_lookForward && position != transform.position)
        {
            transform.LookAt(position);
        }

        transform.position = position;
        _isWalking = _progress < 1f;
    }
}
