/*
 * Makes a tile in an options grid clickable. On enable it copies number into ElementId and removes
 * the lock overlay when the lock image is disabled or PlayerPrefs marks the item as opened for
 * this group. A click plays the shared sound and records the element in Var. It then opens the ad
 * dialog for a still locked item, or asks EditScreenUI to show the options.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AllNewOptions : MonoBehaviour, IPointerClickHandler
{
    public string group;
    public int number;
    private int ElementId;



    public void OnEnable()
    {
        ElementId = number;
        Unlock();
    }

    public void Unlock()
    {
        if (transform.Find("image/lock") != null)
        {
            if (!transform.Find("image/lock").GetComponent<Image>().enabled)
            {
                Destroy(transform.Find("image/lock").gameObject);
            }

            // A missing key reads as 1, so items that were never stored stay locked.
            if (transform.Find("image/lock").GetComponent<Image>().enabled && PlayerPrefs.GetInt("CloseElement" + group + ElementId, 1) == 0)
            {
                Destroy(transform.Find("image/lock").gameObject);
            }
        }
    }

    void ShowAdsDialog()
    {
        Var.ModeVideoAds = group;
        Var.idFilter = ElementId;
        FindObjectOfType<EditScreenUI>().ShowDialAds();
    }
    

    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<SoundBar>().Click.Play();
        Var.CurrentElement = ElementId;
        if (transform.Find("image/lock") != null)
        {
            if (transform.Find("image/lock").GetComponent<Image>().enabled && PlayerPrefs.GetInt("CloseElement" + group + ElementId, 1) == 1)
            {
                ShowAdsDialog();
            }
        }
        else
        {
           FindObjectOfType<EditScreenUI>().ShowNewOptions(group,number);
        }
    }
}
