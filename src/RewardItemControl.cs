/*
 * Builds a grid of reward buttons from serialized icon sprites, then marks each button locked or
 * unlocked from database lookups for the current player. Start wraps each sprite in a RewardItem,
 * and GenerateButtons clones the template once per item under the template's parent. Both display
 * methods walk the grid's children from index 1 upward, look up the player's id and each item's
 * lock flag, and set the button's state. The buttons must exist before either display method runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RewardItemControl : MonoBehaviour
{
    public class RewardItem
    {
        public Sprite iconSprite;
    }

    private List<RewardItem> rewardList;

    [SerializeField]
    private GameObject buttonTemplate;
    [SerializeField]
    private GridLayoutGroup gridGroup;
    [SerializeField]
    private Sprite[] iconSprites;
    [SerializeField]
    private string[] alert;

    private void Start()
    {
        
        rewardList = new List<RewardItem>();
        // Walks every sprite in order, so an empty array yields no items and no buttons.
        for (int i = 1; i <= iconSprites.Length; i++)
        {
            RewardItem rewardItem = new RewardItem();
            rewardItem.iconSprite = iconSprites[i - 1];

            rewardList.Add(rewardItem);
        }
        GenerateButtons();
        
    }
    public void GenerateButtons()
    {
        foreach (RewardItem rewardItem in rewardList)
        {
             
            GameObject newButton = Instantiate(buttonTemplate);
            newButton.SetActive(true);
            newButton.GetComponent<RewardItemBtn>().SetIcon(rewardItem.iconSprite);
            // Passing false keeps the clone's local transform values instead of its world
            // position.
            newButton.transform.SetParent(buttonTemplate.transform.parent, false);
        }
    }

    public void DisplayLockedItems()
    {
        int childCount = gridGroup.transform.childCount;
        GameObject[] Locked = new GameObject[childCount];
        int plId;
        int awItemIfLocked;

        // With 5 children, i runs 0 to 3 and reaches children 1 to 4, so child 0 is skipped.
        for (int i = 0; i < childCount-1; i++)
        {
            Locked[i] = gridGroup.transform.GetChild(i + 1).gameObject;
            // A null name becomes empty, and single quotes are doubled before the name goes into
            // the query text.
            plId = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");
            awItemIfLocked = dbAccess.getAwardItemIfLocked(plId, Locked[i].GetComponent<RewardItemBtn>().ItemName);
            Locked[i].GetComponent<RewardItemBtn>().SetIfLocked(awItemIfLocked);

            // Only a flag of 1 disables the button; any other value enables it.
            if (awItemIfLocked == 1)
            {
                Locked[i].GetComponent<Button>().interactable = false;

            }
            else
            {
                Locked[i].GetComponent<Button>().interactable = true;
            }
        }
    }
    public void DisplayLockedItems2()
    {
        // With 5 children this gives 4 iterations over children 1 to 4, the same range as
        // DisplayLockedItems.
        int childCount = gridGroup.transform.childCount - 1;
        GameObject[] Locked2 = new GameObject[childCount];
        int plId;
        int awItemIfLocked;

        for (int i = 0; i < childCount; i++)
        {
            Locked2[i] = gridGroup.transform.GetChild(i + 1).gameObject;
            
            plId = dbAccess.SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = '" + (PlayerSelect.plName ?? "").Replace("'", "''") + "'");
            awItemIfLocked = dbAccess.getAwardItemIfLocked(plId, Locked2[i].GetComponent<RewardItemBtn>().ItemName);
            Locked2[i].GetComponent<RewardItemBtn>().SetIfLocked(awItemIfLocked);

            if (awItemIfLocked == 1)
            {
                Locked2[i].GetComponent<Button>().interactable = false;
                
            }
            else
            {
                Locked2[i].GetComponent<Button>().interactable = true;
                
            }
        }
    }
}
