// Stand-in for the outside plugin's SwitchCamera: which side of the goal the shot is watched from
// (front while the player kicks, behind the keeper while the player keeps goal).
using UnityEngine;

public class SwitchCamera : MonoBehaviour
{
    public static SwitchCamera share;

    public bool IsFront { get; set; }

    private void Awake()
    {
        share = this;
    }
}
