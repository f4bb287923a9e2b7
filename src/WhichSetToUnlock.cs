/*
 * Shows an alert box with a given message; setTypeSet writes the text before activating the box,
 * so the box appears already filled in.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhichSetToUnlock : MonoBehaviour
{

    public GameObject alertMsgBox;
    public Text typesetText;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setTypeSet(string alert)
    {
        typesetText.text = alert;
        alertMsgBox.gameObject.SetActive(true);

    }
}
