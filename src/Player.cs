/*
 * Plain data record for one row of the Players table, used to fill player list entries. Skin is a
 * number that PlayerCurrentAvatar turns into a head and neck colour; outfit, hair and accessory
 * are item names compared against object tags.
 */
using UnityEngine;

public class Player
{
    public Player(int id, string name, string gender, int skin, string outfit, string hair, string accessory)
    {
        Name = name;
        Gender = gender;
        ID = id;
        Skin = skin;
        Outfit = outfit;
        Hair = hair;
        Accessory = accessory;
    }

    public int ID { get; set; }
    public string Name { get; set; }

    public string Gender { get; set; }

    public int Skin { get; set; }

    public string Outfit { get; set; }
    public string Hair { get; set; }

    public string Accessory { get; set; }
}
