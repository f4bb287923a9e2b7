/*
 * Drives the outfit picker, which uses a fixed set of twelve outfit children and passes button
 * indices, not names. Start reads the stored outfit name into PlayerCurrentAvatar.item_name
 * without changing which outfit is visible. It then caches children 0 to 11 of the object tagged
 * AvatarBody_Menu_Outfit and wires the buttons under the object tagged OutfitBtns. selectOutfit
 * shows one outfit, sets its sprite and the shared name, and calls PositionNeck so the neck layer
 * fits the outfit. saveCurrentOutfit later writes the shared name to the Players row.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

public class ChangeOutfit : MonoBehaviour
{

    //Empty panel to disable prevent other button pressing
    public GameObject outfitTablePanel;
    public Text alertSetTxt;

    //Parent Object of all outfit images
    private GameObject OutfitParent;
    /// <summary>
    /// Child 0 of the outfit parent is shown only by selectOutfit's fallback branch, for an index
    /// outside 0 to 11.
    /// </summary>
    private GameObject Default_Outfit;
    /// <summary>
    /// Outfit_1 serves both button indices 0 and 1, which differ only in sprite and stored name.
    /// </summary>
    private GameObject Outfit_1;
    private GameObject Outfit_2;
    private GameObject Outfit_3;
    private GameObject Outfit_4;
    private GameObject Outfit_5;
    private GameObject Outfit_6;
    private GameObject Outfit_7;
    private GameObject Outfit_8;
    private GameObject Outfit_9;
    private GameObject Outfit_10;
    private GameObject Outfit_11;


    private GameObject BtnsParent;
    private GameObject[] outfit_btns;

    public Image FrontNeck;
    public Image BackNeck;
    /// <summary>
    /// Holds the index of the last clicked outfit button; selectOutfit sets it just before
    /// PositionNeck reads it.
    /// </summary>
    private int trackOutfit_neck;

    /// <summary>
    /// Indexed by button index, not child index: entries 0 and 1 both go onto Outfit_1, entry 2
    /// onto Outfit_2, and so on.
    /// </summary>
    public Sprite[] outfitsImg;
    /// <summary>
    /// Needs at least twelve entries; entry i is copied into the RewardItemBtn of button child i +
    /// 1.
    /// </summary>
    public string[] itemNames;


    void Start()
    {
        //First, close the Outfit Table
        closeOutfitTable();

        //Get Player ID
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");

        //Set the player's current outfit
        PlayerCurrentAvatar.item_name = dbAccess.SelectQueryReturnString("SELECT avatar_curr_outfit FROM Players WHERE player_id =" + playerID);

        //Second, Find the Parent Object and Its Children

        //Find Parent Object
        OutfitParent = GameObject.FindGameObjectWithTag("AvatarBody_Menu_Outfit");

        //Assign each outfit to an object
        Default_Outfit = OutfitParent.transform.GetChild(0).gameObject;
        // The parent must have at least twelve children or GetChild throws; any children after
        // index 11 are never touched.
        Outfit_1 = OutfitParent.transform.GetChild(1).gameObject;
        Outfit_2 = OutfitParent.transform.GetChild(2).gameObject;
        Outfit_3 = OutfitParent.transform.GetChild(3).gameObject;
        Outfit_4 = OutfitParent.transform.GetChild(4).gameObject;
        Outfit_5 = OutfitParent.transform.GetChild(5).gameObject;
        Outfit_6 = OutfitParent.transform.GetChild(6).gameObject;
        Outfit_7 = OutfitParent.transform.GetChild(7).gameObject;
        Outfit_8 = OutfitParent.transform.GetChild(8).gameObject;
        Outfit_9 = OutfitParent.transform.GetChild(9).gameObject;
        Outfit_10 = OutfitParent.transform.GetChild(10).gameObject;
        Outfit_11 = OutfitParent.transform.GetChild(11).gameObject;


        //Find the button objects
        outfit_btns = new GameObject[12];
        BtnsParent = GameObject.FindGameObjectWithTag("OutfitBtns");
        // Twelve buttons come from children 1 to 12 of the button parent, skipping child 0. Each
        // button passes its loop index, so the third button (child 3) sends 2 to selectOutfit.
        for (int i = 0; i < 12; i++)
        {
            //Make all available items selectable
            outfit_btns[i] = BtnsParent.transform.GetChild(i + 1).gameObject;

            Button m_button = outfit_btns[i].GetComponent<Button>();
            m_button.GetComponent<RewardItemBtn>().ItemName = itemNames[i];
            //When clicked...
            AddListener(m_button, i);
        }
        // This panel calls DisplayLockedItems, while the hair and accessory panels call
        // DisplayLockedItems2.
        outfitTablePanel.GetComponent<RewardItemControl>().DisplayLockedItems();
    }
    private void AddListener(Button b, int id)
    {
        // Passing i through the id parameter fixes each lambda to its own index. A lambda that
        // captured the loop variable directly would see its final value, 12, on every button.
        b.onClick.AddListener(() => { selectOutfit(id); });
    }
    public void openOutfitTable()
    {
        // Scale 1 shows the panel; the object stays active whether it is shown or hidden.
        outfitTablePanel.transform.localScale = new Vector3(1, 1, 1);
    }

    public void closeOutfitTable()
    {
        outfitTablePanel.transform.localScale = new Vector3(0, 0, 0);
    }

    public void selectOutfit(int itemid)
    {
        // The index is stored before PositionNeck runs, because that method reads this field
        // instead of taking a parameter.
        trackOutfit_neck = itemid;
        PositionNeck();

        // Every branch hides all the other outfit children before showing its own, so exactly one
        // outfit is visible afterwards.
        if (itemid == 0 || itemid == 1)
        {
            Outfit_1.SetActive(false);
            Outfit_3.SetActive(false);
            Default_Outfit.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_1.SetActive(true);
            // Indices 0 and 1 share the Outfit_1 object; only the sprite from outfitsImg[0] or
            // outfitsImg[1] tells them apart on screen.
            Outfit_1.GetComponent<Image>().sprite = outfitsImg[itemid];
            // These two indices store fixed names instead of a tag, since the one object they
            // share cannot carry two tags.
            if (itemid == 0)
            {
                PlayerCurrentAvatar.item_name = "Item003";
            }
            else
            {
                PlayerCurrentAvatar.item_name = "Item004";
            }
        }
        else if (itemid == 2)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_2.SetActive(true);
            Outfit_2.GetComponent<Image>().sprite = outfitsImg[itemid];
            // From index 2 on, the stored name is the shown child's tag. Start reads this same
            // field from avatar_curr_outfit, so each tag must match the names kept in that column.
            PlayerCurrentAvatar.item_name = Outfit_2.tag;
        }
        else if (itemid == 3)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_3.SetActive(true);
            Outfit_3.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_3.tag;
        }
        else if (itemid == 4)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_4.SetActive(true);
            Outfit_4.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_4.tag;
        }
        else if (itemid == 5)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_5.SetActive(true);
            Outfit_5.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_5.tag;
        }
        else if (itemid == 6)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_6.SetActive(true);
            Outfit_6.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_6.tag;
        }
        else if (itemid == 7)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_7.SetActive(true);
            Outfit_7.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_7.tag;
        }
        else if (itemid == 8)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_8.SetActive(true);
            Outfit_8.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_8.tag;
        }
        else if (itemid == 9)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_9.SetActive(true);
            Outfit_9.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_9.tag;
        }
        else if (itemid == 10)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_10.SetActive(true);
            Outfit_10.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_10.tag;
        }
        else if (itemid == 11)
        {
            Default_Outfit.SetActive(false);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Outfit_11.SetActive(true);
            Outfit_11.GetComponent<Image>().sprite = outfitsImg[itemid];
            PlayerCurrentAvatar.item_name = Outfit_11.tag;
        }
        else
        {
            // This branch is reached for any index outside 0 to 11. outfitsImg[itemid] below still
            // needs that index to exist, so the array must be longer than twelve for the branch to
            // finish.
            Default_Outfit.SetActive(true);
            Outfit_1.SetActive(false);
            Outfit_2.SetActive(false);
            Outfit_3.SetActive(false);
            Outfit_4.SetActive(false);
            Outfit_5.SetActive(false);
            Outfit_6.SetActive(false);
            Outfit_7.SetActive(false);
            Outfit_8.SetActive(false);
            Outfit_11.SetActive(false);
            Outfit_9.SetActive(false);
            Outfit_10.SetActive(false);
            Default_Outfit.GetComponent<Image>().sprite = outfitsImg[itemid];
            // Only the exact value "boy" gives DefaultOutfit_0; any other value, including null,
            // gives DefaultOutfit_1.
            if (PlayerSelect.plGender == "boy")
            {
                PlayerCurrentAvatar.item_name = "DefaultOutfit_0";
            }
            else {
                PlayerCurrentAvatar.item_name = "DefaultOutfit_1";
            }
        }
    }

    /// <summary>
    /// Shows the back neck for outfit indices 0, 1, 4, 8 and 9, and the front neck for every other
    /// index, including the fallback. For example, index 4 shows BackNeck and index 5 shows
    /// FrontNeck.
    /// </summary>
    public void PositionNeck()
    {
        Debug.Log(trackOutfit_neck);

        if (trackOutfit_neck == 0 || trackOutfit_neck == 1 || trackOutfit_neck == 4 || trackOutfit_neck == 8 || trackOutfit_neck == 9)
        {
            BackNeck.gameObject.SetActive(true);
            FrontNeck.gameObject.SetActive(false);
        }
        else
        {
            BackNeck.gameObject.SetActive(false);
            FrontNeck.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Saves whatever the shared name holds, so if no outfit was clicked it writes back the name
    /// loaded in Start.
    /// </summary>
    public void saveCurrentOutfit()
    {
        string item_name = PlayerCurrentAvatar.item_name;
        //Update Database
        //Get player ID
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");
        // The player id comes from a fresh lookup by name, with apostrophes doubled and a null
        // name treated as empty.
        dbAccess.updateAvatarOutfit(playerID, item_name);
    }
}
