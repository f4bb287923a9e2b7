/*
 * Draws the selected player's avatar when the scene starts. It first looks the player up by
 * PlayerSelect.plName and loads gender, skin, outfit, hair and accessory into PlayerSelect's
 * static fields, then collects the child objects under three tagged parents, colours the head and
 * neck by skin number and picks a face sprite by gender. Finally it shows one outfit, hair and
 * accessory child each. A child is chosen when its tag equals the stored item name, and it gets
 * the sprite at the same index in the matching array, so child order and sprite array order must
 * agree. The outfit also decides whether the front or back neck piece is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCurrentAvatar : MonoBehaviour
{
    //OBJECTS TO CHANGE
    public GameObject CurrentHair;
    public GameObject CurrentFace;
    public Image HeadObj;
    public Image NeckObj;
    public Image BackNeckObj;

    //FACE IMAGES
    public Sprite girlFace;
    public Sprite boyFace;

    //DEFAULT AVATAR IMAGES
    public Sprite defaultBoy;
    public Sprite defaultGirl;

    //HEAD COLORS
    public Color headColor0;
    public Color headColor1;
    public Color headColor2;
    public Color headColor3;

    //NECK COLORS
    public Color neckColor0;
    public Color neckColor1;
    public Color neckColor2;
    public Color neckColor3;

    //AVATAR ITEMS
    public Sprite[] outfits;
    public Sprite[] hairstyles;
    public Sprite[] accessories;


    public static string item_name;
    public static string item_name_hair;
    public static string item_name_accessory;
    GameObject OutfitParent;
    GameObject[] OutfitChildObjs;

    GameObject HairParent;
    GameObject[] HairChildObjs;

    GameObject AccessoryParent;
    GameObject[] AccessoryChildObjs;

    // Start is called before the first frame update
    void Start()
    {
        // Has to run first: the skin, gender and item checks below read the static fields this
        // call fills.
        getCurrentAvatarDB();
        //Hair items
        HairParent = GameObject.FindGameObjectWithTag("AvatarBody_Menu_Hair");
        int hairCount = HairParent.transform.childCount;
        HairChildObjs = new GameObject[hairCount];
        for (int i = 0; i < hairCount; i++)
        {
            HairChildObjs[i] = HairParent.transform.GetChild(i).gameObject;
        }

        //Outfit items
        OutfitParent = GameObject.FindGameObjectWithTag("AvatarBody_Menu_Outfit");
        GameObject defaults = OutfitParent.transform.GetChild(0).gameObject;
        int outfitCount = OutfitParent.transform.childCount;
        // The array has a fixed size of 12, so it holds at most 12 outfit children.
        OutfitChildObjs = new GameObject[12];
        for (int i = 0; i < outfitCount; i++) {
            OutfitChildObjs[i] = OutfitParent.transform.GetChild(i).gameObject;
        }

        //Accessory items
        AccessoryParent = GameObject.FindGameObjectWithTag("AvatarBody_Menu_Accessory");
        int accessoryCount = AccessoryParent.transform.childCount;
        AccessoryChildObjs = new GameObject[accessoryCount];
        for (int i = 0; i < accessoryCount; i++)
        {
            AccessoryChildObjs[i] = AccessoryParent.transform.GetChild(i).gameObject;
        }

        // Skin 0, 1 and 2 pick their own colours; any other value, such as 3 or -1, falls through
        // to colour set 3.
        if(PlayerSelect.plSkin == 0)
		{
            HeadObj.color = headColor0;
            NeckObj.color = neckColor0;
            BackNeckObj.color = neckColor0;
        } else if(PlayerSelect.plSkin == 1)
		{
            HeadObj.color = headColor1;
            NeckObj.color = neckColor1;
            BackNeckObj.color = neckColor1;
        } else if(PlayerSelect.plSkin == 2)
		{
            HeadObj.color = headColor2;
            NeckObj.color = neckColor2;
            BackNeckObj.color = neckColor2;
        } else
		{
            HeadObj.color = headColor3;
            NeckObj.color = neckColor3;
            BackNeckObj.color = neckColor3;
        }

        if (PlayerSelect.plGender == "girl")
        {
            CurrentFace.GetComponent<Image>().sprite = girlFace;
            // The back neck piece starts hidden for either gender; the outfit display below turns
            // it on when needed.
            BackNeckObj.gameObject.SetActive(false);
        }
        else
        {
            CurrentFace.GetComponent<Image>().sprite = boyFace;
            BackNeckObj.gameObject.SetActive(false);
        }

        displayCurrentOutfit();
        displayCurrentHair();
        displayCurrentAccessory();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Goes through the outfit children in order. The fixed names Item003 and Item004 and the two
    /// default names all match on the first pass (j = 0) and stop the loop, so the other children
    /// keep their current state. For example, Item004 shows child 1 with outfits[1] and the back
    /// neck, and DefaultOutfit_1 shows child 0 with the girl default sprite and the front neck. Any
    /// other name is matched against each child's tag without stopping, so every child that does
    /// not match is hidden.
    /// </summary>
    public void displayCurrentOutfit()
    {

        int outfitCount = OutfitParent.transform.childCount;
        for (int j = 0; j < outfitCount; j++)
        {
            if (PlayerSelect.plOutfit == "Item003")
            {
                OutfitChildObjs[1].SetActive(true);
                OutfitChildObjs[1].GetComponent<Image>().sprite = outfits[0];
                BackNeck();
                break;
            }
            else if (PlayerSelect.plOutfit == "Item004")
            {
                OutfitChildObjs[1].SetActive(true);
                OutfitChildObjs[1].GetComponent<Image>().sprite = outfits[1];
                BackNeck();
                break;
            }
            else if (PlayerSelect.plOutfit == "DefaultOutfit_0")
            {
                OutfitChildObjs[j].SetActive(true);
                OutfitChildObjs[j].GetComponent<Image>().sprite = defaultBoy;
                FrontNeck();
                break;
            }
            else if (PlayerSelect.plOutfit == "DefaultOutfit_1")
            {
                OutfitChildObjs[j].SetActive(true);
                OutfitChildObjs[j].GetComponent<Image>().sprite = defaultGirl;
                FrontNeck();
                break;
            }
            else if (PlayerSelect.plOutfit == OutfitChildObjs[j].tag)
            {
                OutfitChildObjs[j].SetActive(true);
                OutfitChildObjs[j].GetComponent<Image>().sprite = outfits[j];
                // Children 4, 8 and 9 are drawn with the back neck piece; every other tagged
                // outfit uses the front one.
                if (j == 4 || j == 8 || j == 9)
                {
                    BackNeck();
                }
                else
                {
                    FrontNeck();
                }
            }
            else
            {
                OutfitChildObjs[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// As with outfits, the default names match when j is 0. DefaultHair_1 shows child 13 and
    /// DefaultHair_0 shows child 12, so at least 14 hair children are needed. A tag match stops the
    /// loop, so children before the match are hidden and those after it keep their state.
    /// </summary>
    public void displayCurrentHair() {
        int hairCount = HairParent.transform.childCount;
        for (int j = 0; j < hairCount; j++)
        {
            if (PlayerSelect.plHair == "DefaultHair_1")
            {
                HairChildObjs[13].SetActive(true);
                break;
            }
            else if (PlayerSelect.plHair == "DefaultHair_0")
            {
                HairChildObjs[12].SetActive(true);
                break;
            }
            else if (PlayerSelect.plHair == HairChildObjs[j].tag)
            {
                HairChildObjs[j].SetActive(true);
                HairChildObjs[j].GetComponent<Image>().sprite = hairstyles[j];
                break;
            }
            else
            {
                HairChildObjs[j].SetActive(false);
            }
        }
    }

    public void displayCurrentAccessory()
    {

        int accessoryCount = AccessoryParent.transform.childCount;

        for (int j = 0; j < accessoryCount; j++)
        {
            // Shows the None-tagged child but keeps its sprite as it is; without this check the
            // next branch would also match and replace it with accessories[j].
            if (PlayerSelect.plAccessory == "None" && AccessoryChildObjs[j].tag == "None")
            {
                AccessoryChildObjs[j].SetActive(true);
                break;
            }
            else if (PlayerSelect.plAccessory == AccessoryChildObjs[j].tag)
            {
                AccessoryChildObjs[j].SetActive(true);
                AccessoryChildObjs[j].GetComponent<Image>().sprite = accessories[j];
                // Children after the match are not visited and keep their state.
                break;
            }
            else
            {
                AccessoryChildObjs[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only one neck piece is active at a time; BackNeck and FrontNeck each switch on one and
    /// switch off the other.
    /// </summary>
    public void BackNeck()
    {
        BackNeckObj.gameObject.SetActive(true);
        NeckObj.gameObject.SetActive(false);
    }

    public void FrontNeck()
    {
        BackNeckObj.gameObject.SetActive(false);
        NeckObj.gameObject.SetActive(true);
    }

    public void getCurrentAvatarDB()
    {
        // A null name is treated as empty, and single quotes are doubled so the name stays inside
        // the SQL string literal, for example O'Neil becomes O''Neil.
        int id = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");

        // The other columns are read by the id found above, one query per field.
        PlayerSelect.plGender = dbAccess.SelectQueryReturnString("SELECT player_gender FROM Players WHERE player_id = " + id);
        PlayerSelect.plSkin = dbAccess.getPlayerAvatarSkin(id);
        PlayerSelect.plOutfit = dbAccess.SelectQueryReturnString("SELECT avatar_curr_outfit FROM Players WHERE player_id =" + id);
        PlayerSelect.plHair = dbAccess.SelectQueryReturnString("SELECT avatar_curr_hair FROM Players WHERE player_id =" + id);
        PlayerSelect.plAccessory = dbAccess.SelectQueryReturnString("SELECT avatar_curr_accessory FROM Players WHERE player_id =" + id);
    }

}
