/*
 * Keeps per-button state for a reward item: the item name the pickers assign, the icon sprite, and
 * a locked or unlocked look.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

public class RewardItemBtn : MonoBehaviour
{
    public Image myIcon;
    public Image lockIcon;
    public Color lockedSaturation;
    public Color unlocked;
    public string ItemName;


    public void SetIcon(Sprite mySprite)
    {
        myIcon.sprite = mySprite;
    }


    public void SetIfLocked(int locked)
    {
        // Only 0 counts as unlocked; any other value shows the lock icon and the locked colour.
        if (locked == 0)
        {
            lockIcon.gameObject.SetActive(false);
            myIcon.color = unlocked;
        }

        else
        {
            lockIcon.gameObject.SetActive(true);
            myIcon.color = lockedSaturation;
        }
    }
}
