/*
 * Shows the result of a finished speech set and records it in the local SQLite database. Update
 * polls the static RecordingCanvas.finishedSet flag. When the flag is set, displayStarResult picks
 * a star band from RecordingCanvas.playerScore, SetAchievementData writes the Exercise_Sets and
 * Achievement_Report rows, and resetValues clears the per-set fields. ReadExerciseData fills the
 * selected_set_* fields that both the save step and saveComment need before they call dbAccess.
 * The remaining public methods are UI handlers that set RecordingCanvas.SetNo and load another
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using System.Data;
using System;

public class speechexercise_1 : MonoBehaviour
{
	/// <summary>
	/// Holds an open reader only while ReadExerciseData runs; that method sets it back to null
	/// before returning.
	/// </summary>
	IDataReader reader;
	public GameObject[] resultPanelStars;
	public GameObject rewardBox, commentAlertBox;
	public Text commentAlertText;
	public Text getScore, displayRemark;
	public InputField getComment;	

	/// <summary>
	/// Number of stars StarCollected has shown so far; ResetStars sets it to 0, and the guard in
	/// StarCollected keeps it at most MAXIMUM_STARS_COUNT.
	/// </summary>
	private int collectedStarsCount = 0;
	private const int MAXIMUM_STARS_COUNT = 3;

	//To store for input into Achievement_Report DB
	private int selected_set_id;
	/// <summary>
	/// selected_set_id and the two fields below are filled by ReadExerciseData from the
	/// Exercise_Sets row of the current set, and cleared by resetValues.
	/// </summary>
	private string selected_set_name;
	private int selected_star_rating;

	//for input to Achievement DB
	private int star_count;
	private int score;
	private string remark;
	/// <summary>
	/// Copied as a string from timer.timer_value; resetValues sets it to "00:00:00".
	/// </summary>
	private string time_duration;
	/// <summary>
	/// Written by displayStarResult before its first wait: "Completed" for zero to two stars,
	/// "Unlocked Reward" for three.
	/// </summary>
	private string set_status;

	public AudioClip StarResult0, StarResult1, StarResult2, StarResult3;
	public AudioSource myaudio;

	public GameObject canvas, starContainer;

	void Start()
	{
		myaudio = GetComponent<AudioSource>();

		starContainer.SetActive(true);
		displayRemark.gameObject.SetActive(true);
	}

	void Update()
	{
		//Get the set status from RecordingCanvas Script to determine whether to show reward box or display star
		if (RecordingCanvas.finishedSet == true)
		{
                        // Stops the recording canvas's audio before the result sounds play.
                        canvas.GetComponent<RecordingCanvas>().myaudio.Pause();                        
			// StartCoroutine runs displayStarResult up to its first WaitForSeconds at once, so
			// set_status, star_count and the remark text are already set when SetAchievementData
			// reads them two lines later; in the three-star case unlockItem has also already run.
			StartCoroutine(displayStarResult());
			// Clearing the static flag right away keeps the next frame from starting the result
			// display and the database writes a second time.
			RecordingCanvas.finishedSet = false;
			SetAchievementData();
                        dbAccess.setSpeechExercise_TotalStars ("Concepts and Vocabulary", 45f);
                        // Runs after the save so the cleared fields are not written; saveComment
                        // therefore has to re-read the set instead of relying on selected_set_id.
                        resetValues();
                }	
	}

	public void BacktoGameMenu()
	{
		Scene currentScene = SceneManager.GetActiveScene();
		int currentScene_index = currentScene.buildIndex;
		// Goes to the scene one build index earlier, e.g. from index 5 to index 4, so it depends
		// on the build order.
		SceneManager.LoadScene(currentScene_index - 1);
	}

	public void BacktoLevelSet()
	{		
		SceneManager.LoadScene("ET1 Easy Set Selection");
	}

	public void BacktoDifficulty()
	{
		SceneManager.LoadScene("Speech Exercise Type 1");
	}

	public void ProceedLevelSet()
	{
		// SetNo is static on RecordingCanvas, so the value survives the scene load; these handlers
		// use 0 for the set-selection scenes and 1 to 15 for the individual sets below.
		RecordingCanvas.SetNo = 0;
		SceneManager.LoadScene("ET1 Easy Set Selection");
	}

    public void ProceedMediumLevelSet()
    {
        RecordingCanvas.SetNo = 0;
        SceneManager.LoadScene("ET1 Medium Set Selection");
    }

    public void ProceedIntermediateLevelSet()
    {
        RecordingCanvas.SetNo = 0;
        SceneManager.LoadScene("ET1 Intermediate Set Selection");
    }

    public void ProceedSet1()
	{
		RecordingCanvas.SetNo = 1;
		SceneManager.LoadScene("ET1 Easy - Set 1");
	}

	public void ProceedSet2()
	{
		RecordingCanvas.SetNo = 2;
		SceneManager.LoadScene("ET1 Easy - Set 2");
	}

	public void ProceedSet3()
	{
		RecordingCanvas.SetNo = 3;
		SceneManager.LoadScene("ET1 Easy - Set 3");
	}

	public void ProceedSet4()
	{
		RecordingCanvas.SetNo = 4;
		SceneManager.LoadScene("ET1 Easy - Set 4");
	}

	public void ProceedSet5()
	{
		RecordingCanvas.SetNo = 5;
		SceneManager.LoadScene("ET1 Easy - Set 5");
	}

	public void ProceedSet6()
	{
		RecordingCanvas.SetNo = 6;
		SceneManager.LoadScene("ET1 Medium - Set 6");
	}

	public void ProceedSet7()
	{
		RecordingCanvas.SetNo = 7;
		SceneManager.LoadScene("ET1 Medium - Set 7");
	}

	public void ProceedSet8()
	{
		RecordingCanvas.SetNo = 8;
		SceneManager.LoadScene("ET1 Medium - Set 8");
	}

	public void ProceedSet9()
	{
		RecordingCanvas.SetNo = 9;
		SceneManager.LoadScene("ET1 Medium - Set 9");
	}

	public void ProceedSet10()
	{
		RecordingCanvas.SetNo = 10;
		SceneManager.LoadScene("ET1 Medium - Set 10");
	}

	public void ProceedSet11()
	{
		RecordingCanvas.SetNo = 11;
		SceneManager.LoadScene("ET1 Intermediate - Set 11");
	}

	public void ProceedSet12()
	{
		RecordingCanvas.SetNo = 12;
		SceneManager.LoadScene("ET1 Intermediate - Set 12");
	}

	public void ProceedSet13()
	{
		RecordingCanvas.SetNo = 13;
		SceneManager.LoadScene("ET1 Intermediate - Set 13");
	}

	public void ProceedSet14()
	{
		RecordingCanvas.SetNo = 14;
		SceneManager.LoadScene("ET1 Intermediate - Set 14");
	}

	public void ProceedSet15()
	{
		RecordingCanvas.SetNo = 15;
		SceneManager.LoadScene("ET1 Intermediate - Set 15");
	}

	public void ResetStars()
	{
		//Hide the stars showed in result panel
		collectedStarsCount = 0;

		// Touches indexes 0 to 2 of resultPanelStars, so the array needs at least three entries.
		for (int i = 0; i < MAXIMUM_STARS_COUNT; i++)
			resultPanelStars[i].SetActive(false);
	}

	public void StarCollected()
	{
		//Show the stars earned in result panel
		if (collectedStarsCount > (MAXIMUM_STARS_COUNT - 1))
			return;

		// Shows the next star in order; the guard above returns once three are shown, so a fourth
		// call changes nothing.
		resultPanelStars[collectedStarsCount].SetActive(true);
		collectedStarsCount++;
	}

	/* To determine the whether player wins a reward or 
	* what is the star result that player receives. */	
	IEnumerator displayStarResult()
	{
		// The local score hides the field of the same name. Bands are 0–2 for zero stars, 3–4 for
		// one, 5–8 for two, and three for any other score, such as 9 or more. For example, a score
		// of 6 sets star_count to 2, writes "Good job!", shows star 0 and then star 1 about a
		// second apart, and then plays StarResult2.
		int score = RecordingCanvas.playerScore;
		if (score >= 0 && score <= 2)
		{
			// 0 stars
			set_status = "Completed"; //set set_status
			star_count = 0; //set star_count
			displayRemark.text = "Better luck next time!";
			yield return new WaitForSeconds(0.9f);
			myaudio.clip = StarResult0;
			myaudio.Play();
		}
		else if (score >= 3 && score <= 4)
		{
			//1 star
			set_status = "Completed"; //set set_status
			star_count = 1; //set star_count
			displayRemark.text = "Nice try!";
			yield return new WaitForSeconds(0.9f);
			resultPanelStars[0].SetActive(true);
			yield return new WaitForSeconds(0.9f);
			myaudio.clip = StarResult1;
			myaudio.Play();
		}
		else if (score >= 5 && score <= 8)
		{
			//2 star
			set_status = "Completed"; //set set_status
			star_count = 2; //set star_count
			displayRemark.text = "Good job!";
			yield return new WaitForSeconds(0.9f);
			resultPanelStars[0].SetActive(true);
			yield return new WaitForSeconds(1.0f);
			resultPanelStars[1].SetActive(true);
			yield return new WaitForSeconds(0.9f);
			myaudio.clip = StarResult2;
			myaudio.Play();
		}
		else
		{
			//3 stars
			unlockItem(); //unlock 1 item in awards db for every 3 stars	
			set_status = "Unlocked Reward"; //set set_status
			star_count = 3; //set star_count
			displayRemark.text = "Awesome!";
			yield return new WaitForSeconds(0.9f);
			resultPanelStars[0].SetActive(true);
			yield return new WaitForSeconds(0.9f);
			resultPanelStars[1].SetActive(true);
			yield return new WaitForSeconds(0.9f);
			resultPanelStars[2].SetActive(true);
			yield return new WaitForSeconds(1.0f);
			myaudio.clip = StarResult3;
			myaudio.Play();
			yield return new WaitForSeconds(0.6f);
			// Only the three-star path swaps the star display for the reward box, 4.3 seconds
			// after the coroutine starts (0.9 + 0.9 + 0.9 + 1.0 + 0.6).
			starContainer.SetActive(false);
			displayRemark.gameObject.SetActive(false);
			rewardBox.SetActive(true);
		}
	}

	public void unlockItem()
	{
		//unlock 1 item for every 3 stars earned
		int player_id = dbAccess.getPlayerID(PlayerSelect.plName);
		// The item name comes from the GetItemName component on rewardBox, so the reward box
		// object decides which award is unlocked.
		string item_to_unlock = rewardBox.GetComponent<GetItemName>().itemName_toUnlock;
		dbAccess.updateAwardItem_Unlock(player_id, item_to_unlock);
	}

	public void SetAchievementData()
	{
		int player_id = dbAccess.getPlayerID(PlayerSelect.plName);
		// This id is used only when a new Achievement_Report row is inserted.
		int speech_exer_type_id = dbAccess.getSpeechExerciseID(player_id, "Concepts and Vocabulary");

		//Data to store in Achievement DB
		score = RecordingCanvas.playerScore;
		// Reads the remark text that displayStarResult has just set, which is why the coroutine
		// must be started before this method is called.
		remark = displayRemark.text;
		time_duration = timer.timer_value; //get timer value from timer script

		//Get the following exercise data from Exercise Set Table
		ReadExerciseData(player_id, 
                                dbAccess.getSpeechExerciseID (player_id, "Concepts and Vocabulary"), 
                                RecordingCanvas.tmp_difficulty, 
                                RecordingCanvas.tmp_setno);

		//Update Exercise Set Table
		dbAccess.updateExerciseSet_Status_Rating(selected_set_id, player_id, star_count, set_status);

		//Get the following exercise data from Exercise Set Table
		ReadExerciseData(player_id, 
                                dbAccess.getSpeechExerciseID (player_id, "Concepts and Vocabulary"), 
                                RecordingCanvas.tmp_difficulty, 
                                RecordingCanvas.tmp_setno);

		//Check for data existence in Achievement Report Table
		IDbConnection connection;
		// The second ReadExerciseData above runs after the Exercise_Sets update, so the selected_*
		// fields match the row as it now stands before they go into Achievement_Report. This count
		// opens its own short-lived connection.
		connection = new SqliteConnection(dbAccess.getDBPath("playsenseapp_db.db"));
		connection.Open();
		IDbCommand cmnd_read = connection.CreateCommand();
		cmnd_read.CommandText = "SELECT count(*) FROM Achievement_Report WHERE player_id = @player_id AND set_id = @set_id";
		AddParameter(cmnd_read, "@player_id", player_id);
		AddParameter(cmnd_read, "@set_id", selected_set_id);
		// Zero means this player has no report row for the set yet, which leads to an insert with
		// attempt count 1; any other count leads to an update.
		int recordcount = Convert.ToInt32(cmnd_read.ExecuteScalar());
		cmnd_read.Dispose();
		cmnd_read = null;
		connection.Close();
		connection = null;

		//if recordcount == 0, then perform insert
		if (recordcount == 0)
		{
			//create a new set
			//set attempt_count = 1, so that nxt time onwards can update existing record
			//based on the update sql statement

			dbAccess.InsertExerciseResult_Achievement(player_id, speech_exer_type_id, selected_set_id,
			selected_set_name,
			selected_star_rating, score, remark, 1, time_duration);
		}

		else //perform update to achievement_report table
		{
			// update score, rating, remark, attempt, total_duration in achievement_report table
			dbAccess.updateAchievementData(player_id, selected_set_id, selected_set_name, selected_star_rating, score, remark, time_duration);
		}
	}

	public void resetValues()
	{
		// star_count is not among the cleared fields; displayStarResult writes it again on the
		// next finished set.
		selected_set_id = 0;
		selected_set_name = string.Empty;
		selected_star_rating = 0;
		score = 0;
		remark = string.Empty;
		time_duration = "00:00:00";
		set_status = string.Empty;
	}

	public void saveComment()
	{
		// The set has to be looked up again here, because resetValues cleared selected_set_id
		// right after the results were saved.
		int player_id = dbAccess.getPlayerID(PlayerSelect.plName);

		//Get the following exercise data from Exercise Set Table
		ReadExerciseData(player_id,
				dbAccess.getSpeechExerciseID(player_id, "Concepts and Vocabulary"),
				RecordingCanvas.tmp_difficulty,
				RecordingCanvas.tmp_setno);

		dbAccess.updateAchievement_Comment(player_id, selected_set_id, getComment.text);
		commentAlertBox.SetActive(true);
		commentAlertText.text = "Your comment has been saved successfully!";
	}

	// to read the exercise set_id, topic_name, player_rating
	public void ReadExerciseData(int player_id, int speech_id, string difficulty, int set_no)
	{
		IDbConnection connection;
		connection = new SqliteConnection(dbAccess.getDBPath("playsenseapp_db.db"));
		//Opens the database connection
		connection.Open();
		IDbCommand cmnd_read = connection.CreateCommand();

		// Values are bound as parameters rather than concatenated into the SQL text.
		string query = "SELECT set_id, topic_name, player_rating FROM Exercise_Sets where player_id=@player_id" +
			" AND speech_ex_id = @speech_id" +
			" AND difficulty=@difficulty" +
			" AND set_no=@set_no";

		cmnd_read.CommandText = query;
		AddParameter(cmnd_read, "@player_id", player_id);
		AddParameter(cmnd_read, "@speech_id", speech_id);
		AddParameter(cmnd_read, "@difficulty", difficulty);
		AddParameter(cmnd_read, "@set_no", set_no);
		reader = cmnd_read.ExecuteReader();

		// Each matching row overwrites the fields, so with several matches the last row wins; with
		// no match the fields keep their earlier values, which are 0 and empty after resetValues.
		while (reader.Read())
		{
			selected_set_id = reader.GetInt32(0);
			selected_set_name = reader.GetString(1);
			selected_star_rating = reader.GetInt32(2);
			Debug.Log("Set ID: " + selected_set_id +
				"  Set Name: " + selected_set_name +
				"   Star Rating: " + selected_star_rating);
		}

		// The reader, the command and the connection are closed in that order; the reader is
		// closed before its connection.
		reader.Close();
		reader = null;

		cmnd_read.Dispose();
		cmnd_read = null;

		connection.Close();
		connection = null;
	}

	private static void AddParameter(IDbCommand command, string name, object value)
	{
		IDbDataParameter parameter = command.CreateParameter();
		parameter.ParameterName = name;
		// A null value is sent as DBNull.Value, so the database receives SQL NULL rather than an
		// unset parameter.
		parameter.Value = value ?? DBNull.Value;
		command.Parameters.Add(parameter);
	}
}
