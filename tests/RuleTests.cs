/*
 * Checks the rules that the jobs in JobTests rest on. These cover locks read from stored prefs
 * when the scene is built, which option keeps its panel open, the two branches of
 * CloseNewElements, the sorting counter, the guards on close and drop, how effectController keeps
 * filters exclusive and maps a setting onto its slider, and what the sticker indicator counts.
 * TestEffect is placed into two of effectController's slots and records which of its numbered
 * methods run and with what value.
 */
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>The rules and branches that the jobs rest on.</summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void LocksFollowTheLockImageAndTheStoredPrefs()
    {
        // Prefs of 0 set before the rebuild unlock content 1 and option 11. Only the fourth lock
        // flag stays 1, and Row1/Element3 keeps its lock image.
        PlayerPrefs.SetInt("CloseElementContent1", 0);
        PlayerPrefs.SetInt("CloseElementOptions11", 0);
        Host.Build(Dir);
        Do("click UI CloseGroupContent 1", "wait 0.6", "click UI CloseGroupContent 0", "wait 0.6");
        Assert.Equal(new[] { 0, 0, 0, 1 }, Var.CloseElementContent[..4]);
        Assert.Null(Find("UI/Panels/PanelMasks/Row0/Element1").transform.Find("image/lock"));
        Assert.NotNull(Find("UI/Panels/PanelMasks/Row1/Element3").transform.Find("image/lock"));
        // The unlocked element adds a sticker with Render[1] instead of asking for an ad.
        Do("tap UI/Panels/PanelMasks/Row0/Element1");
        Assert.Equal(Screen.Render[1], Get<SpriteRenderer>(Sticker).sprite);
        // Option 11, now unlocked, opens the rotate panel without an ad dialog.
        Do("tap UI/Panels/PanelOptions/Options11", "wait 0.6");
        Assert.Null(Find("UI").transform.Find("DialAds(Clone)"));
        Assert.True(Shown("PanelRotate"));
    }

    [Fact]
    public void OptionNineKeepsTheOptionsPanelOpenAndOthersCloseIt()
    {
        // Option 9, the text label, leaves the options panel shown, while option 10 closes it.
        Do("click UI ShowGroup Options", "tap UI/Panels/PanelOptions/Options9");
        Assert.True(Shown("PanelOptions"));
        Do("wait 0.6", "tap UI/Panels/PanelOptions/Options10");
        Assert.False(Shown("PanelOptions"));
    }

    [Fact]
    public void CloseNewElementsFallsBackToOptionsAndTakesTheTextBranchOnce()
    {
        // With nothing selected, CloseNewElements falls back to NameOption "Options".
        Do("click UI CloseNewElements");
        Assert.Equal("Options", Screen.NameOption);
        Assert.True(Shown("PanelOptions"));
        AddLabel();
        // With a label selected, CloseNewElements shows PanelType, hides the slider, clears
        // stateText and sets indexS to 999.
        Do("select " + Label, "click UI CloseNewElements");
        Assert.True(Shown("PanelType"));
        Assert.False(Shown("PanelSlider"));
        Assert.False(Screen.stateText);
        Assert.Equal(999, effectController.indexS);
    }

    [Fact]
    public void SelectRaisesOnlyALowerElement()
    {
        AddSticker();
        int counter = Var.SortingMask;
        Do("select " + Sticker);
        Assert.Equal((counter, counter + 1), (Get<SpriteRenderer>(Sticker).sortingOrder, Var.SortingMask));
        // The second select changes neither number, so an element already at the counter is not
        // raised again.
        Do("select " + Sticker);
        Assert.Equal((counter, counter + 1), (Get<SpriteRenderer>(Sticker).sortingOrder, Var.SortingMask));
    }

    [Fact]
    public void CloseDuringOrJustAfterAResizeDeletesNothing()
    {
        AddSticker();
        // A Close released while ChangeSize is held, or right after ChangeSize is released,
        // deletes nothing. After 0.1 s it does delete.
        Do("select " + Sticker + "/ChangeSize", "deselect " + Sticker + "/Close");
        Assert.NotNull(Find(Sticker));
        Do("deselect " + Sticker + "/ChangeSize", "deselect " + Sticker + "/Close");
        Assert.NotNull(Find(Sticker));
        Do("wait 0.1", "deselect " + Sticker + "/Close");
        Assert.Empty(Find("UI/Stickers").transform);
    }

    [Fact]
    public void DropDeletesOnlyAnElementWithHelpNumbThatIsNoResizeHandle()
    {
        AddSticker();
        // Dropping the resize handle leaves it in place, and a sticker with HelpNumb 0 stays in
        // Trash after a drop.
        Do("drop " + Sticker + "/ChangeSize");
        Assert.NotNull(Find(Sticker + "/ChangeSize"));
        Get<Element>(Sticker).HelpNumb = 0;
        Do("drop " + Sticker);
        Assert.Contains(Find(Sticker), Trash.Stickers);
    }

    [Fact]
    public void FiltersAreExclusiveOptionsAreNotAndTheSliderMapsTheirParams()
    {
        effectController efCon = Get<effectController>("EffectCamera");
        TestEffect effect = efCon.gameObject.AddComponent<TestEffect>();
        // Slots 0 and 11 both point at the test effect, so slot 0 acts as an option and slot 11 as
        // a filter.
        efCon.filters[0] = efCon.filters[11] = effect;
        efCon.btnFilter(10);
        efCon.btnFilter(0);
        Assert.True(effect.option && Get<SepiaTone>("EffectCamera").Active);
        // The setting of 50 out of a maximum of 200 maps to a slider value of 50 / 200 = 0.25.
        Assert.Equal(0.25f, efCon.slider.value);
        Assert.Equal(50f, effect.parms);
        Assert.True(efCon.Vind.activeSelf);
        // Filter 11 switches sepia off but keeps the option on.
        efCon.btnFilter(11);
        Assert.True(effect.filter && effect.option);
        Assert.False(Get<SepiaTone>("EffectCamera").Active);
        // With hasAcriveFilter set, getStateFilter returns false and hides Vind.
        effectController.hasAcriveFilter = true;
        Assert.False(efCon.getStateFilter());
        Assert.False(efCon.Vind.activeSelf);
    }

    [Fact]
    public void StickerIndicatorCountsStickersNotLabels()
    {
        // A text label leaves StickerX off, and only a Mask sticker turns it on.
        AddLabel();
        Assert.Equal("off", Indicator("StickerX"));
        AddSticker();
        Assert.Equal("on", Indicator("StickerX"));
    }
}

/// <summary>An option effect in slot 0 with a setting (current 50 of max 200) and a filter in slot 11.</summary>
public class TestEffect : MonoBehaviour
{
    /// <summary>
    /// option and filter record which setActive method ran, and parms keeps the last value given to
    /// SetParms_0.
    /// </summary>
    public bool option, filter;
    public float parms;

    /// <summary>
    /// Reports a setting through effectController's static fields, which the test expects as slider
    /// value 0.25 and as parms 50.
    /// </summary>
    void GetParms_0()
    {
        effectController.hasSettings = true;
        effectController.current = 50;
        effectController.max = 200;
    }

    void setActive_0() => option = true;
    void SetParms_0(float value) => parms = value;
    void GetParms_11() { }
    void setActive_11() => filter = true;
    void setDis_11() => filter = false;
}
