/*
 * Runs the hair picker in the same way as the accessory picker. Start loads the stored hair name
 * into PlayerCurrentAvatar.item_name_hair and pairs each child under the object tagged
 * AvatarBody_Menu_Hair with button child i + 1 under the object tagged HairBtns. Each click goes
 * to selectHair. The choice lives only in the shared field until saveCurrentHair writes it to the
 * player's row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeHair : MonoBehaviour
{
    //Empty panel to disable prevent other button pressing
    public GameObject HairTablePanel;

    //Parent Object of all hair images
    private GameObject HairParent;

    //Array of child objects; each represents a specific hair style
    private GameObject[] HairChildObjs;
    /// <summary>
    /// Although this field is public, Start overwrites it with the object tagged HairBtns, so any
    /// Inspector value is replaced.
    /// </summary>
    public GameObject BtnsParent;
    private GameObject[] hairs_btns;

    public Sprite[] hairImg;
    public string[] itemNames;


    void Start()
    {
        //Get Player ID
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");

        //Set the player's current hair
        PlayerCurrentAvatar.item_name_hair = dbAccess.SelectQueryReturnString("SELECT avatar_curr_hair FROM Players WHERE player_id =" + playerID);

        //Second, Find the Parent Object and Its Children

        //Find Parent Object
        HairParent = GameObject.FindGameObjectWithTag("AvatarBody_Menu_Hair");

        //Get the total child objects of the parent object
        int totalChildObjs = HairParent.transform.childCount;
        HairChildObjs = new GameObject[totalChildObjs];

        //Save each object to an array
        for (int i = 0; i < totalChildObjs; i++)
        {
            HairChildObjs[i] = HairParent.transform.GetChild(i).gameObject;

        }

        //Find the button objects
        hairs_btns = new GameObject[totalChildObjs];
        BtnsParent = GameObject.FindGameObjectWithTag("HairBtns");
        // Button children start at index 1: with four hair children the buttons are children 1 to
        // 4, and itemNames needs four entries.
        for (int i = 0; i < totalChildObjs; i++)
        {
            //Make all available items selectable
            hairs_btns[i] = BtnsParent.transform.GetChild(i + 1).gameObject;

            Button m_button = hairs_btns[i].GetComponent<Button>();
            m_button.GetComponent<RewardItemBtn>().ItemName = itemNames[i];
            //When clicked...
            AddListener(m_button, itemNames[i]);
        }
        HairTablePanel.GetComponent<RewardItemControl>().DisplayLockedItems2();
    }
    private void AddListener(Button b, string id)
    {
        b.onClick.AddListener(() => { selectHair(id); });
    }

    public void openTable()
    {
        // The panel is toggled with SetActive, and Start never closes it, so its state at launch
        // comes from the scene.
        HairTablePanel.SetActive(true);

    }

    public void closeTable()
    {
        HairTablePanel.SetActive(false);
    }

    public void saveCurrentHair()
    {
        string item_name = PlayerCurrentAvatar.item_name_hair;

        //Update Database
        //Get player ID
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");
        // The player id is looked up again by name at save time rather than reused from Start.
        dbAccess.updateAvatarHair(playerID, item_name);
    }

    public void selectHair(string itemid)
    {
        int totalChildObjs = HairParent.transform.childCount;
        //Go through each child object; if itemid == tag, make visible; else, invisible
        for (int i = 0; i < totalChildObjs; i++)
        {
            // A hair child is shown only when its tag equals the clicked name. hairImg[i] is
            // applied by the same index, so the sprites must be ordered like the children.
            if (itemid == HairChildObjs[i].tag)
            {
                HairChildObjs[i].SetActive(true);
                HairChildObjs[i].GetComponent<Image>().sprite = hairImg[i];
                PlayerCurrentAvatar.item_name_hair = HairChildObjs[i].tag;

            }
            else
            {
                HairChildObjs[i].SetActive(false);
            }
        }
    }

}
