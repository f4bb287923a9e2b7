/*
 * Plays the scene's opening audio once the object starts. If either static FromStartScene flag is
 * set, it plays the welcome clip and then the select clip; otherwise it plays only the select
 * clip. Both flags are then cleared, so reopening the scene later plays only the select clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioScript : MonoBehaviour
{
    public AudioClip WelcomeAudio;
    public AudioClip SelectAudio;

    public AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        audio = GetComponent<AudioSource>();
        if (PlayerSelect.FromStartScene || StartGame.FromStartScene)
        {
            StartCoroutine(playTwoAudios());
        }
        else
        {
            audio.clip = SelectAudio;
            audio.Play();
        }
        PlayerSelect.FromStartScene = false;
        StartGame.FromStartScene = false;

    }
    IEnumerator playTwoAudios()
    {
        audio.clip = WelcomeAudio;
        audio.Play();

        //Waits until the audio source is finished playing
        yield return new WaitForSeconds(audio.clip.length);
        audio.clip = SelectAudio;
        audio.Play();


    }
}
