/*
 * Plays the game's sounds through four audio sources: one-shot effects on effectsSource, and
 * looping clips for music, the cut scene and the mini-gun, each started and stopped through
 * SetLoop.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource musicSource, cutSceneSource, miniGunSource, effectsSource;
    public AudioClip buttonClick, dialogueBox, ouch, mainMenuMusic, selectionScreenMusic, cutScene4, miniGunFired;

    void Awake()
    {
        // The last SoundManager to wake becomes the shared instance.
        instance = this;
    }

    public void PlayButtonClickSound()
    {
        effectsSource.PlayOneShot(buttonClick);
    }

    public void PlayDialogueBoxSound()
    {
        effectsSource.PlayOneShot(dialogueBox);
    }

    public void PlayOuchSound()
    {
        effectsSource.PlayOneShot(ouch);
    }

    public void SetMainMenuMusic(bool play)
    {
        SetLoop(musicSource, mainMenuMusic, play);
    }

    public void SetSelectionScreenMusic(bool play)
    {
        SetLoop(musicSource, selectionScreenMusic, play);
    }

    public void SetCutScene4(bool play)
    {
        SetLoop(cutSceneSource, cutScene4, play);
    }

    public void SetMiniGunFiredSound(bool play)
    {
        SetLoop(miniGunSource, miniGunFired, play);
    }

    /// <summary>
    /// Starts the clip unless it already plays; stops the source only while it holds that clip.
    /// </summary>
    void SetLoop(AudioSource source, AudioClip clip, bool play)
    {
        // Example: with main-menu music playing, SetSelectionScreenMusic(true) replaces the clip
        // on the shared musicSource. A later SetMainMenuMusic(false) then stops nothing, because
        // the source no longer holds that clip.
        if (play && !(source.isPlaying && source.clip == clip))
        {
            source.clip = clip;
            source.loop = true;
            source.Play();
        }
        else if (!play && source.clip == clip)
        {
            source.Stop();
        }
    }
}
