using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: one test at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The edit screen built and driven as the start does, with what it prints.
/// </summary>
public abstract class SceneTest
{
    protected readonly string Dir = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter Out = new StringWriter();
    protected const string Sticker = "UI/Stickers/Mask(Clone)", Label = "UI/Stickers/TextMask(Clone)";

    protected SceneTest()
    {
        Console.SetOut(Out);
        Host.Build(Dir);
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands)
            Host.Command(command);
    }

    protected static GameObject Find(string path) => Host.Find(path);
    protected static T Get<T>(string path) where T : class => Host.Find(path).GetComponent<T>();
    protected static bool Shown(string panel) => Get<Animator>("UI/Panels/" + panel).GetBool("show");
    protected static EditScreenUI Screen => Get<EditScreenUI>("UI");
    protected static Lean.Touch.LeanDropDestroy Trash => Get<Lean.Touch.LeanDropDestroy>("UI/Trash");
    protected static string Indicator(string name) => Get<UnityEngine.UI.Image>("UI/XControll/" + name).sprite.name;

    protected void AddSticker() => Do("click UI CloseGroupContent 0", "wait 0.6", "tap UI/Panels/PanelMasks/Row0/Element0", "wait 0.6");
    protected void AddLabel() => Do("tap UI/Panels/PanelOptions/Options9", "wait 0.6");
}
