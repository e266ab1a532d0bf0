/*
 * Handles touch selection for editor elements. The same component also runs on objects named
 * "Close" and "ChangeSize", which act as handles. Selecting an element makes it
 * LeanDropDestroy.ActiveStiker, shows only its handles, raises it to the top sorting order and
 * opens the alpha slider. Deselecting the Close handle destroys the active element and calls
 * EditScreenUI.CloseNewElements, while ChangeSize switches LeanTouch._PinchTwistKey and
 * EditScreenUI.ChangeSize. Var.SortingMask is the shared sorting-order counter, reset by
 * EditScreenUI.Start.
 */
using Assets.Scripts;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Touch;
using TMPro;

namespace Lean.Touch
{
    public class Element : LeanSelectableBehaviour
    {
        public static float ActiveFloat;
        private LeanDropDestroy _LeanDropDestroy;
        private EditScreenUI _EditScreenUI;
        /// <summary>
        /// Position when a text element was selected; if it is unchanged at deselect, the touch was
        /// a tap.
        /// </summary>
        public Vector3 transObj;

        [HideInInspector] public int HelpNumb = 1;

        void Awake()
        {
            _LeanDropDestroy = FindObjectOfType<LeanDropDestroy>();
            _EditScreenUI = FindObjectOfType<EditScreenUI>();
        }

        void Start()
        {
            // Takes the counter and then increments it: counter 3 gives order 3 and leaves 4.
            // Handles also take a value.
            gameObject.GetComponent<SpriteRenderer>().sortingOrder = Var.SortingMask++;
            // Elements grow from their current scale to 25 over 0.2 s; handles keep their scale.
            if (gameObject.name != "Close" && gameObject.name != "ChangeSize") StartCoroutine(ScaleOverTime(new Vector3(25f, 25f, 25f), 0.2f));

        }

        protected override void OnSelect(LeanFinger finger)
        {

            // Selecting Close does nothing here; its effect is on deselect.
            if (gameObject.name != "Close" && gameObject.name != "ChangeSize") ActiveStickers();

            else if (gameObject.name == "ChangeSize")
            {
                FindObjectOfType<LeanTouch>()._PinchTwistKey = true;
                _EditScreenUI.ChangeSize = true;
            }
            
            // With the counter at 7, an element at order 6 is already top and keeps it; one at
            // order 4 gets 7 and the counter becomes 8.
            if (gameObject.GetComponent<SpriteRenderer>().sortingOrder < Var.SortingMask - 1) gameObject.GetComponent<SpriteRenderer>().sortingOrder = Var.SortingMask++;

            StartCoroutine(Select(transform.localScale));
        }

        protected override void OnDeselect()
        {
            FindObjectOfType<SoundBar>().DeselectElement.Play();
            // No delete happens while ChangeSize is still true, which lasts until 0.1 s after the
            // resize handle is released.
            if (gameObject.name == "Close" && !_EditScreenUI.ChangeSize && _LeanDropDestroy.ActiveStiker != null)
            {
                Destroy(_LeanDropDestroy.ActiveStiker);
                _EditScreenUI.CloseNewElements();
            }
            if (gameObject.name == "ChangeSize")
            {
                FindObjectOfType<LeanTouch>()._PinchTwistKey = false;
                // boolSize clears the flag after 0.1 s rather than at once.
                Invoke("boolSize", 0.1f);
            }
            // A text element that did not move between select and deselect focuses its input
            // field.
            if(gameObject.name == "TextMask(Clone)" && gameObject.transform.position == transObj)
            {
                _EditScreenUI.TextIn.Select();
            }
        }

        private void CheckStickers()
        {
            FindObjectOfType<XControll>().CheckStickers();
        }

        private void boolSize()
        {
            _EditScreenUI.ChangeSize = false;
        }
        
        /// <summary>
        /// Interpolates with t = currentTime / time; for 0.2 s at 0.05 s frames, t runs 0, 0.25,
        /// 0.5, 0.75 and 1.
        /// </summary>
        IEnumerator ScaleOverTime(Vector3 destinationScale, float time)
        {
            Vector3 originalScale = transform.localScale;
            float currentTime = 0.0f;

            do
            {
                transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);
                currentTime += Time.deltaTime;
                yield return null;
            } while (currentTime <= time);
            // The last step can stop short of t = 1, so the destination is set once more.
            transform.localScale = destinationScale;
        }
        /// <summary>
        /// Shrinks to 90% of the scale passed in over 0.1 s, then returns to it over 0.1 s.
        /// </summary>
        IEnumerator Select(Vector3 dest)
        {
            StartCoroutine(ScaleOverTime(dest * 0.9f, 0.1f));
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(ScaleOverTime(dest, 0.1f));
        }
        private void ActiveStickers()
        {
            // Sets the same value that CloseNewElements writes, and makes EditScreenUI treat the
            // selection as a mask.
            effectController.indexS = 999;
            _EditScreenUI.NameOption = "Masks";
            if(gameObject.name == "TextMask(Clone)")
            {
                transObj = gameObject.transform.position;
                // Rebinds the screen's input and text targets so LateUpdate and the slider act on
                // this text element.
                _EditScreenUI.TextIn = gameObject.transform.Find("InputField").GetComponent<InputField>();
                _EditScreenUI.TextMesh = gameObject.transform.Find("TextMeshPro").GetComponent<TextMeshProUGUI>();
            }
            // Clears handles on every element before showing this element's own handles at the
            // end.
            foreach (GameObject go in _LeanDropDestroy.Stickers)
            {
                if (go != null)
                {
                    go.transform.Find("ChangeSize").gameObject.SetActive(false);
                    go.transform.Find("Close").gameObject.SetActive(false);
                    go.transform.Find("Frame").gameObject.SetActive(false);
                }
            }
            _LeanDropDestroy.ActiveStiker = this.gameObject;

            _EditScreenUI.ShowForText();
            // Text elements take HideSlider, which also sets stateText; all others take
            // ShowSlider.
            if(gameObject.name != "TextMask(Clone)") ShowSlider();
            else HideSlider();

            transform.Find("ChangeSize").gameObject.SetActive(true);
            transform.Find("Close").gameObject.SetActive(true);
            transform.Find("Frame").gameObject.SetActive(true);
        }
        void ShowSlider()
        {
            // Closes only the first open panel in this order before the slider opens.
            if (_EditScreenUI.PanelGroupMasks.GetBool("show"))
                _EditScreenUI.PanelGroupMasks.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupFilters.GetBool("show"))
                _EditScreenUI.PanelGroupFilters.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupOptions.GetBool("show"))
                _EditScreenUI.PanelGroupOptions.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupMasks.GetBool("show"))
                _EditScreenUI.PanelGroupMasks.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupFilters.GetBool("show"))
                _EditScreenUI.PanelGroupFilters.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupRotate.GetBool("show"))
                _EditScreenUI.PanelGroupRotate.SetBool("show", false);
            else if (_EditScreenUI.PanelCutGroup.GetBool("show"))
                _EditScreenUI.PanelCutGroup.SetBool("show", false);
            else if (_EditScreenUI.PanelHDRGroup.GetBool("show"))
                _EditScreenUI.PanelHDRGroup.SetBool("show", false);
            else if (_EditScreenUI.PanelTypeGroup.GetBool("show"))
                _EditScreenUI.PanelTypeGroup.SetBool("show", false);

            // The slider starts at the sprite's current alpha, so selecting an element does not
            // change it.
            _EditScreenUI.Regulator.value = _LeanDropDestroy.ActiveStiker.GetComponent<SpriteRenderer>().color.a;

            // Saved for CloseMasc to restore.
            EditScreenUI.floatSlider = _EditScreenUI.Regulator.value;

            _EditScreenUI.PanelSliderGroup.SetBool("show", true);
        }
        void HideSlider()
        {
            if (_EditScreenUI.PanelGroupMasks.GetBool("show"))
                _EditScreenUI.PanelGroupMasks.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupFilters.GetBool("show"))
                _EditScreenUI.PanelGroupFilters.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupOptions.GetBool("show"))
                _EditScreenUI.PanelGroupOptions.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupMasks.GetBool("show"))
                _EditScreenUI.PanelGroupMasks.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupFilters.GetBool("show"))
                _EditScreenUI.PanelGroupFilters.SetBool("show", false);
            else if (_EditScreenUI.PanelGroupRotate.GetBool("show"))
                _EditScreenUI.PanelGroupRotate.SetBool("show", false);
            else if (_EditScreenUI.PanelCutGroup.GetBool("show"))
                _EditScreenUI.PanelCutGroup.SetBool("show", false);
            else if (_EditScreenUI.PanelHDRGroup.GetBool("show"))
                _EditScreenUI.PanelHDRGroup.SetBool("show", false);
            // The type panel is checked on its own, so it closes even when another panel was
            // closed above.
            if (_EditScreenUI.PanelTypeGroup.GetBool("show"))
                _EditScreenUI.PanelTypeGroup.SetBool("show", false);

            // Makes CloseNewElements take its text branch.
            _EditScreenUI.stateText = true;

            foreach(Transform child in _LeanDropDestroy.ActiveStiker.transform)
            {
                if(child.name == "TextMeshPro")
                {
                    // The slider starts from the text child's alpha rather than the sprite's
                    // alpha.
                    _EditScreenUI.Regulator.value = child.GetComponent<TextMeshProUGUI>().color.a;
                }
            }

            EditScreenUI.floatSlider = _EditScreenUI.Regulator.value;

            _EditScreenUI.PanelSliderGroup.SetBool("show", true);
            effectController.indexS = 999;

        }
    }
}
