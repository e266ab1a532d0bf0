using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows an interstitial ad on the way out of the screen, then loads the next scene.
/// </summary>
public class ADS : MonoBehaviour
{
    public void Show(string scene)
    {
        Advertisement.Show();
        SceneManager.LoadScene(scene);
    }

    public void ShowBack(string scene)
    {
        Show(scene);
    }
}
