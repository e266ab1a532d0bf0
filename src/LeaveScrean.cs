/*
 * A leave dialog: accepting plays a click and shows the "PhotoCamera" ad through ADS.ShowBack, and
 * exiting hides the dialog.
 */
using UnityEngine;

public class LeaveScrean : MonoBehaviour
{
    public void OnAcept()
    {
        FindObjectOfType<SoundBar>().Click.Play();
        FindObjectOfType<ADS>().ShowBack("PhotoCamera");
    }
    public void OnExit()
    {
        FindObjectOfType<SoundBar>().Click.Play();
        this.gameObject.SetActive(false);
    }
}
