/*
 * Shows the result of a finished conversation exercise set and stores it. Update watches the
 * static RecordingCanvas.finishedSet flag and starts displayStarResult. That coroutine maps
 * RecordingCanvas.playerScore to zero to three stars, writes the result through
 * SetAchievementData, clears the working fields with resetValues, then reveals the stars one at a
 * time and plays a sound. ReadExerciseData fills the selected_set_* fields from Exercise_Sets, and
 * SetAchievementData and saveComment use them as the key for Achievement_Report rows. The
 * remaining methods load other scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Mono.Data.Sqlite;
using System.Data;

public class speechexercise_4 : MonoBehaviour {

	IDataReader reader;
	//UI items
	public GameObject[] resultPanelStars;
	public GameObject rewardBox;
	public GameObject commentAlertBox;
	public Text commentAlertText;
    public Text getScore;
	public Text displayRemark;
    public InputField getComment;

	private int collectedStarsCount = 0;
	private const int MAXIMUM_STARS_COUNT = 3;

	//Variables to store chosen exercise
	private int selected_set_id;
	private string selected_set_name;
	private int selected_star_rating;

	private int star_count;
	private int score;
	private string remark;
	private string time_duration;
    private string set_status;

	public AudioClip StarResult0;
	public AudioClip StarResult1;
	public AudioClip StarResult2;
	public AudioClip StarResult3;
	public AudioSource myaudio;
	public GameObject starContainer;
	public GameObject canvas;

    // Use this for initialization
    void Start () {
		starContainer.SetActive(true);
		displayRemark.gameObject.SetActive(true);
		myaudio = GetComponent<AudioSource>();
        // Cleared on load so a flag left set by an earlier set does not show a result at once.
        RecordingCanvas.finishedSet = false;
    }
	
	// Update is called once per frame
	void Update () {
		// Each branch of displayStarResult clears the flag before its first yield, so the
		// coroutine starts once per finished set rather than every frame.
		if (RecordingCanvas.finishedSet) {
            StartCoroutine (displayStarResult ());
		}
	}

	IEnumerator displayStarResult(){
		int score = RecordingCanvas.playerScore;
		// Bands: 0–2 gives 0 stars, 3–4 gives 1, 5–8 gives 2; any other score, e.g. 9, takes the
		// last branch with 3 stars and a reward.
		if (score >= 0 && score <= 2) {
            set_status = "Completed";
			star_count = 0;
			displayRemark.text = "Better luck next time!";
			RecordingCanvas.finishedSet = false;
			// Must run before resetValues, which clears the set_status this call writes;
			// star_count is not reset and keeps its value.
			SetAchievementData ();
			dbAccess.setSpeechExercise_TotalStars("Conversations", 9f);
			resetValues ();
			yield return new WaitForSeconds (0.9f);
			myaudio.clip = StarResult0;
			myaudio.Play ();

		} else if (score >= 3 && score <= 4) {
            set_status = "Completed";
            star_count = 1;
			displayRemark.text = "Nice try!";
			RecordingCanvas.finishedSet = false;
			SetAchievementData ();
			dbAccess.setSpeechExercise_TotalStars("Conversations", 9f);
            resetValues();
            yield return new WaitForSeconds (0.9f);
			resultPanelStars [0].SetActive (true);
			yield return new WaitForSeconds (0.9f);
			myaudio.clip = StarResult1;
			myaudio.Play ();

        } else if (score >= 5 && score <= 8) {
            set_status = "Completed";
            star_count = 2;
			displayRemark.text = "Good job!";
			RecordingCanvas.finishedSet = false;
			SetAchievementData ();
			dbAccess.setSpeechExercise_TotalStars("Conversations", 9f);
            resetValues();
            yield return new WaitForSeconds (0.9f);
			resultPanelStars [0].SetActive (true);
			yield return new WaitForSeconds (1f);
			resultPanelStars [1].SetActive (true);
			yield return new WaitForSeconds (0.9f);
			myaudio.clip = StarResult2;
			myaudio.Play ();
		} else {
			// Runs before any yield, so the item is unlocked even if the scene is left during the
			// star animation.
			unlockItem();
            set_status = "Unlocked Reward";
			star_count = 3;
			displayRemark.text = "Awesome!";
			RecordingCanvas.finishedSet = false;
			SetAchievementData ();
			dbAccess.setSpeechExercise_TotalStars("Conversations", 9f);
            resetValues();
            yield return new WaitForSeconds (0.9f);
			resultPanelStars [0].SetActive (true);
			yield return new WaitForSeconds (0.9f);
			resultPanelStars [1].SetActive (true);
			yield return new WaitForSeconds (0.9f);
			resultPanelStars [2].SetActive (true);
			yield return new WaitForSeconds (1f);
			myaudio.clip = StarResult3;
			myaudio.Play ();
			yield return new WaitForSeconds (0.6f);
            starContainer.SetActive(false);
			displayRemark.gameObject.SetActive(false);
			rewardBox.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Finds the player by the name chosen in PlayerSelect and unlocks the item name held by the
	/// reward box's GetItemName component.
	/// </summary>
	public void unlockItem(){
		int player_id = dbAccess.getPlayerID(PlayerSelect.plName);

		string itemName_toUnlock = rewardBox.GetComponent<GetItemName>().itemName_toUnlock;
		dbAccess.updateAwardItem_Unlock(player_id, itemName_toUnlock);
	}

	/// <summary>
	/// Updates the Exercise_Sets row's status and rating from star_count and set_status, then
	/// inserts or updates this player's Achievement_Report row for the set. The score comes from
	/// RecordingCanvas, the remark from the on-screen text and the time from timer.
	/// </summary>
	public void SetAchievementData(){

		int player_id = dbAccess.getPlayerID(PlayerSelect.plName);
		int speech_ex_id = dbAccess.getSpeechExerciseID (player_id, "Conversations");
		score = RecordingCanvas.playerScore;
		remark = displayRemark.text;
		time_duration = timer.timer_value;


		//get Selected Exercise Details: set_id, topic_name,player_rating
		ReadExerciseData(player_id, dbAccess.getSpeechExerciseID (player_id, "Conversations"),
			RecordingCanvas.tmp_difficulty, RecordingCanvas.tmp_setno);

		//update exercise data
		dbAccess.updateExerciseSet_Status_Rating(selected_set_id, player_id, star_count, set_status);


		//get selected Exercise Details: set_id, topic_name, player_rating
		ReadExerciseData(player_id, dbAccess.getSpeechExerciseID (player_id, "Conversations"),
		RecordingCanvas.tmp_difficulty, RecordingCanvas.tmp_setno);

		//Check if the set has been attempted before
		IDbConnection dbConnection2 = new SqliteConnection(dbAccess.getDBPath("playsenseapp_db.db"));
		dbConnection2.Open();
		IDbCommand c = dbConnection2.CreateCommand();
		// Player and set ids are ints joined straight into the SQL; the count picks insert or
		// update below.
		c.CommandText = "SELECT count(*) FROM Achievement_Report WHERE player_id =" + player_id
			+ " AND set_id = " + selected_set_id;
        // A count of 0 means no report row exists yet for this player and set.
        int count = System.Convert.ToInt32(c.ExecuteScalar());
        c.Dispose();
		c = null;
		dbConnection2.Close();
		dbConnection2 = null;

		// if set has been attempted then update the data, else insert a new entry into the database
		if(count == 0)
			dbAccess.InsertExerciseResult_Achievement(player_id, speech_ex_id, selected_set_id, selected_set_name, selected_star_rating, score, remark, 1, time_duration);
		else
			dbAccess.updateAchievementData(player_id, selected_set_id, selected_set_name, selected_star_rating, score, remark, time_duration);

	}

	/// <summary>
	/// star_count and collectedStarsCount are not touched here.
	/// </summary>
	public void resetValues(){
		selected_set_id = 0;
		selected_set_name = string.Empty;
		selected_star_rating = 0;

		score = 0;
		remark = string.Empty;
		time_duration = "00:00:00";
        set_status = string.Empty;
	}

	/// <summary>
	/// Depends on ReadExerciseData setting selected_set_id for the current difficulty and set
	/// number before the comment is written.
	/// </summary>
	public void saveComment(){
		//store comment into the database
		int player_id = dbAccess.getPlayerID (PlayerSelect.plName);

		//get player_id & speech_ex_id, & exercise set data
		ReadExerciseData(player_id, dbAccess.getSpeechExerciseID (player_id, "Conversations"),
			RecordingCanvas.tmp_difficulty, RecordingCanvas.tmp_setno);

		dbAccess.updateAchievement_Comment (player_id, selected_set_id, getComment.text);
		commentAlertBox.SetActive (true);
		commentAlertText.text = "Your comment has been saved successfully!";
	}


	/// <summary>
	/// Looks up the set by player, exercise id, difficulty and set number. If several rows match,
	/// the last one read wins; if none match, the selected_* fields keep their previous values.
	/// </summary>
	public void ReadExerciseData(int player_id, int speech_id, string difficulty, int set_no){
		IDbConnection dbConnection = new SqliteConnection (dbAccess.getDBPath ("playsenseapp_db.db"));
		dbConnection.Open ();
		IDbCommand dbCommand  = dbConnection.CreateCommand();
		string sqlQuery = "SELECT set_id, topic_name, player_rating FROM Exercise_Sets where player_id="+player_id + " AND speech_ex_id = " + speech_id + " AND difficulty=@difficulty AND set_no=" + set_no;
		dbCommand.CommandText = sqlQuery;
		IDbDataParameter difficultyParam = dbCommand.CreateParameter();
		difficultyParam.ParameterName = "@difficulty";
		// A null difficulty is bound as an empty string, so it matches only rows with an empty
		// difficulty.
		difficultyParam.Value = difficulty ?? string.Empty;
		dbCommand.Parameters.Add(difficultyParam);
		reader = dbCommand.ExecuteReader();

		while(reader.Read()) {
			selected_set_id = reader.GetInt32(0);
			selected_set_name = reader.GetString(1);
			selected_star_rating = reader.GetInt32(2);
			Debug.Log("Set ID: " + selected_set_id + "  Set Name: " + selected_set_name + "   Star Rating: " + selected_star_rating);
		}
		reader.Close();
		reader = null;
		dbCommand.Dispose();
		dbCommand = null;
		dbConnection.Close();
		dbConnection = null;

	}

    public void BacktoGameMenu()
	{
		SceneManager.LoadScene("Game Menu - Speech Selection");
	}

    public void ProceedToDiffSelection()
    {
        SceneManager.LoadScene("Conversation Exercise");
    }

    /// <summary>
    /// SetNo is static on RecordingCanvas, so the chosen set number carries into the loaded scene.
    /// </summary>
    public void ProceedToEasySet()
    {
        RecordingCanvas.SetNo = 1;
        SceneManager.LoadScene("Polite Greetings");
    }

	public void ProceedToMediumSet()
	{
		RecordingCanvas.SetNo = 2;
		SceneManager.LoadScene("Medium Exercise Set");
	}

	public void ProceedToIntermediateSet()
	{
		RecordingCanvas.SetNo = 3;
		SceneManager.LoadScene("Intermediate Exercise Set");
	}
}
