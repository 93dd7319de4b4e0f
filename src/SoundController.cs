/*
 * Plays the jump sound: Awake stores this component as instance, and PlayJumpFX sets its
 * AudioSource's pitch before playing.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController instance;

    void Awake()
    {
        instance = this;
    }//enda awake

    public void PlayJumpFX(float pitch)
    {
        AudioSource jumpFX = GetComponent<AudioSource>();
        jumpFX.pitch = pitch;
        jumpFX.Play();
    }//enda playjumpfx
}//enda classe
