using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the weapon, button and scene sound sources, reached through instance.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioSource audio_ChangeWeapon;      //切换武器声音

    public AudioSource audio_Gun0;
    public AudioSource audio_Gun1;
    public AudioSource audio_Gun2;
    public AudioSource audio_Gun3;
    public AudioSource audio_Gun4;
    public AudioSource audio_LaserEffect;

    public AudioSource audio_Button;            //按钮声音
    public AudioSource audio_Button01;          //确定按钮声音
    public AudioSource audio_Button02;          //关闭按钮声音
    public AudioSource audio_SheetEmpty;        //没有金币声音
    public AudioSource audio_VisitBG;           //观光背景声音
    public AudioSource audio_Quit;              //退出声音

    /// <summary>
    /// Set in Awake; whichever copy wakes last replaces any earlier one.
    /// </summary>
    public static AudioManager instance;
    void Awake()
    {
        instance = this;
    }
}
