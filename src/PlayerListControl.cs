/*
 * Fills a scroll list with one button per row of the Players table. It clones a template button
 * that already sits in the list container, activates each clone and fills it through
 * PlayerSelect.SetPlayer. Refreshing destroys every sibling of the template, reads the table again
 * and rebuilds the list, so the template itself is never removed.
 */
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using UnityEngine;

public class PlayerListControl : MonoBehaviour
{
    [SerializeField]
    private GameObject buttonTemplate;

    private List<Player> playerList = new List<Player>();

    void Start()
    {
        readPlayers();
        for (int i = 0; i < playerList.Count; i++)
        {
            GameObject player = Instantiate(buttonTemplate);
            Player playerScript = playerList[i];
            // Clones are activated so they show even when the template itself is kept inactive.
            player.SetActive(true);
            player.GetComponent<PlayerSelect>().SetPlayer(playerScript.Name, playerScript.Gender, playerScript.ID);
            // Passing false keeps the clone's local layout values, so it lines up inside the UI
            // container.
            player.transform.SetParent(buttonTemplate.transform.parent, false);

        }
    }

    public void refreshPlayerList()
    {
        // Counting down keeps the indexes of the children still to be checked unchanged while
        // earlier ones are destroyed.
        for (int i = buttonTemplate.transform.parent.childCount - 1; i >= 0; i--)
            if (buttonTemplate.transform.parent.GetChild(i).gameObject != buttonTemplate)
                Destroy(buttonTemplate.transform.parent.GetChild(i).gameObject);
        readPlayers();
        for (int i = 0; i < playerList.Count; i++)
        {
            GameObject player = Instantiate(buttonTemplate);
            Player playerScript = playerList[i];
            player.SetActive(true);
            player.GetComponent<PlayerSelect>().SetPlayer(playerScript.Name, playerScript.Gender, playerScript.ID);
            player.transform.SetParent(buttonTemplate.transform.parent, false);
        }
    }

    public void readPlayers()
    {
        // Cleared so that each read starts from an empty list and no player appears twice.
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
            // Columns are read by position: id, name, gender, skin, outfit, hair, accessory,
            // matching the Player constructor.
            playerList.Add(new Player(reader.GetInt32(0), reader.GetString(1), reader.GetString(2), reader.GetInt32(3), reader.GetString(4), reader.GetString(5), reader.GetString(6)));
        }

        reader.Close();
        reader = null;
        dbcmd.Dispose();
        dbcmd = null;
        dbconn.Close();
        dbconn = null;

    }
}
