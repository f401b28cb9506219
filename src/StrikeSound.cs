/*
 * Play chooses one assigned AudioClipPlayer at random and plays it.
 */
using UnityEngine;

public class StrikeSound : MonoBehaviour {

public AudioClipPlayer[] clips;
    void Start () {
        
    }

    void Play()
    {
        var clip = clips[Random.Range(0, clips.Length)];
        clip.Play();
    }
    
}
