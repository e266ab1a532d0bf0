/*
 * Deletes stickers from the scene: dropping an element here removes it if its HelpNumb is above
 * zero and its name isn't "ChangeSize", while DestroyAll and DestroySticker remove every sticker
 * in the Stickers list at once. Each path plays the SoundBar delete sound and then calls
 * XControll.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean.Touch;

/// <summary>This script destroys the dropped GameObject.</summary>
namespace Lean.Touch
{
	public class LeanDropDestroy : MonoBehaviour, IDroppable
    {
        
        public GameObject ActiveStiker;
        public rotateScript rot;
        [SerializeField]public List<GameObject>  Stickers= new List<GameObject>();
        public GameObject effectCamera;

        /// <summary>
        /// The sound plays and CheckStickers runs even when the drop is refused, for example for an
        /// element whose HelpNumb is 0.
        /// </summary>
        public void OnDrop(GameObject droppedGameObject, LeanFinger finger)
        {
            FindObjectOfType<SoundBar>().Delete.Play();
            if (droppedGameObject.GetComponent<Element>().HelpNumb > 0 && droppedGameObject.name != "ChangeSize")
            {
                // Removing it from the list first keeps later bulk deletes from reaching a
                // destroyed object.
                Stickers.Remove(droppedGameObject);
                droppedGameObject.GetComponent<Element>().HelpNumb--;
                FindObjectOfType<EditScreenUI>().CloseNewElements();
                Destroy(droppedGameObject);
                // Destroy is deferred, so the element is hidden now for the check below.
                droppedGameObject.SetActive(false);
            }
            FindObjectOfType<XControll>().CheckStickers();
        }
        /// <summary>
        /// Unlike DestroySticker, this also switches off the camera filters and settings, closes
        /// the "Other" group and resets rot.
        /// </summary>
        public void DestroyAll()
        {
            effectCamera.GetComponent<effectController>().offAllFiltesr();
            effectCamera.GetComponent<effectController>().offAllSettings();
            FindObjectOfType<SoundBar>().Delete.Play();
            for (int i = 0; i < Stickers.Count; i++)
                Destroy(Stickers[i]);
            Stickers.Clear();
            FindObjectOfType<EditScreenUI>().CloseGroup("Other");
            FindObjectOfType<XControll>().offAll();
            rot.SetDef();
        }
        public void DestroySticker()
        {
            FindObjectOfType<SoundBar>().Delete.Play();
            for (int i = 0; i < Stickers.Count; i++)
                Destroy(Stickers[i]);
            Stickers.Clear();
            FindObjectOfType<EditScreenUI>().CloseNewElements();
            FindObjectOfType<XControll>().offSticker();
        }
    }
}
