// The host's part that Unity's player does on a phone: builds the edit screen's scene in code and
// wires every field, runs the frame loop and turns typed commands into taps.
// dotnet run --project example -- DIR   (DIR: Application.persistentDataPath)
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Assets.Scripts;
using Lean.Touch;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the edit screen once, then reads one command per line from standard input and runs it
/// against the scene, with one frame of Step seconds after every command.
/// </summary>
public static class Host
{
    /// <summary>
    /// Seconds per simulated frame; "wait 1" gives 1 / 0.02 = 50 frames: the loop runs i = 1..49,
    /// and Command adds the 50th.
    /// </summary>
    public const float Step = 0.02f;

    public static void Main(string[] args)
    {
        // Only the formatting culture is set, so numbers read and printed here use '.';
        // Application.systemLanguage reads CurrentUICulture and is not changed by this.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first argument is the data folder; without one the current folder is used for
        // prefs.txt and the photo paths.
        Build(args.Length > 0 ? args[0] : ".");
        string line;
        // Stops at end of input or at a "quit" line; surrounding spaces are trimmed before
        // matching.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Command(line.Trim());
    }

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// UnityPlayer.Reset clears the running flag, so components added during Build get no Awake or
    /// OnEnable until UnityPlayer.Start at the end of Build.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    static Sprite Blank(string name)
    {
        // A 1x1 texture, so Show prints these sprites as (1x1).
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }

    // A list item with its "image/lock" child; the lock image is on for a locked item.
    static T Item<T>(string name, Transform parent, bool locked) where T : Component, new()
    {
        T item = Add<T>(name, parent);
        // The lock sits two levels down, at "NAME/image/lock"; the Image component stays on the
        // object but is disabled for unlocked items.
        Add<Image>("lock", Obj("image", item.transform).transform).enabled = locked;
        return item;
    }

    static AllNewOptions Option(Transform parent, string group, int number, bool locked)
    {
        // The object name joins group and number, for example "Options11", so paths in commands
        // use that form.
        AllNewOptions option = Item<AllNewOptions>(group + number, parent, locked);
        option.group = group;
        option.number = number;
        return option;
    }

    // A sticker or text label prefab: the element and its handles.
    static GameObject Element(string name, Transform parent)
    {
        // The prefab gets a SpriteRenderer and Element component, two handle children each with
        // their own Element and SpriteRenderer, and an empty Frame child.
        GameObject element = Obj(name, parent);
        element.AddComponent<SpriteRenderer>();
        element.AddComponent<Element>();
        foreach (string handle in new[] { "ChangeSize", "Close" })
            Add<Element>(handle, element.transform).gameObject.AddComponent<SpriteRenderer>();
        Obj("Frame", element.transform);
        return element;
    }

    public static void Build(string dir)
    {
        // Clears roots, pending destroys, coroutines, invokes, time and the running flag so Build
        // can run again on a fresh scene.
        UnityPlayer.Reset();
        // Set before UnityPlayer.Start, so every Awake and Start that reads PlayerPrefs or the Var
        // paths sees this folder; PlayerPrefs reloads prefs.txt whenever this path changes.
        Application.persistentDataPath = dir;
        GameObject ui = new GameObject("UI");
        EditScreenUI screen = ui.AddComponent<EditScreenUI>();
        ui.AddComponent<Screenshot>();
        Transform panels = Obj("Panels", ui.transform).transform;
        Animator Panel(string name) => Add<Animator>(name, panels);
        screen.PanelTypeGroup = Panel("PanelType");
        // The type panel starts shown, which Show prints as " [show]".
        screen.PanelTypeGroup.SetBool("show", true);
        screen.PanelGroupMasks = Panel("PanelMasks");
        screen.PanelGroupFilters = Panel("PanelFilters");
        screen.PanelGroupOptions = Panel("PanelOptions");
        screen.PanelGroupRotate = Panel("PanelRotate");
        screen.PanelSliderGroup = Panel("PanelSlider");
        screen.PanelHDRGroup = Panel("PanelHDR");
        screen.PanelCutGroup = Panel("PanelCut");

        // Two mask groups: a tab and a row of two content elements each, the second one locked.
        screen.MaskGroups = new Image[2];
        screen.PanelElement = new Animator[2];
        screen.GO_PanelElement = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            screen.MaskGroups[i] = Add<Image>("Tab" + i, screen.PanelGroupMasks.transform);
            // Each row starts inactive, so its content elements are not woken by Start and do not
            // appear in Show until something activates the row.
            screen.PanelElement[i] = Add<Animator>("Row" + i, screen.PanelGroupMasks.transform, false);
            screen.GO_PanelElement[i] = screen.PanelElement[i].gameObject;
            for (int k = 0; k < 2; k++)
                Item<ContentElement>("Element" + (2 * i + k), screen.GO_PanelElement[i].transform, k == 1).ElementId = 2 * i + k;
        }
        Option(screen.PanelGroupFilters.transform, "Filters", 0, false);
        Option(screen.PanelGroupOptions.transform, "Options", 9, false);
        Option(screen.PanelGroupOptions.transform, "Options", 10, false);
        Option(screen.PanelGroupOptions.transform, "Options", 11, true);

        Slider slider = Add<Slider>("Slider", screen.PanelSliderGroup.transform);
        // The slider starts at its top value of 1.
        slider.value = 1;
        screen.Regulator = slider;
        screen.NOSlider = Obj("NOSlider", ui.transform);
        screen.Sliderr = Obj("Sliderr", ui.transform);
        screen.Interface = new[] { panels.gameObject, Obj("TopBar", ui.transform) };

        // Built with a RectTransform because rot.panel is cast to RectTransform below; a plain
        // Transform would make that cast throw InvalidCastException.
        GameObject photoPanel = new GameObject("PhotoPanel", typeof(RectTransform));
        photoPanel.transform.SetParent(ui.transform);
        screen.UserPhoto = Add<Image>("UserPhoto", photoPanel.transform);
        screen.UserPhoto.sprite = Blank("photo");
        rotateScript rot = screen.PanelGroupRotate.gameObject.AddComponent<rotateScript>();
        rot.panel = (RectTransform)photoPanel.transform;
        rot.rotateObject = screen.UserPhoto.gameObject;

        screen.StickerParent = Obj("Stickers", ui.transform).transform;
        // Twelve sprites, render0 to render11.
        screen.Render = Enumerable.Range(0, 12).Select(i => Blank("render" + i)).ToArray();

        // The camera is a root of its own, outside UI.
        GameObject effectCamera = new GameObject("EffectCamera");
        effectController efCon = effectCamera.AddComponent<effectController>();
        SepiaTone sepia = effectCamera.AddComponent<SepiaTone>();
        sepia.enabled = false;
        // Thirty filter slots, of which only index 10 is filled, with the disabled SepiaTone;
        // every other slot stays null.
        efCon.filters = new Component[30];
        efCon.filters[10] = sepia;
        efCon.slider = slider;
        efCon.UIControll = screen;
        efCon.sliderWind = screen.PanelSliderGroup.gameObject;
        efCon.Vind = Obj("Vind", screen.PanelSliderGroup.transform);
        // Any change of the slider's value is routed to the effect controller.
        slider.onValueChanged += value => efCon.onValueChange();
        screen.efCon = efCon;

        LeanDropDestroy trash = Add<LeanDropDestroy>("Trash", ui.transform);
        trash.rot = rot;
        trash.effectCamera = effectCamera;
        // These dialogs start inactive.
        screen.WindBack = Add<LeaveScrean>("WindBack", ui.transform, false).gameObject;
        Add<DellWind>("DellWind", ui.transform, false).DestroyAll = trash.gameObject;

        XControll x = Add<XControll>("XControll", ui.transform);
        x.on = Blank("on");
        x.off = Blank("off");
        x.stickerX = Add<Image>("StickerX", x.transform);
        x.filterX = Add<Image>("FilterX", x.transform);
        x.optionX = Add<Image>("OptionX", x.transform);
        x.CheckFilter = efCon;
        x.checkSticker = trash;

        DialogRating rating = Add<DialogRating>("DialogRating", ui.transform);
        rating.gameObject.AddComponent<Animator>();
        rating.Star = Enumerable.Range(0, 5).Select(i => Add<Image>("Star" + i, rating.transform)).ToArray();
        rating.StarOn = Enumerable.Range(0, 5).Select(i => Blank("star_on" + i)).ToArray();
        rating.StarDefault = Blank("star");
        rating.ButtonSend = Obj("Send", rating.transform, false);
        rating.DialogText = Add<Text>("Text", rating.transform);
        rating.CommentUser = Add<InputField>("Comment", rating.transform, false);

        // A null parent keeps it a root; being inactive, its prefabs get no Awake and are skipped
        // by GameObject.Find and FindObjectOfType, but Host.Find still reaches them by path.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        screen.Mask = Element("Mask", prefabs);
        screen.TextMask = Element("TextMask", prefabs);
        Add<InputField>("InputField", screen.TextMask.transform);
        Add<TextMeshProUGUI>("TextMeshPro", screen.TextMask.transform);
        screen.DialAds = Obj("DialAds", prefabs);
        rating.DialThanks = Obj("DialThanks", prefabs);

        // The sound bar, ADS and LeanTouch are separate roots, not children of UI.
        SoundBar sound = new GameObject("SoundBar").AddComponent<SoundBar>();
        AudioSource Sound(string name) => Add<AudioSource>(name, sound.transform);
        sound.Click = Sound("Click");
        sound.back = Sound("back");
        sound.ClickFilter = Sound("ClickFilter");
        sound.AddElement = Sound("AddElement");
        sound.Delete = Sound("Delete");
        sound.DeselectElement = Sound("DeselectElement");
        new GameObject("ADS").AddComponent<ADS>();
        new GameObject("LeanTouch").AddComponent<LeanTouch>();

        // Start runs Awake and OnEnable on every active object only now that all fields are wired;
        // the first Frame then runs each Start and the first Update.
        UnityPlayer.Start();
        UnityPlayer.Frame(Step);
    }

    /// <summary>The object at PATH from a root, active or not.</summary>
    public static GameObject Find(string path)
    {
        // The first path segment names a root and the rest goes to Transform.Find; "UI" alone
        // gives the root. No matching root throws, and a missing child gives null and a
        // NullReferenceException, which Guard turns into an error line.
        string[] parts = path.Split('/', 2);
        Transform root = UnityPlayer.Roots.First(r => r.name == parts[0]);
        return (parts.Length == 1 ? root : root.Find(parts[1])).gameObject;
    }

    /// <summary>Runs one command, then a frame.</summary>
    public static void Command(string line)
    {
        // The first word picks the command and everything after the first space is its argument.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        // Guard logs an exception as an error line instead of ending the program, and the frame
        // below still runs.
        UnityPlayer.Guard(() =>
        {
            switch (words[0])
            {
                case "tap":
                    // Every click handler on the object is called with empty event data, whether
                    // or not the object is active.
                    foreach (IPointerClickHandler handler in Find(rest).GetComponents<IPointerClickHandler>())
                        handler.OnPointerClick(new PointerEventData());
                    break;
                case "click":
                    string[] a = rest.Split(' ', 3);
                    // "click PATH METHOD 3" passes the int 3, a non-number argument is passed as a
                    // string, and no argument passes null; Send reaches behaviours on inactive
                    // objects too.
                    Find(a[0]).SendMessage(a[1], a.Length < 3 ? null : int.TryParse(a[2], out int n) ? n : a[2]);
                    break;
                case "select":
                    foreach (LeanSelectableBehaviour s in Find(rest).GetComponents<LeanSelectableBehaviour>())
                        s.Select(new LeanFinger());
                    break;
                case "deselect":
                    foreach (LeanSelectableBehaviour s in Find(rest).GetComponents<LeanSelectableBehaviour>())
                        s.Deselect();
                    break;
                case "drop":
                    // The first active component that implements IDroppable receives the object as
                    // if it had been dragged there.
                    UnityEngine.Object.FindObjectOfType<IDroppable>().OnDrop(Find(rest), new LeanFinger());
                    break;
                case "slider":
                    // Sets the first Slider found among active objects, which is the one under
                    // PanelSlider as long as that panel is active.
                    UnityEngine.Object.FindObjectOfType<Slider>().value = float.Parse(rest, CultureInfo.InvariantCulture);
                    break;
                case "type":
                    InputField.focused.text += rest;
                    break;
                case "back":
                    // Stays set through the frame run at the end of Command, so
                    // GetButtonDown("Cancel") is true for that one frame; Frame then clears it.
                    Input.buttonDown = "Cancel";
                    break;
                case "wait":
                    for (int i = 1; i < Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / Step); i++)
                        UnityPlayer.Frame(Step);
                    break;
                case "show":
                    foreach (Transform root in UnityPlayer.Roots)
                        Show(root, "");
                    break;
                default:
                    // An unknown command prints this list and still advances one frame.
                    Console.WriteLine("commands: tap PATH, click PATH METHOD [ARG], select PATH, deselect PATH, drop PATH, slider VALUE, type TEXT, back, wait SECONDS, show, quit");
                    break;
            }
        });
        // Each command is followed by one frame, so Update, coroutines and pending destroys see
        // its effect before the next line is read.
        UnityPlayer.Frame(Step);
    }

    // Active objects, with what each shows.
    static void Show(Transform t, string indent)
    {
        // An inactive object is skipped together with all its children.
        if (!t.gameObject.activeSelf)
            return;
        StringBuilder line = new StringBuilder(indent + t.name);
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            // Each component appends a short summary; an Image prints its colour only when it is
            // not white and is marked " (off)" when disabled.
            line.Append(c switch
            {
                Animator a => a.GetBool("show") ? " [show]" : "",
                Image i => (i.sprite == null ? "" : $" sprite={i.sprite.name}({i.sprite.rect.width}x{i.sprite.rect.height})")
                    + (i.color.Equals(Color.white) ? "" : $" color={i.color}") + (i.enabled ? "" : " (off)"),
                SpriteRenderer r => $" sprite={r.sprite?.name} alpha={r.color.a} order={r.sortingOrder}",
                Text x => $" text=\"{x.text}\"",
                InputField f => $" input=\"{f.text}\"",
                TextMeshProUGUI m => $" text=\"{m.text}\" alpha={m.color.a}",
                Slider s => $" value={s.value}",
                ImageEffectBase e => $" {e.GetType().Name}={(e.enabled ? "on" : "off")}",
                _ => "",
            });
        }
        // |w| below 0.99999 means a turn of more than about half a degree; Abs treats q and -q
        // alike, since both are the same rotation.
        if (Math.Abs(t.localRotation.w) < 0.99999f)
            line.Append($" rotation={t.localRotation.eulerAngles}");
        Console.WriteLine(line);
        // Children are printed two spaces deeper than their parent.
        foreach (Transform child in t)
            Show(child, indent + "  ");
    }
}
