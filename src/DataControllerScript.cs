/*
 * Holds two serializable data records and a component that survives scene loads and hands out
 * exercise sets by 1-based number.
 */
using UnityEngine;

[System.Serializable]
public class ChoicesTextData
{
    public string Choice;
}

[System.Serializable]
public class AnswerData
{
    public string answerText;
    public bool isCorrect;
}

public class DataController : MonoBehaviour
{
    public ExerciseSetsController[] allExerciseSetsData;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// set_num starts at 1, so set 3 reads index 2; 0 or a number past the array length throws.
    /// </summary>
    public ExerciseSetsController GetCurrentExerciseSetData(int set_num)
    {
        return allExerciseSetsData[set_num - 1];
    }

    private void Update()
    {
        
    }

}
