/*
 * Drives one entry in the player list and holds the chosen player's data in static fields that
 * later scenes read. SetPlayer fills the entry's label, icon and id. Selecting loads skin and
 * gender by name, records the name, sets the star totals for the four speech exercises and opens
 * the loading scene with ChangedPlayer set, which then goes on to speech selection. Removing asks
 * for confirmation, and only the yes button deletes the row by id, hides the panel and reloads the
 * start menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerSelect : MonoBehaviour
{
    public GameObject playerWindow;
    public Button selectbtn;
    public Button removebtn;
    public Button yesbtn;
    public GameObject removeAlert;

    public Sprite girlImg;
    public Sprite boyImg;

    [SerializeField] private Text myText;

    [SerializeField] private Image icon;

    public static string plGender;
    public static string plName = null;
    public static int plSkin;
    public static string plOutfit;
    public static string plHair;
    public static string plAccessory;

    public static bool FromStartScene = false;
    private int id;

    public static bool updateAvatar = false;

    // Start is called before the first frame update
    void Start()
    {
        // Clears any confirm action left over from an earlier entry before this entry's buttons
        // are wired.
        yesbtn.onClick.RemoveAllListeners();
        selectbtn.onClick.AddListener(selectExistingPlayer);
        removebtn.onClick.AddListener(RemoveExistingPlayer);
    }

    public void SetPlayer(string textString, string gender, int pid)
    {
        myText.text = textString;

        if (gender == "girl") 
        {
            icon.sprite = girlImg;
        } else 
        {
            icon.sprite = boyImg;
        }
        id = pid;
    }

    public void selectExistingPlayer()
    {
        FromStartScene = true;
        // Must run while myText still holds this entry's name, because both queries look the
        // player up by it.
        setPlayerAvatar();
        plName = myText.text;
        dbAccess.setSpeechExercise_TotalStars("Concepts and Vocabulary", 45f);
        dbAccess.setSpeechExercise_TotalStars("Sequencing", 27f);
        dbAccess.setSpeechExercise_TotalStars("Storytelling", 6f);
        dbAccess.setSpeechExercise_TotalStars("Conversations", 9f);
        // Tells the loading scene which message to show and that it should go on to speech
        // selection once the bar is full.
        loading.ChangedPlayer = true;
        SceneManager.LoadScene("Loading bar");
    }

    public void RemoveExistingPlayer()
    {
        removeAlert.SetActive(true);
        // Cleared again so that repeated remove presses do not stack several delete actions on the
        // same yes button.
        yesbtn.onClick.RemoveAllListeners();
        yesbtn.onClick.AddListener(DeleteUser);
        // Needs a MenuController on playerWindow; listeners run in the order they are added:
        // delete, hide the panel, then close.
        yesbtn.onClick.AddListener(playerWindow.GetComponent<MenuController>().HideSelectPlayerPanel);
        yesbtn.onClick.AddListener(closeAlert);
    }

    public void DeleteUser()
    {
        dbAccess.DeletePlayer(id);
    }

    public void closeAlert()
    {
        removeAlert.SetActive(false);
        // Reloading the start menu rebuilds the list without the removed player.
        SceneManager.LoadScene("Start Menu");
    }

    public void setPlayerAvatar() 
    {
        string safeName = (myText.text ?? "").Replace("'", "''");
        plSkin = dbAccess.getPlayerAvatarSkin(dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + safeName + "'"));
        plGender = dbAccess.SelectQueryReturnString("SELECT player_gender FROM Players WHERE player_name = '" + safeName + "'");
    }
}
