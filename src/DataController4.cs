/*
 * Keeps an array of exercise sets alive across scene loads and returns one by its 1-based set
 * number, so set 1 gives element 0.
 */
using UnityEngine;

public class DataController4 : MonoBehaviour {

	public ExerciseSetsController[] allExerciseSetsData4;

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad (gameObject);
	}

	public ExerciseSetsController GetCurrentExerciseSetData4(int set_num)
	{
		return allExerciseSetsData4 [set_num - 1];
	}
}
