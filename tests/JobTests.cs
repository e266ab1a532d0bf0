/*
 * Drives the edit screen one job at a time. Each test starts from the scene that the SceneTest
 * constructor builds and feeds it text commands through Do: clicks on named handlers, taps and
 * selects on object paths, waits in seconds, typing and the back key. It then checks components
 * found by path, the static Var and Trash state, the indicator sprite names, or the lines printed
 * to the captured console. Many steps wait 0.6 seconds after a tap or tab click, because the
 * asserted panel, row or effect appears only after that delay.
 */
using System.IO;
using System.Linq;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>One test a job of the edit screen, driven through the start's commands.</summary>
public class JobTests : SceneTest
{
    /// <summary>
    /// The scene first shows its own "photo" sprite. Writing a 5 by 3 PNG to Var.PathPhoto and
    /// rebuilding makes the loaded sprite keep that pixel size. After a 61 second wait, the OK
    /// click reports "1min 2sec".
    /// </summary>
    [Fact]
    public void OpenShowsThePhotoAtItsSizeAndCountsSeconds()
    {
        Assert.Equal("photo", Get<Image>("UI/PhotoPanel/UserPhoto").sprite.name);
        File.WriteAllBytes(Var.PathPhoto, new Texture2D(5, 3).EncodeToPNG());
        Host.Build(Dir);
        Sprite photo = Get<Image>("UI/PhotoPanel/UserPhoto").sprite;
        Assert.Equal((5f, 3f), (photo.rect.width, photo.rect.height));
        Do("wait 61", "click UI onClickOk");
        Assert.Contains("= 1min 2sec", Out.ToString());
    }

    /// <summary>
    /// Opening a group hides PanelType, and closing the group shows PanelType again. After Filters,
    /// then Rotate, then CloseGroup Other, Filters is expected hidden and Rotate still shown.
    /// </summary>
    [Fact]
    public void PanelsOpenAndClose()
    {
        Do("click UI ShowGroup Masks");
        Assert.True(Shown("PanelMasks"));
        Assert.False(Shown("PanelType"));
        Do("click UI CloseGroup Masks");
        Assert.False(Shown("PanelMasks"));
        Assert.True(Shown("PanelType"));
        Do("click UI ShowGroup Filters", "click UI ShowGroup Rotate", "click UI CloseGroup Other");
        Assert.False(Shown("PanelFilters"));
        Assert.True(Shown("PanelRotate"));
    }

    /// <summary>
    /// The active tab is tinted (255, 225, 241) in byte terms, written here as floats over 255,
    /// while Tab0 stays white. Row1 is still inactive right after the click and becomes active and
    /// shown once 0.6 s pass.
    /// </summary>
    [Fact]
    public void MaskGroupTabTintsItselfAndShowsItsRowLater()
    {
        Do("click UI CloseGroupContent 1");
        Assert.Equal(new Color(1, 225 / 255f, 241 / 255f, 1), Get<Image>("UI/Panels/PanelMasks/Tab1").color);
        Assert.Equal(Color.white, Get<Image>("UI/Panels/PanelMasks/Tab0").color);
        Assert.False(Find("UI/Panels/PanelMasks/Row1").activeSelf);
        Do("wait 0.6");
        Assert.True(Find("UI/Panels/PanelMasks/Row1").activeSelf);
        Assert.True(Shown("PanelMasks/Row1"));
    }

    /// <summary>
    /// Element0 of row 0 is free. Tapping it creates Mask(Clone) with the first render sprite and a
    /// polygon collider, registers it in Trash as the active sticker and turns StickerX on.
    /// </summary>
    [Fact]
    public void FreeContentAddsAStickerAndLockedOneAsksForAnAd()
    {
        Do("click UI CloseGroupContent 0", "wait 0.6", "tap UI/Panels/PanelMasks/Row0/Element0");
        GameObject sticker = Find(Sticker);
        Assert.Same(Screen.Render[0], sticker.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(sticker.GetComponent<PolygonCollider2D>());
        Assert.Contains(sticker, Trash.Stickers);
        Assert.Same(sticker, Trash.ActiveStiker);
        Assert.Equal("on", Indicator("StickerX"));
        Assert.False(Shown("PanelSlider"));
        // The slider panel shows only after this wait. The scale check expects 25 on each axis.
        Do("wait 0.6");
        Assert.True(Shown("PanelSlider"));
        Assert.Equal(new Vector3(25, 25, 25), sticker.transform.localScale);
        // Element1 is locked by default (RuleTests unlocks it through prefs), so the tap records
        // "element" as the ad mode and spawns the ad dialog.
        Do("tap UI/Panels/PanelMasks/Row0/Element1");
        Assert.Equal("element", Var.ModeVideoAds);
        Assert.NotNull(Find("UI/DialAds(Clone)"));
    }

    [Fact]
    public void FilterTurnsSepiaOnAndCloseMascOff()
    {
        SepiaTone sepia = Get<SepiaTone>("EffectCamera");
        // Filter 0 turns on the SepiaTone of EffectCamera and the FilterX indicator, and CloseMasc
        // turns both off again.
        Do("tap UI/Panels/PanelFilters/Filters0", "wait 0.6");
        Assert.True(sepia.enabled && sepia.Active);
        Assert.Equal("on", Indicator("FilterX"));
        Do("click UI CloseMasc");
        Assert.False(sepia.enabled || sepia.Active);
        Assert.Equal("off", Indicator("FilterX"));
        // Option 11 is locked by default, so the tap stores mode "Options" with idFilter 11 and
        // spawns the ad dialog.
        Do("tap UI/Panels/PanelOptions/Options11");
        Assert.Equal(("Options", 11), (Var.ModeVideoAds, Var.idFilter));
        Assert.NotNull(Find("UI/DialAds(Clone)"));
    }

    [Fact]
    public void OptionsAddALabelOpenTheCutPanelAndAddALabelAtTheStoredOpacity()
    {
        // Options9 adds a text label. After 1.2 s, tapping its InputField focuses it, so "type Hi"
        // reaches the TextMeshPro child, and UI/Stickers holds only that one child.
        Do("click UI ShowGroup Options");
        AddLabel();
        Do("wait 1.2", "tap " + Label + "/InputField", "type Hi");
        Assert.Single(Find("UI/Stickers").transform);
        Assert.Equal("Hi", Get<TextMeshProUGUI>(Label + "/TextMeshPro").text);
        Do("tap UI/Panels/PanelOptions/Options10", "wait 0.6");
        Assert.True(Shown("PanelCut"));
        // The pref key ends in 10, the option just opened. The test sets it after Options10 and
        // expects the active element's alpha to follow once the Slider group is shown.
        PlayerPrefs.SetFloat("SliderAlphaText_10", 0.25f);
        Do("click UI ShowGroup Slider");
        Assert.Equal(0.25f, Trash.ActiveStiker.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void SelectShowsHandlesRaisesAndHandlesResizeCloseAndTextTap()
    {
        // A sticker and a label are both present, so the handle checks can tell the selected
        // element from the other.
        AddSticker();
        AddLabel();
        // The slider is moved to 0.5 first, so the later value of 1 shows that selecting resets
        // it.
        Do("slider 0.5", "select " + Sticker, "deselect " + Sticker);
        Assert.True(Find(Sticker + "/Frame").activeSelf && Find(Sticker + "/Close").activeSelf && Find(Sticker + "/ChangeSize").activeSelf);
        Assert.False(Find(Label + "/Frame").activeSelf || Find(Label + "/Close").activeSelf);
        Assert.Equal(1f, Screen.Regulator.value);
        Assert.True(Shown("PanelSlider"));
        // The value is SortingMask - 1 because select gives the element the current counter and
        // then increments the counter, as SelectRaisesOnlyALowerElement shows.
        Assert.Equal(Var.SortingMask - 1, Get<SpriteRenderer>(Sticker).sortingOrder);
        // Holding the ChangeSize handle sets LeanTouch's _PinchTwistKey, and releasing the handle
        // clears it.
        Do("select " + Sticker + "/ChangeSize");
        Assert.True(Get<LeanTouch>("LeanTouch")._PinchTwistKey);
        Do("deselect " + Sticker + "/ChangeSize");
        Assert.False(Get<LeanTouch>("LeanTouch")._PinchTwistKey);
        // hideForText deactivates both slider objects, and ShowForText reactivates them.
        Do("click UI hideForText");
        Assert.False(Find("UI/Sliderr").activeSelf || Find("UI/NOSlider").activeSelf);
        // The 0.2 s wait puts this Close release past the short window after the ChangeSize
        // release above, in which CloseDuringOrJustAfterAResizeDeletesNothing shows that Close
        // deletes nothing. Only the sticker is removed, so the label stays as the single child.
        Do("click UI ShowForText", "wait 0.2", "deselect " + Sticker + "/Close");
        Assert.True(Find("UI/Sliderr").activeSelf && Find("UI/NOSlider").activeSelf);
        Assert.Single(Find("UI/Stickers").transform);
        // Selecting and releasing the label moves focus to its own InputField.
        Do("select " + Label, "deselect " + Label);
        Assert.Same(Get<InputField>(Label + "/InputField"), InputField.focused);
    }

    [Fact]
    public void SliderSetsTheActiveElementsOpacityNextFrame()
    {
        AddLabel();
        // The Slider stub passes on changes made from code, so this assignment reaches the
        // listeners. The alpha is still 1 here and reads 0.3 on both the SpriteRenderer and the
        // TextMeshPro only after a later frame.
        Screen.Regulator.value = 0.3f;
        Assert.Equal(1f, Get<SpriteRenderer>(Label).color.a);
        Do("wait 0.02");
        Assert.Equal(0.3f, Get<SpriteRenderer>(Label).color.a);
        Assert.Equal(0.3f, Get<TextMeshProUGUI>(Label + "/TextMeshPro").color.a);
    }

    [Fact]
    public void TrashDeletesADroppedElement()
    {
        AddSticker();
        GameObject sticker = Find(Sticker);
        Do("drop " + Sticker);
        // The object's own == is used, because after a drop the destroyed sticker is expected to
        // compare equal to null.
        Assert.True(sticker == null);
        Assert.DoesNotContain(sticker, Trash.Stickers);
    }

    [Fact]
    public void ClearAllRemovesEverythingAndResets()
    {
        AddSticker();
        AddLabel();
        // The setup includes two elements, the sepia filter, one rotation step and the shown masks
        // panel, so the reset can be checked on each of them.
        Do("tap UI/Panels/PanelFilters/Filters0", "wait 0.6", "click UI/Panels/PanelRotate send 1", "click UI ShowGroup Masks");
        // OnExit closes the delete dialog and changes nothing, so both elements are still counted.
        Do("click UI/DellWind ShowDellWind", "click UI/DellWind OnExit");
        Assert.False(Find("UI/DellWind").activeSelf);
        Assert.Equal(2, Trash.Stickers.Count);
        // OnAcept clears the stickers and their parent, disables sepia, hides the masks panel,
        // turns all three indicators off and restores the photo rotation.
        Do("click UI/DellWind ShowDellWind", "click UI/DellWind OnAcept");
        Assert.False(Find("UI/DellWind").activeSelf);
        Assert.Empty(Trash.Stickers);
        Assert.Empty(Find("UI/Stickers").transform);
        Assert.False(Get<SepiaTone>("EffectCamera").enabled);
        Assert.False(Shown("PanelMasks"));
        Assert.Equal(("off", "off", "off"), (Indicator("StickerX"), Indicator("FilterX"), Indicator("OptionX")));
        Assert.Equal(Quaternion.identity, Find("UI/PhotoPanel/UserPhoto").transform.localRotation);
    }

    [Fact]
    public void DestroyStickerRemovesOnlyTheElements()
    {
        AddSticker();
        // DestroySticker removes only the elements: sepia and FilterX stay on while StickerX turns
        // off.
        Do("tap UI/Panels/PanelFilters/Filters0", "wait 0.6", "click UI/Trash DestroySticker");
        Assert.Empty(Find("UI/Stickers").transform);
        Assert.True(Get<SepiaTone>("EffectCamera").enabled);
        Assert.Equal(("off", "on"), (Indicator("StickerX"), Indicator("FilterX")));
    }

    [Fact]
    public void RotateStepsAddUpAndSetDefResets()
    {
        Transform panel = Find("UI/PhotoPanel").transform, photo = Find("UI/PhotoPanel/UserPhoto").transform;
        // Two "send 1" steps give 180° about Z on the panel, so each one turns it 90°.
        Do("click UI/Panels/PanelRotate send 1", "click UI/Panels/PanelRotate send 1");
        Assert.Equal(new Vector3(0, 0, 180), panel.localRotation.eulerAngles);
        // Sends 3 and 7 act on the photo and together turn it 180° about Y.
        Do("click UI/Panels/PanelRotate send 3", "click UI/Panels/PanelRotate send 7");
        Assert.Equal(new Vector3(0, 180, 0), photo.localRotation.eulerAngles);
        // After sends 4 and 2 the panel reads 270°. A net angle of -90 would also read 270,
        // because Degrees adds 360 and takes the remainder.
        Do("click UI/Panels/PanelRotate send 4", "click UI/Panels/PanelRotate send 2");
        Assert.Equal(new Vector3(0, 0, 270), panel.localRotation.eulerAngles);
        // Splitting on the marker gives one more piece than there are occurrences, so Length - 1
        // counts six clicks, one per send.
        Assert.Equal(6, Out.ToString().Split("sound Click").Length - 1);
        Do("click UI/Panels/PanelRotate SetDef");
        Assert.Equal(Quaternion.identity, panel.localRotation);
        Assert.Equal(Quaternion.identity, photo.localRotation);
    }

    [Fact]
    public void SaveHidesHandlesAndInterfaceWritesTheRegionThenShowsAdAndShares()
    {
        AddSticker();
        // Saving hides the handles, Panels and TopBar, logs the screen-change and time-on-screen
        // analytics, and writes the region to Var.PathResult.
        Do("click UI onClickOk");
        string output = Out.ToString();
        Assert.Contains("analytics Клик: Переход Экрана = Расшарка", output);
        Assert.Contains("analytics Игровой экран: Время нахождения на экране = 0min ", output);
        Assert.False(Find(Sticker + "/Close").activeSelf || Find(Sticker + "/ChangeSize").activeSelf || Find(Sticker + "/Frame").activeSelf);
        Assert.False(Find("UI/Panels").activeSelf || Find("UI/TopBar").activeSelf);
        Texture2D result = new Texture2D(1, 1);
        Assert.True(result.LoadImage(File.ReadAllBytes(Var.PathResult)));
        // The saved PNG is expected to be 720 wide and 853 high (640 + 213).
        Assert.Equal((720, 640 + 213), (result.width, result.height));
        // The save ends by trying an interstitial ad, which prints that none is available, and
        // then loading ShareScreen.
        Assert.EndsWith("ads: no interstitial ad to show\nload scene ShareScreen\n", output);
    }

    [Fact]
    public void LeaveDialogOpensByButtonOrBackKeyAndAcceptLeaves()
    {
        // The leave dialog opens from onClickBack or from the back key. OnExit closes it, and
        // OnAcept tries an interstitial and loads PhotoCamera.
        Do("click UI onClickBack");
        Assert.True(Find("UI/WindBack").activeSelf);
        Do("click UI/WindBack OnExit");
        Assert.False(Find("UI/WindBack").activeSelf);
        Do("back");
        Assert.True(Find("UI/WindBack").activeSelf);
        Do("click UI/WindBack OnAcept");
        Assert.EndsWith("ads: no interstitial ad to show\nload scene PhotoCamera\n", Out.ToString());
    }

    [Fact]
    public void SoundSwitchMutesAndUnmutes()
    {
        // The first switch mutes every AudioSource under SoundBar, so the next click prints no
        // sound line. A second switch lets a click print "sound Click" again.
        Do("click UI onClickSwitchSound");
        Assert.All(Find("SoundBar").transform.Cast<Transform>(), s => Assert.True(s.GetComponent<AudioSource>().mute));
        Do("click UI/WindBack OnExit");
        Assert.DoesNotContain("sound", Out.ToString());
        Do("click UI onClickSwitchSound", "click UI/WindBack OnExit");
        Assert.Contains("sound Click", Out.ToString());
    }

    [Fact]
    public void RatingStarsCommentStoreCancelSendAndDestroy()
    {
        DialogRating rating = Get<DialogRating>("UI/DialogRating");
        // Pressing star index 2 lights stars 0 to 2 with StarOn[2] and leaves the others at
        // StarDefault.
        Do("click UI/DialogRating onTouchDownStar1 2");
        Assert.All(rating.Star, (star, i) => Assert.Same(i <= 2 ? rating.StarOn[2] : rating.StarDefault, star.sprite));
        // Releasing on a low score hides the stars, shows the send button and the comment field,
        // and asks what was disliked.
        Do("click UI/DialogRating onTouchUpStar123");
        Assert.All(rating.Star, star => Assert.False(star.gameObject.activeSelf));
        Assert.True(rating.ButtonSend.activeSelf && rating.CommentUser.gameObject.activeSelf);
        Assert.StartsWith("What did you not like?", rating.DialogText.text);
        // Releasing on a high score opens the store page and spawns a thanks dialog.
        Do("click UI/DialogRating onTouchUpStar45");
        Assert.Contains("open url https://play.google.com/store/apps/details?id=com.example.ratedapp", Out.ToString());
        Assert.NotNull(Find("UI/DialThanks(Clone)"));
        // Cancel stores -1 in Var, in PlayerPrefs and in prefs.txt inside the test's temp folder.
        Do("click UI/DialogRating onClickCancel");
        Assert.Equal((-1, -1), (Var.countRating, PlayerPrefs.GetInt("countRating")));
        Assert.Contains("countRating=-1", File.ReadAllText(Path.Combine(Dir, "prefs.txt")));
        // Send adds a second thanks dialog, and DestroyDialog destroys the rating component, which
        // then compares equal to null.
        Do("click UI/DialogRating onClickSend", "click UI/DialogRating DestroyDialog");
        Assert.Equal(2, Find("UI").transform.Cast<Transform>().Count(c => c.name == "DialThanks(Clone)"));
        Assert.True(rating == null);
    }
}
