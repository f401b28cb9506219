/*
 * Plays a randomly chosen AudioClipPlayer on every collision, skipping empty or destroyed array
 * slots.
 */
using UnityEngine;

public class SoundOnCollision : MonoBehaviour
{
    public AudioClipPlayer[] clips;

    void OnCollisionEnter()
    {
        var clip = clips[Random.Range(0, clips.Length)];
        if (!clip)
            return;
        clip.Play();
    }
}
