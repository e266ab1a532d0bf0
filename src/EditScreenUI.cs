/*
 * Runs the photo-editing screen. On wake it loads the user's photo from Var.PathPhoto. It opens
 * and closes panel groups by setting the "show" bool on their Animators, and it adds sticker or
 * text elements under StickerParent. A choice flows ShowGroup → ShowNewOptions → ShowNewElements
 * (after 0.6 s) and returns through CloseNewElements, with NameOption and NumbOption carrying the
 * current choice between these calls. Each frame LateUpdate copies the Regulator slider into the
 * alpha of LeanDropDestroy.ActiveStiker and mirrors TextIn into TextMesh, while Element objects
 * write back into the public fields TextIn, TextMesh, NameOption, stateText and ChangeSize.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts;
using Lean.Touch;
using TMPro;
using Firebase.Analytics;

public class EditScreenUI : MonoBehaviour
{

    /// <summary>
    /// Applies filters by index through btnFilter: options use 0–8 and filters use 10 and up.
    /// </summary>
    public effectController efCon;
    /// <summary>
    /// Shows the photo loaded in Awake; if the file is missing, it keeps whatever sprite it already
    /// has.
    /// </summary>
    public Image UserPhoto;

    /// <summary>
    /// Tab images indexed by Var.CurrentElement; CloseGroupContent tints the chosen one and whitens
    /// the rest.
    /// </summary>
    public Image[] MaskGroups;

    /// <summary>
    /// Deactivated by onClickOk so they stay out of the saved screenshot.
    /// </summary>
    public GameObject[] Interface;

    public GameObject DialAds;
    public InputField TextIn;
    public TextMeshProUGUI TextMesh;

    public Slider Regulator;

    /// <summary>
    /// Alpha of the element when it was last selected, stored by Element.ShowSlider or HideSlider;
    /// CloseMasc puts it back into Regulator for "Masks".
    /// </summary>
    public static float floatSlider = 1.0f;

    /// <summary>
    /// NOSlider and Sliderr are always switched together, by ShowForText, hideForText and
    /// CloseNewElements.
    /// </summary>
    public GameObject NOSlider;
    public GameObject Sliderr;

    public Animator PanelGroupMasks;
    public Animator PanelGroupFilters;
    public Animator PanelGroupOptions;
    public Animator PanelGroupRotate;
    public Animator PanelTypeGroup;
    public Animator PanelCutGroup;
    public Animator PanelHDRGroup;

    public Animator PanelSliderGroup;

    /// <summary>
    /// Parallel to GO_PanelElement and MaskGroups: the same index (Var.CurrentElement) selects the
    /// Animator, its row object and its tab.
    /// </summary>
    public Animator[] PanelElement;

    public GameObject[] GO_PanelElement;

    /// <summary>
    /// Sprite for each content index; AddElement takes Render[Var.CurrentElement], so the index
    /// must be within this array.
    /// </summary>
    public Sprite[] Render;

    public GameObject Mask;
    public GameObject TextMask;
    public Transform StickerParent;

    /// <summary>
    /// True while the resize handle of an element is held and for 0.1 s after release; during that
    /// time Element skips the delete on the Close handle.
    /// </summary>
    public bool ChangeSize = false;

    public string NameOption;
    /// <summary>
    /// Which item of the NameOption group was chosen; numbers 5, 9, 10, 11 and 12 open special
    /// panels in ShowNewElements.
    /// </summary>
    private int NumbOption;

    /// <summary>
    /// Holds the Stickers list and ActiveStiker shared with Element; it is looked up once in Awake.
    /// </summary>
    private LeanDropDestroy _LeanDropDestroy;
    public GameObject WindBack;

    /// <summary>
    /// Seconds spent on the screen, counted by TimerAll.
    /// </summary>
    private int Timer;

    /// <summary>
    /// Set by Element.HideSlider when a text element is selected; CloseNewElements branches on it
    /// and then clears it.
    /// </summary>
    public bool stateText = false;

    public void ShowForText()
    {
        Sliderr.SetActive(true);
        NOSlider.SetActive(true);
    }
    public void hideForText()
    {
        Sliderr.SetActive(false);
        NOSlider.SetActive(false);
    }
    void Awake()
    {
        _LeanDropDestroy = FindObjectOfType<LeanDropDestroy>();

        // Aspect preservation is off while the sprite is assigned and turned on afterwards.
        UserPhoto.preserveAspect = false;
        if (File.Exists(Var.PathPhoto))
        {
            byte[] bytes = File.ReadAllBytes(Var.PathPhoto);
            // The 2×2 size is only a starting size; LoadImage resizes the texture to the decoded
            // image.
            Texture2D _texture2D = new Texture2D(2, 2);
            _texture2D.LoadImage(bytes);

            // The pivot (1,1) puts the sprite's origin at its top-right corner.
            UserPhoto.sprite = Sprite.Create(_texture2D, new Rect(0, 0, _texture2D.width, _texture2D.height), new Vector2(1, 1));
        }
        UserPhoto.preserveAspect = true;
        StartCoroutine(TimerAll());
    }
    /// <summary>
    /// Adds one to Timer after each WaitForSeconds(1), which follows scaled time, for as long as
    /// this component's coroutines run.
    /// </summary>
    IEnumerator TimerAll()
    {
        while (true)
        {
            Timer++;
            yield return new WaitForSeconds(1);
        }
    }

    void Start()
    {
        // Restarts the sorting-order counter that Element.Start and OnSelect take values from, so
        // the first element on this screen gets order 0.
        Var.SortingMask = 0;
    }
    public void onClickSwitchSound()
    {
        FindObjectOfType<SoundBar>().SwitchSound();
    }
    public void onClickBack()
    {
        WindBack.SetActive(true);
    }
    public void onClickOk()
    {
        FirebaseAnalytics.LogEvent("Клик", "Переход Экрана","Расшарка");
        // Integer division splits the seconds: Timer 125 gives 125/60 = 2 and 125%60 = 5, logged
        // as "2min 5sec".
        FirebaseAnalytics.LogEvent("Игровой экран", "Время нахождения на экране", (Timer / 60) + "min " + (Timer % 60) + "sec");
        FindObjectOfType<SoundBar>().Click.Play();
        // Hides the handles and frame of every sticker before the capture; entries that compare to
        // null, such as destroyed objects, are skipped.
        foreach (GameObject go in _LeanDropDestroy.Stickers)
        {
            if (go != null)
            {
                go.transform.Find("ChangeSize").gameObject.SetActive(false);
                go.transform.Find("Close").gameObject.SetActive(false);
                go.transform.Find("Frame").gameObject.SetActive(false);
            }
        }
        foreach(GameObject go in Interface)
        {
            go.SetActive(false);
        }
        // Passes 0, H/4 as a float, W, and H/2 + H/6 in integer division, then Var.PathResult; for
        // H = 1000 these are 250 and 500 + 166 = 666.
        GetComponent<Screenshot>().SaveScreenshot(0,Screen.height/ 4f,Screen.width,Screen.height/2 + Screen.height/6,Var.PathResult);
        FindObjectOfType<ADS>().Show("ShareScreen");
    }
    public void ShowDialAds()
    {
        Instantiate(DialAds, transform);
    }
    public void ShowGroup(string Type)
    {
        
        FirebaseAnalytics.LogEvent("Выбор Раздела", Type, Type);
        // The type panel stays visible for "Slider" and is hidden for every other type.
        if (PanelTypeGroup.GetBool("show") && Type != "Slider")
            PanelTypeGroup.SetBool("show", false);
        switch (Type)
        {
            case "Masks":
                if (!PanelGroupMasks.GetBool("show"))
                    PanelGroupMasks.SetBool("show", true);
                break;
            case "Filters":
                if (!PanelGroupFilters.GetBool("show"))
                    PanelGroupFilters.SetBool("show", true);
                break;
            case "Options":
                if (!PanelGroupOptions.GetBool("show"))
                    PanelGroupOptions.SetBool("show", true);
                break;
            case "Rotate":
                if (!PanelGroupRotate.GetBool("show"))
                    PanelGroupRotate.SetBool("show", true);
                break;
            case "Slider":
                // Any type other than "Sticker" makes AddElement clone TextMask, so "Slider" adds
                // a text element.
                AddElement("Slider");
                // Replaces the alpha that AddElement just copied into Regulator with a stored
                // value per NumbOption, or 1 when no value is stored.
                Regulator.value = PlayerPrefs.GetFloat("SliderAlphaText_" + NumbOption, 1);

                break;
        }
    }
    public void CloseGroup(string Type)
    {
        FindObjectOfType<SoundBar>().back.Play();

        // Closing any group shows the type panel again first.
        if (!PanelTypeGroup.GetBool("show"))
            PanelTypeGroup.SetBool("show", true);
        switch (Type)
        {
            case "Masks":
                // Leaving masks also hides every content row opened by ShowElements.
                foreach (GameObject row in GO_PanelElement)
                {
                    if (row.activeSelf)
                        row.SetActive(false);
                }
                if (PanelGroupMasks.GetBool("show"))
                    PanelGroupMasks.SetBool("show", false);
                break;
            case "Filters":
                if (PanelGroupFilters.GetBool("show"))
                    PanelGroupFilters.SetBool("show", false);
                break;
            case "Options":
                if (PanelGroupOptions.GetBool("show"))
                    PanelGroupOptions.SetBool("show", false);
                break;
            case "Rotate":
                if (PanelGroupRotate.GetBool("show"))
                    PanelGroupRotate.SetBool("show", false);
                break;
            default:
                // Closes only the first open group in the order Masks, Filters, Options, Slider,
                // Rotate.
                if (PanelGroupMasks.GetBool("show"))
                    PanelGroupMasks.SetBool("show", false);
                else if (PanelGroupFilters.GetBool("show"))
                    PanelGroupFilters.SetBool("show", false);
                else if (PanelGroupOptions.GetBool("show"))
                    PanelGroupOptions.SetBool("show", false);
                else if (PanelSliderGroup.GetBool("show"))
                    PanelSliderGroup.SetBool("show", false);
                else if (PanelGroupRotate.GetBool("show"))
                    PanelGroupRotate.SetBool("show", false);
                break;
        }
    }
    public void ShowNewOptions(string nameOption, int numbOption)
    {
        NameOption = nameOption;
        NumbOption = numbOption;
        // Closes only the first open group; the Options panel stays open for item 9 (text) so it
        // remains behind the new text element.
        if (PanelGroupMasks.GetBool("show"))
            PanelGroupMasks.SetBool("show", false);
        else if (PanelGroupFilters.GetBool("show"))
            PanelGroupFilters.SetBool("show", false);
        else if (PanelGroupOptions.GetBool("show") && numbOption != 9)
            PanelGroupOptions.SetBool("show", false);
        // The 0.6 s delay lets the closing animation play first; a second call within that time
        // overwrites NameOption and NumbOption, so both delayed calls read the later values.
        Invoke("ShowNewElements", 0.6f);
    }
    void ShowNewElements()
    {
        FirebaseAnalytics.LogEvent("Выбор Функции", NameOption, NameOption + "№" + NumbOption);
        switch (NameOption)
        {
            case "Masks":
                PanelSliderGroup.SetBool("show", true);
                Regulator.value = 1;
                break;
            case "Filters":
                FindObjectOfType<SoundBar>().ClickFilter.Play();

                // Filters are offset by 10 so they do not share indices with options: filter 3
                // becomes btnFilter(13).
                efCon.btnFilter(NumbOption + 10);
                PanelSliderGroup.SetBool("show", true);
                break;
            case "Options":
                // Only items 0–8 other than 9 go to efCon, because numbers 10 and up open their
                // own panels.
                if (NumbOption < 10 && NumbOption != 9)
                    efCon.btnFilter(NumbOption);
                switch (NumbOption)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                        PanelSliderGroup.SetBool("show", true);
                        break;
                    case 5:
                        if (!PanelHDRGroup.GetBool("show"))
                            PanelHDRGroup.SetBool("show", true);
                        break;
                    case 9:
                        // Text goes straight to AddElement, and the slider is closed rather than
                        // opened.
                        AddElement("Text");

                        PanelSliderGroup.SetBool("show", false);
                        break;
                    case 10:
                        if (!PanelCutGroup.GetBool("show"))
                            PanelCutGroup.SetBool("show", true);
                        break;
                    case 11:
                        if (!PanelGroupRotate.GetBool("show"))
                            PanelGroupRotate.SetBool("show", true);
                        break;
                    case 12:
                        break;
                }
                break;
        }
    }
    public void CloseMasc()
    {
        print(NameOption);
        switch (NameOption)
        {
            case "Masks":
                // Puts back the alpha that was saved when the sticker was selected.
                Regulator.value = floatSlider;
                break;
            case "Filters":
                efCon.closeSettings();
                break;
            case "Options":
                efCon.closeSettings();
                break;
        }
    }
    /// <summary>
    /// Returns from an element's settings to its parent group; Element also calls it after the
    /// Close handle destroys the active element.
    /// </summary>
    public void CloseNewElements()
    {
        efCon.openAdtUse(true);

        NOSlider.SetActive(true);
        Sliderr.SetActive(true);

        FindObjectOfType<SoundBar>().back.Play();
        // Every sticker loses its handles, so no element looks selected after closing.
        foreach (GameObject go in _LeanDropDestroy.Stickers)
        {
            if (go != null)
            {
                go.transform.Find("ChangeSize").gameObject.SetActive(false);
                go.transform.Find("Close").gameObject.SetActive(false);
                go.transform.Find("Frame").gameObject.SetActive(false);
            }
        }
        if (PanelGroupMasks.GetBool("show"))
            PanelGroupMasks.SetBool("show", false);
        else if (PanelGroupFilters.GetBool("show"))
            PanelGroupFilters.SetBool("show", false);
        else if (PanelGroupOptions.GetBool("show") && NumbOption != 9)
            PanelGroupOptions.SetBool("show", false);

        // For a sticker, mask or filter, closes the panel that ShowNewElements opened for the same
        // NameOption and NumbOption, then reopens the parent group through ShowGroup.
        if (!stateText)
        {

            switch (NameOption)
            {
                case "Masks":
                    if (PanelSliderGroup.GetBool("show"))
                        PanelSliderGroup.SetBool("show", false);
                    break;
                case "Filters":
                    if (PanelSliderGroup.GetBool("show"))
                        PanelSliderGroup.SetBool("show", false);
                    break;
                case "Options":
                    switch (NumbOption)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 6:
                        case 7:
                        case 8:
                            if (PanelSliderGroup.GetBool("show"))
                                PanelSliderGroup.SetBool("show", false);
                            break;
                        case 5:
                            if (PanelHDRGroup.GetBool("show"))
                                PanelHDRGroup.SetBool("show", false);
                            break;
                        case 9:
                            if (PanelSliderGroup.GetBool("show"))
                                PanelSliderGroup.SetBool("show", false);
                            break;
                        case 10:
                            if (PanelCutGroup.GetBool("show"))
                                PanelCutGroup.SetBool("show", false);
                            break;
                        case 11:
                            if (PanelGroupRotate.GetBool("show"))
                                PanelGroupRotate.SetBool("show", false);
                            break;
                        case 12:
                            break;
                    }
                    break;
                default:
                    // Any other name is replaced, so ShowGroup reopens the Options group.
                    NameOption = "Options";
                    break;
            }

            ShowGroup(NameOption);
        }
        else
        {
            // For a text element, closes the first open panel in this order, then the slider, and
            // always shows the type panel.
            if (PanelGroupMasks.GetBool("show"))
                PanelGroupMasks.SetBool("show", false);
            else if (PanelGroupFilters.GetBool("show"))
                PanelGroupFilters.SetBool("show", false);
            else if (PanelGroupOptions.GetBool("show"))
                PanelGroupOptions.SetBool("show", false);
            else if (PanelGroupMasks.GetBool("show"))
                PanelGroupMasks.SetBool("show", false);
            else if (PanelGroupFilters.GetBool("show"))
                PanelGroupFilters.SetBool("show", false);
            else if (PanelGroupRotate.GetBool("show"))
                PanelGroupRotate.SetBool("show", false);
            else if (PanelCutGroup.GetBool("show"))
                PanelCutGroup.SetBool("show", false);
            else if (PanelHDRGroup.GetBool("show"))
                PanelHDRGroup.SetBool("show", false);
            else if (PanelTypeGroup.GetBool("show"))
                PanelTypeGroup.SetBool("show", false);

            if (PanelSliderGroup.GetBool("show"))
                PanelSliderGroup.SetBool("show", false);

            PanelTypeGroup.SetBool("show", true);
        }
        stateText = false;
        // Writes the same value that Element writes to indexS on selection.
        effectController.indexS = 999;
    }
    /// <summary>
    /// index must be valid for MaskGroups, PanelElement and GO_PanelElement, or the array access
    /// throws.
    /// </summary>
    public void CloseGroupContent(int index)
    {
        Var.CurrentElement = index;
        foreach (Image group in MaskGroups)
        {
            group.color = Color.white;
        }
        // The chosen tab is tinted (255, 225, 241); all others were reset to white just above.
        MaskGroups[Var.CurrentElement].color = new Color32(255, 225, 241, 255);
        for (int i = 0; i < PanelElement.Length; i++)
        {
            // Only rows whose object is active are told to hide.
            if (PanelElement[i].gameObject.activeSelf && PanelElement[i].GetBool("show"))
                PanelElement[i].SetBool("show", false);
        }
        // ShowElements runs after 0.6 s, once the hide animations have played.
        Invoke("ShowElements", 0.6f);
    }
    void ShowElements()
    {
        foreach (GameObject row in GO_PanelElement)
        {
            if (row.activeSelf)
                row.SetActive(false);
        }
        // The row is activated before its Animator gets "show", so the Animator is running when
        // the bool is set.
        if (!GO_PanelElement[Var.CurrentElement].activeSelf)
            GO_PanelElement[Var.CurrentElement].SetActive(true);
        PanelElement[Var.CurrentElement].SetBool("show", true);
    }
    public void AddElement(string type)
    {
        // The logged number is Var.CurrentElement, the index of the content chosen.
        FirebaseAnalytics.LogEvent("ВыбранКонтент", "Маска", "Маска№" + Var.CurrentElement);
        FindObjectOfType<SoundBar>().AddElement.Play();

        // Handles on earlier elements are hidden, so only the new element shows as active.
        foreach (GameObject go in _LeanDropDestroy.Stickers)
        {
            if (go != null)
            {
                go.transform.Find("ChangeSize").gameObject.SetActive(false);
                go.transform.Find("Close").gameObject.SetActive(false);
                go.transform.Find("Frame").gameObject.SetActive(false);
            }
        }

        GameObject obj;
        if (type == "Sticker")
            obj = Instantiate(Mask, StickerParent);
        else
        {
            obj = Instantiate(TextMask, StickerParent);
            // A text element rebinds TextIn and TextMesh to its own children, so LateUpdate
            // mirrors typing into this element.
            TextIn = obj.transform.Find("InputField").GetComponent<InputField>();
            TextMesh = obj.transform.Find("TextMeshPro").GetComponent<TextMeshProUGUI>();
        }
        obj.GetComponent<SpriteRenderer>().sprite = Render[Var.CurrentElement];
        // The collider is added after the sprite is set, so its shape follows that sprite.
        obj.AddComponent<PolygonCollider2D>();

        _LeanDropDestroy.Stickers.Add(obj);
        // Updates the sticker indicator, which checks for an object named Mask(Clone).
        FindObjectOfType<XControll>().CheckStickers();
        // The new element becomes active, so LateUpdate applies the slider to it from the next
        // frame. The slider first takes the element's own alpha.
        Regulator.value = obj.GetComponent<SpriteRenderer>().color.a;
        _LeanDropDestroy.ActiveStiker = obj;
        foreach (GameObject row in GO_PanelElement)
        {
            if (row.activeSelf)
                row.SetActive(false);
        }
        // Only "Sticker" continues to the mask options; "Text" and "Slider" end here.
        if (type != "Slider")
        {
            if (type == "Sticker")
                ShowNewOptions("Masks", Var.CurrentElement);
        }
    }
    void LateUpdate()
    {
        // The slider drives the alpha of whichever element is active, every frame.
        if (_LeanDropDestroy.ActiveStiker != null)
        {
            SpriteRenderer sprite = _LeanDropDestroy.ActiveStiker.GetComponent<SpriteRenderer>();
            sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Regulator.value);
        }
        // A text element also sets the alpha of its TextMeshPro child, keeping that child's RGB.
        if (_LeanDropDestroy.ActiveStiker != null && _LeanDropDestroy.ActiveStiker.name == "TextMask(Clone)")
        {
            foreach (Transform child in _LeanDropDestroy.ActiveStiker.transform)
            {
                if (child.name == "TextMeshPro")
                {
                    child.GetComponent<TextMeshProUGUI>().color = new Color(child.GetComponent<TextMeshProUGUI>().color.r, child.GetComponent<TextMeshProUGUI>().color.g, child.GetComponent<TextMeshProUGUI>().color.b, Regulator.value);
                }
            }
        }
        // TextIn is assumed set whenever TextMesh is, because AddElement and
        // Element.ActiveStickers bind them together.
        if (TextMesh != null)
            TextMesh.text = TextIn.text;
        // The Cancel input opens the same leave dialog as the back button.
        if(Input.GetButtonDown("Cancel"))
        {
            onClickBack();
        }
    }
}
