/*
 * Plays the button-click or coin-add clip once per call through the AudioSource on the same
 * object. Awake stores the latest instance for other scripts to reach.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip audioClip_ButtonClick;
    public AudioClip audioClip_CoinAdd;

    void Awake()
    {
        instance = this;
    }

    public void ButtonClickAudio()
    {
        GetComponent<AudioSource>().PlayOneShot(audioClip_ButtonClick);
    }

    public void CoinAddAudio()
    {
        GetComponent<AudioSource>().PlayOneShot(audioClip_CoinAdd);
    }
}
