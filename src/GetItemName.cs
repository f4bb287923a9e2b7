/*
 * Holds an item name in a public field; its Start and Update methods are empty.
 */
using UnityEngine;

public class GetItemName : MonoBehaviour
{

    public string itemName_toUnlock;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
