using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the weapon sound sources, reached through instance.
/// </summary>
public class AudioManagerVR : MonoBehaviour
{
    public AudioSource audio_ChangeWeapon;      //切换武器声音

    public AudioSource audio_Gun0;
    public AudioSource audio_Gun1;
    public AudioSource audio_Gun2;
    public AudioSource audio_Gun3;
    public AudioSource audio_Gun4;
    public AudioSource audio_LaserEffect;

    /// <summary>
    /// Set in Awake; whichever copy wakes last replaces any earlier one.
    /// </summary>
    public static AudioManagerVR instance;
    void Awake()
    {
        instance = this;
    }
}
