/*
 * Carried by the select-player panel; hides that panel once a player is removed.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject selectPlayerPanel;

    public void HideSelectPlayerPanel()
    {
        selectPlayerPanel.SetActive(false);
    }
}
