/*
 * Speech menu scene controller: greets the selected player by name and, from button handlers,
 * records which speech exercise was picked in a static field before loading that exercise's scene
 * by build index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mono.Data.Sqlite;


public class SpeechMenu : MonoBehaviour {
	public Transform nameTextObj;
	private int player_id;
	private string player_name;

	//store selected speech type
	public static int selected_speech_type = 0;

	public Button ConceptMenuBtn;

	// Use this for initialization
	void Start () {
		selected_speech_type = 0;
		nameTextObj.GetComponent<Text> ().text = "Hi, " + PlayerSelect.plName;
	}

	public void Exercise1_Menu()
	{
		selected_speech_type = 1;
		SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
	}

	public void Exercise2_Menu()
	{
		selected_speech_type = 2;
		SceneManager.LoadScene(7);
	}

	public void Exercise3_Menu()
	{
		selected_speech_type = 3;
		SceneManager.LoadScene(9);
	}

	public void Exercise4_Menu()
	{
		selected_speech_type = 4;
		SceneManager.LoadScene(8);
	}

	public void LoadAchievementScene()
	{
		SceneManager.LoadScene(5);
	}

	public void LoadAvatarProfileScene()
	{
		SceneManager.LoadScene(6);
	}
		
	public void StartMenu()
	{
		SceneManager.LoadScene(1);
	}
}
