/*
 * Puts a player's name and a gender-based avatar sprite onto two UI objects; any gender other than
 * "girl", null included, shows the boy image.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerScript : MonoBehaviour
{
    public GameObject player;
    public GameObject avatar;

    public Sprite girlAvatarImg;
    public Sprite boyAvatarImg;

    public void SetPlayer(string name, string gender)
    {
        player.GetComponent<Text>().text = name;
        if(gender == "girl") 
        {
            avatar.GetComponent<Image>().sprite = girlAvatarImg;
        } else 
        {
            avatar.GetComponent<Image>().sprite = boyAvatarImg;
        }
        
    }
}
