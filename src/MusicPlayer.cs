/*
 * Plays background music through the object's audio source: setMusic swaps the clip and starts it
 * if music is on, and playMusic toggles pause.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    AudioSource source;

    public void setMusic(AudioClip music)
    {
        audio.clip = music;

        if (GameManager.musicOn == true)
        {
            audio.Play();
        }
    }

    public void playMusic()
    {
        if (audio.isPlaying == true)
        {
            audio.Pause();
        }
        else
        {
            audio.Play();
        }
    }
}
