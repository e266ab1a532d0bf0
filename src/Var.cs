using UnityEngine;

/// <summary>
/// Values shared by the scripts of every screen.
/// </summary>
public static class Var
{
    // The camera screen saves the photo here; the share screen reads the result.
    public static string PathPhoto => Application.persistentDataPath + "/photo.jpg";
    public static string PathResult => Application.persistentDataPath + "/result.png";

    public static int SortingMask;
    public static int CurrentElement;
    public static string ModeVideoAds;
    public static int idFilter;
    public static int countRating;

    /// <summary>
    /// Lock state of each content element by id, 0 unlocked and 1 locked, filled by ContentElement.Unlock.
    /// </summary>
    public static int[] CloseElementContent = new int[100];
}
