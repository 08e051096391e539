/*
 * Plays the shared AudioManager button sound when the pointer enters or presses the object this
 * trigger sits on. Leaving does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonAudio : EventTrigger
{
    public override void OnPointerEnter(PointerEventData eventData)
    {
        AudioManager.instance.audio_Button.Play();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        AudioManager.instance.audio_Button.Play();
    }

    public override void OnPointerExit(PointerEventData eventData)
    {

    }

}
