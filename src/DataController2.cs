/*
 * Keeps an exercise-set array alive across scene loads and returns one set by 1-based number, so 1
 * gives element 0.
 */
using UnityEngine;

public class DataController2 : MonoBehaviour
{
    public ExerciseSetsController[] allExerciseSetsData2;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public ExerciseSetsController GetCurrentExerciseSetData2(int set_num)
    {
        return allExerciseSetsData2[set_num - 1];
    }

}
