/*
 * Plays a list of AudioClipPlayers in order, each at its offset in seconds from the start, and
 * restarts the whole sequence every loopAfter seconds when that value is positive.
 */
using UnityEngine;

public class AudioScenario : MonoBehaviour
{
    public AudioClipPlayer[] audioPlayers;
    public float[] delaysFromStart;

    public float loopAfter;
    public bool playOnAwake;

    private int nextAudio;

	// Use this for initialization
	void Start ()
	{
	    if (playOnAwake)
	        Play();
	}

    public void Play()
    {
        if (loopAfter > 0)
            Invoke("Play", loopAfter);
        nextAudio = 0;
        PlayNext();
    }

    void PlayNext()
    {
        audioPlayers[nextAudio].Play();
        nextAudio++;
        if (nextAudio < audioPlayers.Length)
            Invoke("PlayNext", delaysFromStart[nextAudio] - (nextAudio > 1 ? delaysFromStart[nextAudio - 1] : 0));
    }
}
