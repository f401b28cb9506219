// Stand-in for the outside plugin's CameraManager, which puts the shot camera back behind the
// ball; the stand-in's cameras do not move, so Reset has nothing to do.
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public static CameraManager share;

    private void Awake()
    {
        share = this;
    }

    public void Reset()
    {
    }
}
