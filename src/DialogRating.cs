/*
 * Runs a star rating dialog. Pressing a star highlights it, while low ratings hide the stars and
 * switch the dialog to a comment form. High ratings open the store page and show a thanks dialog.
 * Cancel, send and high ratings fire the close animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogRating : MonoBehaviour
{
    public Image[] Star;
    public Sprite[] StarOn;
    public Sprite StarDefault;
    public GameObject ButtonSend;
    public Text DialogText;
    public InputField CommentUser;
    public GameObject DialThanks;

    public void onTouchDownStar1(int star)
    {
        foreach (var star_i in Star)
        {
            star_i.sprite = StarDefault;
        }
        // Indices are zero based and the sprite depends on the chosen rating: star 2 sets Star[0]
        // through Star[2] to StarOn[2].
        for (int i = 0; i <= star; i++)
        {
            Star[i].sprite = StarOn[star];
        }
    }

    public void onTouchUpStar123()
    {
        foreach (var star_i in Star)
        {
            star_i.gameObject.SetActive(false);
        }
        FindObjectOfType<SoundBar>().Click.Play();
        ButtonSend.SetActive(true);
        DialogText.text = Localizator.GetTextValue("ask_comment");
        CommentUser.gameObject.SetActive(true);
    }

    public void onTouchUpStar45()
    {
        FindObjectOfType<SoundBar>().Click.Play();
        GetComponent<Animator>().SetTrigger("close");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ratedapp");
        Instantiate(DialThanks, GameObject.Find("UI").transform);
    }

    public void onClickCancel()
    {
        FindObjectOfType<SoundBar>().Click.Play();
        // Stored as -1 in both Var and PlayerPrefs, so the value outlives the session.
        Var.countRating = -1;
        PlayerPrefs.SetInt("countRating", -1);
        GetComponent<Animator>().SetTrigger("close");
    }

    public void onClickSend()
    {
        FindObjectOfType<SoundBar>().Click.Play();
        GetComponent<Animator>().SetTrigger("close");
        Instantiate(DialThanks, GameObject.Find("UI").transform);
    }

    public void DestroyDialog()
    {
        // The close trigger only starts the animation; this removes the dialog object itself.
        Destroy(gameObject);
    }
}
