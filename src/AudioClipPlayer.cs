/*
 * Plays a clip set in the Inspector by passing its clip, volume, loop flag and mixer group to
 * SoundManager. It plays either as a pooled sound or as the background track that fades out the
 * previous one, and starts on Start when playOnAwake is set.
 */
using UnityEngine;
using UnityEngine.Audio;
 
public class AudioClipPlayer : MonoBehaviour
{
    public AudioClip clip;
    public AudioMixerGroup output;
 
    [Range(0f, 1f)]
    public float volume = 1f;
 
    public bool playOnAwake;
    public bool loop;
    public bool playInBackground;
 
	
	void Start ()
	{
	    if (playOnAwake)
	        Play();
	}

    public void Play()
    {
        if (playInBackground)
            SoundManager.PlayInBackground(this.clip, volume, loop, output);
        else
            SoundManager.Play(this.clip, volume, loop, output);
    }
}
