using SQLite4Unity3d;
using System.IO;
using UnityEngine;

public class DataService  {

	private SQLiteConnection _connection;

	public DataService(string DatabaseName){

		#if UNITY_EDITOR
		var dbPath = string.Format(@"Assets/StreamingAssets/{0}", DatabaseName); 
		#else
		// check if file exists in Application.persistentDataPath
		var filepath = string.Format("{0}/{1}", Application.persistentDataPath, DatabaseName);

		if (!File.Exists(filepath))
		{
		Debug.Log("Database not in Persistent path");
		// if it doesn't ->
		// open StreamingAssets directory and load the db ->

		var loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + DatabaseName);  // this is the path to your StreamingAssets in android
		while (!loadDb.isDone) { }
		// then save to Application.persistentDataPath
		File.WriteAllBytes(filepath, loadDb.bytes);
		Debug.Log("Database written");
		}

		var dbPath = filepath;
		#endif

		_connection = new SQLiteConnection (dbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);

		Debug.Log ("Final PATH: " + dbPath);
	}

	public void CreateDB(){

		_connection.DropTable<Player> ();
		_connection.CreateTable<Player> ();
	}
}
