/*
 * Runs the start menu's buttons: it moves to the next scene in build order, asks the app to quit,
 * and shows or hides the info and settings windows. It can also read every row of the Players
 * table into Player objects and create one prefab entry per player under playerParent, filling
 * each entry's name, gender and id through PlayerSelect.SetPlayer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Data;
using Mono.Data.Sqlite;

public class MainMenu : MonoBehaviour
{
    public GameObject playerPrefab;
    public Transform playerParent;
    public GameObject infoWindow;
    public GameObject settingWindow;

    private List<Player> playerList = new List<Player>();

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartGame()
    {
        // Goes by build order, so the scene after this one must be the next entry in the build
        // list.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void ExitGame()
    {
        Debug.Log("You quit the game.");
        // Another component cancels quit requests, so this call may not close the app.
        Application.Quit();
    }

    public void readPlayers()
    {
        // Emptied first so that reading again does not add the same players twice.
        playerList.Clear();

        string conn = dbAccess.getDBPath("playsenseapp_db.db");
        IDbConnection dbconn = new SqliteConnection(conn);
        dbconn.Open(); //Open connection to the database.
        IDbCommand dbcmd = dbconn.CreateCommand();
        string sqlQuery = "SELECT * FROM Players";
        dbcmd.CommandText = sqlQuery;
        IDataReader reader = dbcmd.ExecuteReader();

        while (reader.Read())
        {
            // Columns are read by position and must follow the Player constructor's order: id,
            // name, gender, skin, outfit, hair, accessory.
            playerList.Add(new Player(reader.GetInt32(0), reader.GetString(1), reader.GetString(2), reader.GetInt32(3), reader.GetString(4), reader.GetString(5), reader.GetString(6)));
        }

        reader.Close();
        reader = null;
        dbcmd.Dispose();
        dbcmd = null;
        dbconn.Close();
        dbconn = null;

    }

    void ShowPlayers()
    {
        // Builds entries from a fresh read each time; entries made by an earlier call are not
        // removed here.
        readPlayers();

        for (int i = 0; i < playerList.Count; i++)
        {
            GameObject player = Instantiate(playerPrefab);
            Player playerScript = playerList[i];
            player.GetComponent<PlayerSelect>().SetPlayer(playerScript.Name, playerScript.Gender, playerScript.ID);
            // Without the worldPositionStays argument Unity keeps the world position, so the entry
            // may need a layout group to place it.
            player.transform.SetParent(playerParent);

        }
    }

    public void ShowInfoWindow() 
    {
         infoWindow.SetActive(true);
    }

    public void closeInfoWindow() 
    {
        infoWindow.SetActive(false);
    }

    public void ShowSettingWindow() 
    {
         settingWindow.SetActive(true);
    }

    public void closeSettingWindow() 
    {
        settingWindow.SetActive(false);
    }

}
