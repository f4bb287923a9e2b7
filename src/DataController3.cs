/*
 * Keeps an array of exercise sets alive across scene loads and returns one by its 1-based set
 * number, so set 1 gives element 0.
 */
using UnityEngine;

public class DataController3 : MonoBehaviour {

	public ExerciseSetsController[] allExerciseSetsData3;

	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad (gameObject);
	}

	public ExerciseSetsController GetCurrentExerciseSetData3(int set_num)
	{
		return allExerciseSetsData3 [set_num - 1];
	}
}
