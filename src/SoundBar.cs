using UnityEngine;

public class SoundBar : MonoBehaviour
{
    public AudioSource Click;
    public AudioSource back;
    public AudioSource ClickFilter;
    public AudioSource AddElement;
    public AudioSource Delete;
    public AudioSource DeselectElement;

    /// <summary>
    /// Mutes every sound, or unmutes them all when they are muted.
    /// </summary>
    public void SwitchSound()
    {
        bool mute = !Click.mute;
        foreach (AudioSource sound in new[] { Click, back, ClickFilter, AddElement, Delete, DeselectElement })
        {
            sound.mute = mute;
        }
    }
}
