// Stand-in for the outside plugin's GoalKeeper: the keeper's body, put back on the goal line's
// centre before each shot.
using UnityEngine;

public class GoalKeeper : MonoBehaviour
{
    public static GoalKeeper Share;

    private Vector3 _startPosition;

    private void Awake()
    {
        Share = this;
        _startPosition = transform.position;
    }

    /// <summary>
    /// The stand-in has no mesh to dress.
    /// </summary>
    public void SetUniform(int textureId)
    {
    }

    public void Reset()
    {
        transform.position = _startPosition;
    }
}
