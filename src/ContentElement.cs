/*
 * Drives a sticker tile. Unlock mirrors the lock state into Var.CloseElementContent, with 0 for
 * open and 1 for locked. Clicks read that shared array to either add a sticker through
 * EditScreenUI or start the ad dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ContentElement : MonoBehaviour, IPointerClickHandler
{
    public int ElementId;
    

    public void OnEnable()
    {
        Unlock();
    }

    public void Unlock()
    {
        if (transform.Find("image/lock") != null)
        {
            // A stored 0 hides the lock image; with no key the default of 1 leaves the image as it
            // was set in the scene.
            if (PlayerPrefs.GetInt("CloseElementContent" + ElementId, 1) == 0)
            {
                transform.Find("image/lock").GetComponent<Image>().enabled = false;
            }

            if (!transform.Find("image/lock").GetComponent<Image>().enabled)
            {
                Var.CloseElementContent[ElementId] = 0;
            }
            else
            {
                Var.CloseElementContent[ElementId] = 1;
            }

            if (Var.CloseElementContent[ElementId] == 0)
            {
                Destroy(transform.Find("image/lock").gameObject);
            }
        }
    }
    

    void ShowAdsDialog()
    {
        Var.ModeVideoAds = "element";
        FindObjectOfType<EditScreenUI>().ShowDialAds();
    }

    void OpenContent()
    {
       FindObjectOfType<EditScreenUI>().AddElement("Sticker");
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<SoundBar>().Click.Play();
        Var.CurrentElement = ElementId;
        // Relies on Unlock having filled this slot, which OnEnable does only for tiles that have
        // an image/lock child.
        if (Var.CloseElementContent[ElementId] == 0)
        {
            OpenContent();
        }
        else
        {
            ShowAdsDialog();
        }
    }
}
