/*
 * Plays hover and click sounds with PlayOneShot, which lets them overlap without replacing the
 * source's clip.
 */
using UnityEngine;

public class btnFx : MonoBehaviour
{
    public AudioSource myFx;
    public AudioClip hoverFx;
    public AudioClip clickFx;

    public void HoverSound() {
        myFx.PlayOneShot(hoverFx);
    }
    public void ClickSound() {
        myFx.PlayOneShot(clickFx);
    }
}
