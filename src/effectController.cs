/*
 * Turns effects on and off by message. Slots 0–9 of filters are options and slots 10–29 are
 * filters, and each is reached by BroadcastMessage names ending in its index. Receivers write the
 * static fields during a broadcast, and the code reads them right after it. btnFilter selects an
 * index, openSettings activates it, the slider edits its value, and closeSettings disables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class effectController : MonoBehaviour {

    public static bool hasAcriveFilter;

    public static bool hasAcriveOption = false;
    public EditScreenUI UIControll;
    public GameObject sliderWind;
    public Slider slider;
    public GameObject Vind;
    public static float min;
    public static float max;
    public static float current;

    public static bool hasSettings;
    public static int indexS = 999;
    public Component[] filters;
    Lean.Touch.LeanDropDestroy _LeanDropDestroy;
    // Use this for initialization
    public void Start () {
       _LeanDropDestroy = FindObjectOfType<Lean.Touch.LeanDropDestroy>();
    }

    /// <summary>
    /// Receivers set the static flag during the synchronous broadcast, so the flag is cleared first
    /// and read on return.
    /// </summary>
    public bool getStateOptions()
    {
        hasAcriveOption = false;
        BroadcastMessage("GetStateActiveOption");
        return hasAcriveOption;
    }

    public bool getStateFilter()
    {
        hasAcriveFilter = false;
        BroadcastMessage("GetStateActiveFilter");
        return hasAcriveFilter;
    }

    /// <summary>
    /// This needs filters to hold at least 30 entries; option slots 0–9 are left untouched.
    /// </summary>
    public void offAllFiltesr()
    {
        for (int i = 10; i < 30; i++)
            if (filters[i] != null)
                filters[i].BroadcastMessage("setDis_" + i);

        FindObjectOfType<XControll>().offFilter();
    }

    public void offAllSettings()
    {
        for (int i = 0; i < 10; i++)
            if (filters[i] != null)
                filters[i].BroadcastMessage("setDis_" + i);

       FindObjectOfType<XControll>().offOption();
    }

    public void btnFilter(int index)
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Фильтры/настройки", "включение", index.ToString());


        _LeanDropDestroy.ActiveStiker = null;
        indexS = index;
        // Picking a filter disables all other filters first, so only one filter is on at a time;
        // picking an option turns nothing off.
        if (indexS >= 10)
            offAllFiltesr();
        // A receiver of GetParms_ may set hasSettings, current and max, and the adjustment panel
        // is shown only in that case.
        hasSettings = false;
       
       
        filters[index].BroadcastMessage("GetParms_" + indexS);
        filters[index].BroadcastMessage("setActive_" + indexS);


        if (hasSettings)
        {
            Vind.SetActive(true);
            setSliderParms();
        }
        else
            Vind.SetActive(false);

        openSettings();
    }

    public void openAdtUse(bool state)
    {
        Vind.SetActive(state);
    }
    public void setSliderParms()
    {
        // This maps current into 0–1 as current/max; for example, current 25 with max 50 gives
        // 0.5.
        slider.value = 0.01f*current / (max / 100);
    }
	public void openSettings ()
    {
        filters[indexS].BroadcastMessage("setActive_" + indexS);

        if (indexS < 10)
        {
            
            FindObjectOfType<XControll>().onOption();
        }
        else
            FindObjectOfType<XControll>().onFilter();
    }

    public void closeSettings ()
    {
        Vind.SetActive(true);
        filters[indexS].BroadcastMessage("setDis_" + indexS);

        if (indexS < 10)
            FindObjectOfType<XControll>().CheckOptions();
        else
            FindObjectOfType<XControll>().CheckFilters();
    }
	

    public void onValueChange()
    {
        // 999 means nothing is selected; the slider value is scaled back by max, so 0.5 with max
        // 50 sends 25.
        if (indexS != 999)
            filters[indexS].BroadcastMessage("SetParms_" + indexS, slider.value * max);
        
        
    }

}
