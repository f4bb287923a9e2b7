/*
 * Cycles one image through a sprite list. Update copies options[index] into both images every
 * frame, while Swap and Back move the index.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangingAppearance : MonoBehaviour
{

    public Image part;
    public Sprite[] options;
    public int index;
    public Image outfitDisplay;

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < options.Length; i++)
        {
            if (i == index)
            {
                part.sprite = options[i];
                outfitDisplay.sprite = options[i];
            }
        }

    }

    public void Swap()
    {
        // Swap wraps around: with three options, index 2 goes back to 0.
        if (index < options.Length - 1)
        {
            index++;

        }

        else
        {
            index = 0;
        }
    }

    public void Back()
    {
        // Back wraps around too: index 0 goes to the last option.
        index -= 1;
        if (index < 0)
        {
            index = options.Length - 1;
        }
    }
}
