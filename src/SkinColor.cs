/*
 * Applies one of four skin colours to the avatar's head, neck and back-neck images and saves the
 * choice. Start reads the player's stored skin number into PlayerSelect.plSkin and selectedskin
 * but does not recolour the images. The Color0 to Color3 handlers recolour them and update
 * selectedskin, which saveSkinColor writes to the player's row.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinColor : MonoBehaviour
{

    public Image head;
    public Image neck;
    public Image backneck;
    /// <summary>
    /// Each colour handler sets this together with selectedskin; its default of 2 is not updated
    /// from the database in Start.
    /// </summary>
    public int whatColor = 2;


    public Color headColor0;
    public Color headColor1;
    public Color headColor2;
    public Color headColor3;

    public Color neckColor0;
    public Color neckColor1;
    public Color neckColor2;
    public Color neckColor3;

    private int selectedskin;

    public Button skinButton;

    public GameObject skinTablePanel;
    // Start is called before the first frame update
    void Start()
    {
        // A null player name becomes empty and apostrophes are doubled so the name stays inside
        // the SQL string literal. The same lookup runs again in saveSkinColor.
        int playerID = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");
        PlayerSelect.plSkin = dbAccess.getPlayerAvatarSkin(playerID);
        selectedskin = PlayerSelect.plSkin;
    }

    public void Color0()
    {
        whatColor = 0;
        selectedskin = 0;
        head.color = headColor0;
        neck.color = neckColor0;
        // The back neck takes the neck colour, so it matches whichever neck layer PositionNeck
        // shows.
        backneck.color = neckColor0;

    }
    public void Color1()
    {
        whatColor = 1;
        selectedskin = 1;
        head.color = headColor1;
        neck.color = neckColor1;
        backneck.color = neckColor1;

    }
    public void Color2()
    {
        whatColor = 2;
        selectedskin = 2;
        head.color = headColor2;
        neck.color = neckColor2;
        backneck.color = neckColor2;

    }

    public void Color3()
    {
        whatColor = 3;
        selectedskin = 3;
        head.color = headColor3;
        neck.color = neckColor3;
        backneck.color = neckColor3;

    }

    public void saveSkinColor()
    {
        //update the skin in database
        dbAccess.updateAvatarSkin(dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'"), selectedskin);

    }

    public void openSkinTab()
    {
        skinTablePanel.SetActive(true);

    }

    public void closeSkinTab()
    {
        skinTablePanel.SetActive(false);

    }
}
