/*
 * Builds the accessory picker. Start loads the player's stored accessory name into
 * PlayerCurrentAvatar and pairs each child under the object tagged AvatarBody_Menu_Accessory with
 * a button under the object tagged AccessoryBtns. Clicks only change which image is shown and the
 * shared item_name_accessory value; saveCurrentAccessory writes it to the database. Child i,
 * button child i + 1, ItemNames[i] and accessoriesImg[i] must all describe the same accessory.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeAccessory : MonoBehaviour
{
    //Empty panel to disable prevent other button pressing
    public GameObject AccessoryTablePanel;

    public Sprite[] accessoriesImg;
    public string[] ItemNames;

    //Parent Object of all accessory images
    private GameObject AccessoryParent;

    //Array of child objects; each represents a specific accessory
    private GameObject[] AccessoryChildObjs;
    private GameObject BtnsParent;
    private GameObject[] accessory_btns;


    void Start()
    {
        //First, close the Accessory Table
        closeAccessoryTable();

        //Get Player ID
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");

        //Set the player's current accessory
        PlayerCurrentAvatar.item_name_accessory = dbAccess.SelectQueryReturnString("SELECT avatar_curr_accessory FROM Players WHERE player_id =" + playerID);

        //Second, Find the Parent Object and Its Children

        //Find Parent Object
        AccessoryParent = GameObject.FindGameObjectWithTag("AvatarBody_Menu_Accessory");

        //Get the total child objects of the parent object
        int totalChildObjs = AccessoryParent.transform.childCount;
        AccessoryChildObjs = new GameObject[totalChildObjs];

        //Save each object to an array
        for (int i = 0; i < totalChildObjs; i++)
        {
            AccessoryChildObjs[i] = AccessoryParent.transform.GetChild(i).gameObject;

        }

        //Find the button objects
        accessory_btns = new GameObject[totalChildObjs];
        BtnsParent = GameObject.FindGameObjectWithTag("AccessoryBtns");
        // Child 0 of the button parent is skipped, so the parent needs one more child than there
        // are accessory images. ItemNames needs at least that many entries, or this loop throws an
        // out-of-range exception.
        for (int i = 0; i < totalChildObjs; i++)
        {
            //Make all available items selectable
            accessory_btns[i] = BtnsParent.transform.GetChild(i + 1).gameObject;

            Button m_button = accessory_btns[i].GetComponent<Button>();
            m_button.GetComponent<RewardItemBtn>().ItemName = ItemNames[i];
            //When clicked...
            AddListener(m_button, ItemNames[i]);
        }
        AccessoryTablePanel.GetComponent<RewardItemControl>().DisplayLockedItems2();
    }
    private void AddListener(Button b, string id)
    {
        // Passing the name through this parameter gives each lambda its own value instead of one
        // shared loop variable.
        b.onClick.AddListener(() => { selectAccessory(id); });
    }

    public void selectAccessory(string itemid)
    {
        int totalChildObjs = AccessoryParent.transform.childCount;
        //Go through each child object; if itemid == tag, make visible; else, invisible
        for (int i = 0; i < totalChildObjs; i++)
        {
            // Matching is by GameObject tag, so each accessory child's tag must equal its
            // ItemNames entry. If no tag matches, every accessory is hidden and
            // item_name_accessory keeps its previous value.
            if (itemid == AccessoryChildObjs[i].tag)
            {
                AccessoryChildObjs[i].SetActive(true);
                AccessoryChildObjs[i].GetComponent<Image>().sprite = accessoriesImg[i];
                PlayerCurrentAvatar.item_name_accessory = AccessoryChildObjs[i].tag;

            }
            else
            {
                AccessoryChildObjs[i].SetActive(false);
            }
        }
    }

    public void openAccessoryTable()
    {
        // Scaling to zero and back shows and hides the panel while it stays active, unlike the
        // hair panel, which uses SetActive.
        AccessoryTablePanel.transform.localScale = new Vector3(1, 1, 1);
    }

    public void closeAccessoryTable()
    {
        AccessoryTablePanel.transform.localScale = new Vector3(0, 0, 0);
    }

    public void saveCurrentAccessory()
    {
        string item_name = PlayerCurrentAvatar.item_name_accessory;
        //Update Database
        //Get player ID
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");
        dbAccess.updateAvatarAccessory(playerID, item_name);
    }
}
