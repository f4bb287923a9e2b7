/*
 * The game's database, playsenseapp_db.db in Application.persistentDataPath. getDBPath gives its
 * connection string and makes the file with its tables when it is missing; the other methods read
 * and write players, exercise results and award items, every value as a parameter.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// Each public method opens, uses and closes its own connection through getDBPath, so every call
/// checks for the file again and no connection stays open between calls.
/// </summary>
public static class dbAccess
{
    /// <summary>
    /// The file name that Scalar and Execute pass to getDBPath, under
    /// Application.persistentDataPath.
    /// </summary>
    private const string DB_NAME = "playsenseapp_db.db";

    /// <summary>
    /// All five CREATE TABLE statements go to the database as one command. Achievement_Report and
    /// Award_Items have no key, so the same player and set or item can have several rows, and each
    /// UPDATE below then changes every matching row.
    /// </summary>
    private const string CREATE_TABLES =
        "CREATE TABLE Players(player_id INTEGER PRIMARY KEY AUTOINCREMENT, player_name TEXT, player_gender TEXT, avatar_skin INTEGER, avatar_curr_outfit TEXT, avatar_curr_hair TEXT, avatar_curr_accessory TEXT);" +
        "CREATE TABLE Speech_Exercises(speech_ex_id INTEGER PRIMARY KEY AUTOINCREMENT, player_id INTEGER, speech_name TEXT, total_stars INTEGER);" +
        "CREATE TABLE Exercise_Sets(set_id INTEGER PRIMARY KEY AUTOINCREMENT, player_id INTEGER, speech_ex_id INTEGER, difficulty TEXT, set_no INTEGER, topic_name TEXT, player_rating INTEGER, set_status TEXT);" +
        "CREATE TABLE Achievement_Report(player_id INTEGER, speech_ex_id INTEGER, set_id INTEGER, topic_name TEXT, star_rating INTEGER, score INTEGER, remark TEXT, attempt_count INTEGER, total_duration TEXT, comment TEXT);" +
        "CREATE TABLE Award_Items(player_id INTEGER, item_name TEXT, is_locked INTEGER);";

    public static string getDBPath(string dbName)
    {
        // With a persistentDataPath of /data, filepath is /data/playsenseapp_db.db and the
        // connection string is URI=file:/data/playsenseapp_db.db.
        string filepath = Application.persistentDataPath + "/" + dbName;
        string conn = "URI=file:" + filepath;
        // Tables are made only when the file is absent. A file that already exists is used as it
        // is, whatever tables it holds.
        if (!File.Exists(filepath))
        {
            Run(conn, CREATE_TABLES, false);
        }
        return conn;
    }

    //Runs the SQL with the values as @p0, @p1, ... and gives the first column of the first row
    private static object Run(string conn, string sql, bool scalar, params object[] values)
    {
        IDbConnection dbconn = new SqliteConnection(conn);
        dbconn.Open();
        IDbCommand dbcmd = dbconn.CreateCommand();
        dbcmd.CommandText = sql;
        // Parameters are named by position: values[0] binds @p0, values[1] binds @p1. The SQL may
        // use them in any order, as the UPDATEs below do when they put @p1 before @p0.
        for (int i = 0; i < values.Length; i++)
        {
            IDbDataParameter parameter = dbcmd.CreateParameter();
            parameter.ParameterName = "@p" + i;
            // A null value has to be sent as DBNull.Value to reach SQLite as NULL.
            parameter.Value = values[i] ?? DBNull.Value;
            dbcmd.Parameters.Add(parameter);
        }
        // ExecuteScalar gives the first column of the first row, or null when there is no row.
        // ExecuteNonQuery gives the number of rows changed, boxed.
        object result = scalar ? dbcmd.ExecuteScalar() : dbcmd.ExecuteNonQuery();
        dbcmd.Dispose();
        dbconn.Close();
        // A NULL column and no row both come back as null, so callers test for null only. For
        // example, SUM over no rows yields NULL, which becomes null here.
        return result is DBNull ? null : result;
    }

    private static object Scalar(string sql, params object[] values)
    {
        return Run(getDBPath(DB_NAME), sql, true, values);
    }

    private static void Execute(string sql, params object[] values)
    {
        Run(getDBPath(DB_NAME), sql, false, values);
    }

    /// <summary>
    /// Null becomes 0, and Convert.ToInt32 narrows the 64-bit integer that SQLite returns. Because
    /// AUTOINCREMENT ids start at 1, a result of 0 means no row was found or the column was NULL.
    /// </summary>
    public static int SelectQueryReturnID(string sql, params object[] values)
    {
        return Convert.ToInt32(Scalar(sql, values) ?? 0);
    }

    /// <summary>
    /// Takes SQL without parameters and gives null when there is no row or the value is NULL.
    /// </summary>
    public static string SelectQueryReturnString(string sql)
    {
        object result = Scalar(sql);
        return result == null ? null : result.ToString();
    }

    public static int getPlayerID(string playerName)
    {
        // When several players share a name, the query has no ORDER BY, so it does not fix which
        // of their ids is returned.
        return SelectQueryReturnID("SELECT player_id FROM Players WHERE player_name = @p0", playerName);
    }

    public static int getPlayerAvatarSkin(int playerId)
    {
        return SelectQueryReturnID("SELECT avatar_skin FROM Players WHERE player_id = @p0", playerId);
    }

    public static void updateAvatarSkin(int playerId, int skin)
    {
        // The arguments are passed as (playerId, skin), so @p0 is the player and @p1 the skin, the
        // reverse of their order in the SQL.
        Execute("UPDATE Players SET avatar_skin = @p1 WHERE player_id = @p0", playerId, skin);
    }

    public static void updateAvatarOutfit(int playerId, string itemName)
    {
        Execute("UPDATE Players SET avatar_curr_outfit = @p1 WHERE player_id = @p0", playerId, itemName);
    }

    public static void updateAvatarHair(int playerId, string itemName)
    {
        Execute("UPDATE Players SET avatar_curr_hair = @p1 WHERE player_id = @p0", playerId, itemName);
    }

    public static void updateAvatarAccessory(int playerId, string itemName)
    {
        Execute("UPDATE Players SET avatar_curr_accessory = @p1 WHERE player_id = @p0", playerId, itemName);
    }

    public static void DeletePlayer(int playerId)
    {
        // The table names are joined into the SQL because identifiers can't be parameters. They
        // come only from this fixed array. Each DELETE opens its own connection and runs outside
        // any transaction.
        foreach (string table in new string[] { "Players", "Speech_Exercises", "Exercise_Sets", "Achievement_Report", "Award_Items" })
        {
            Execute("DELETE FROM " + table + " WHERE player_id = @p0", playerId);
        }
    }

    //1 locked, 0 unlocked
    public static int getAwardItemIfLocked(int playerId, string itemName)
    {
        // A missing row also yields 0, so an item with no row reads as unlocked.
        return SelectQueryReturnID("SELECT is_locked FROM Award_Items WHERE player_id = @p0 AND item_name = @p1", playerId, itemName);
    }

    public static void updateAwardItem_Unlock(int playerId, string itemName)
    {
        // This only updates an existing row and never inserts one, so an item without a row stays
        // without one.
        Execute("UPDATE Award_Items SET is_locked = 0 WHERE player_id = @p0 AND item_name = @p1", playerId, itemName);
    }

    public static int getSpeechExerciseID(int playerId, string speechName)
    {
        // Gives 0 when the player has no exercise with that name.
        return SelectQueryReturnID("SELECT speech_ex_id FROM Speech_Exercises WHERE player_id = @p0 AND speech_name = @p1", playerId, speechName);
    }

    public static void updateExerciseSet_Status_Rating(int setId, int playerId, int stars, string status)
    {
        // A row changes only when both set_id and player_id match.
        Execute("UPDATE Exercise_Sets SET player_rating = @p2, set_status = @p3 WHERE set_id = @p0 AND player_id = @p1", setId, playerId, stars, status);
    }

    public static void InsertExerciseResult_Achievement(int playerId, int speechExId, int setId, string setName, int starRating, int score, string remark, int attempts, string duration)
    {
        // The comment column is left NULL here; updateAchievement_Comment fills it later.
        Execute("INSERT INTO Achievement_Report(player_id, speech_ex_id, set_id, topic_name, star_rating, score, remark, attempt_count, total_duration) VALUES(@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
            playerId, speechExId, setId, setName, starRating, score, remark, attempts, duration);
    }

    public static void updateAchievementData(int playerId, int setId, string setName, int starRating, int score, string remark, string duration)
    {
        // attempt_count is increased from its stored value in SQL. A NULL count stays NULL,
        // because NULL + 1 is NULL in SQLite.
        Execute("UPDATE Achievement_Report SET topic_name = @p2, star_rating = @p3, score = @p4, remark = @p5, total_duration = @p6, attempt_count = attempt_count + 1 WHERE player_id = @p0 AND set_id = @p1",
            playerId, setId, setName, starRating, score, remark, duration);
    }

    public static void updateAchievement_Comment(int playerId, int setId, string comment)
    {
        Execute("UPDATE Achievement_Report SET comment = @p2 WHERE player_id = @p0 AND set_id = @p1", playerId, setId, comment);
    }

    //Stores the selected player's stars of one speech exercise and sets its achievement figure
    public static void setSpeechExercise_TotalStars(string speechName, float totalStars)
    {
        // PlayerSelect.plName names the player whose data is read. An unknown name gives id 0,
        // which matches no rows, so the sum is 0.
        int playerId = getPlayerID(PlayerSelect.plName);
        int speechExId = getSpeechExerciseID(playerId, speechName);
        // SUM over no rated sets is NULL, which reaches this line as 0.
        int stars = SelectQueryReturnID("SELECT SUM(player_rating) FROM Exercise_Sets WHERE player_id = @p0 AND speech_ex_id = @p1", playerId, speechExId);
        // total_stars is overwritten with the recomputed sum, not with the totalStars argument.
        Execute("UPDATE Speech_Exercises SET total_stars = @p1 WHERE speech_ex_id = @p0", speechExId, stars);

        // totalStars is a float, so the division is done in floating point and the cast then
        // truncates. For example, 7 stars of 30 gives 700 / 30 = 23.33, which becomes 23.
        int percentage = (int)(stars * 100 / totalStars);
        // A speech name other than these four still has its stars stored, but no RadialProgressBar
        // figure changes.
        if (speechName == "Concepts and Vocabulary")
        {
            RadialProgressBar.p1 = percentage;
        }
        else if (speechName == "Sequencing")
        {
            RadialProgressBar.p2 = percentage;
        }
        else if (speechName == "Storytelling")
        {
            RadialProgressBar.p3 = percentage;
        }
        else if (speechName == "Conversations")
        {
            RadialProgressBar.p4 = percentage;
        }
    }
}
