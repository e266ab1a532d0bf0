/*
 * Switches three indicator images between the on and off sprites. Filter and option states come
 * from effectController, while the sticker state depends on whether any object named Mask(Clone)
 * exists. Text elements come from a different prefab clone, so they do not turn the sticker
 * indicator on. Start sets all three indicators off.
 */
using Assets.Scripts;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

public class XControll : MonoBehaviour
{
    public Sprite on;
    public Sprite off;
    public Image stickerX;
    public Image filterX;
    public Image optionX;
    public effectController CheckFilter;
    public LeanDropDestroy checkSticker;
    public void CheckFilters()
    {
        if (CheckFilter.getStateFilter()) filterX.sprite = on;
        else filterX.sprite = off;
    }
    public void CheckOptions()
    {
        if (CheckFilter.getStateOptions()) optionX.sprite = on;
        else optionX.sprite = off;
    }
    public void CheckStickers()
    {
        // GameObject.Find returns only active objects, so an inactive mask clone counts as none.
        GameObject go = GameObject.Find("Mask(Clone)");
        if (go!= null) stickerX.sprite = on;
        else stickerX.sprite = off;
    }
    public void offAll()
    {
        stickerX.sprite = off;
        optionX.sprite = off;
        filterX.sprite = off;
    }
    public void offSticker()
    {
        stickerX.sprite = off;
    }
    public void offFilter()
    {
        filterX.sprite = off;
    }
    public void offOption()
    {
        optionX.sprite = off;
    }
    public void onSticker()
    {
        stickerX.sprite = on;
    }
    public void onFilter()
    {
        filterX.sprite = on;
    }
    public void onOption()
    {
        optionX.sprite = on;
    }
    void Start()
    {
        stickerX.sprite = off;
        optionX.sprite = off;
        filterX.sprite = off;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
