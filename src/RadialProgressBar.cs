/*
 * Animates a round progress bar up to the stored percentage of one speech exercise. speechname
 * picks one of four static percentages, p1 to p4, which are set outside this class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RadialProgressBar : MonoBehaviour
{
    public static int p1;
    public static int p2;
    public static int p3;
    public static int p4;

    public Transform PercentageIndicator;
    public Transform LoadingBar;

    [SerializeField] private float currentAmount;
    [SerializeField] private float speed;

    public float exercise_percentage;
    public string speechname;

    void getPercents()
    {
        // For any other name, exercise_percentage keeps its value from the inspector.
        if (speechname == "Concepts and Vocabulary") {
            exercise_percentage = p1;
        } else if (speechname == "Sequencing") {
            exercise_percentage = p2;
        } else if (speechname == "Storytelling") {
            exercise_percentage = p3;
        } else if (speechname == "Conversations") {
            exercise_percentage = p4;
        }
    }

    private void Update()
    {
        getPercents();

        if (currentAmount < exercise_percentage)
        {
            currentAmount += speed * Time.deltaTime;
            // The label is updated only while counting, and the cast drops the fraction: 44.7
            // shows as "44%".
            PercentageIndicator.GetComponent<Text>().text = ((int)currentAmount).ToString() + "%";
        } else {
        }

        // The fill runs from 0 to 1, so 45 percent gives 0.45.
        LoadingBar.GetComponent<Image>().fillAmount = currentAmount / 100;
    }
}
