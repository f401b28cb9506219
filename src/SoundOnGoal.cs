/*
 * Play picks one of the assigned AudioClipPlayers at random and plays it.
 */
using UnityEngine;

public class SoundOnGoal : MonoBehaviour {

public AudioClipPlayer[] clips;
public float volume = 1f;
    void Start () {
        
    }

    void Play()
    {
        var clip = clips[Random.Range(0, clips.Length)];
        clip.Play();
    }
}
