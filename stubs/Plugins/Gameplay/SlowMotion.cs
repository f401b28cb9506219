// Stand-in for the outside plugin's SlowMotion, which slows time near the goal; there is no slow
// motion here, so resetting it has nothing to undo.
using UnityEngine;

public class SlowMotion : MonoBehaviour
{
    public static SlowMotion share;

    private void Awake()
    {
        share = this;
    }

    public void reset()
    {
    }
}
