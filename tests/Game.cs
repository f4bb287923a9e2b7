// Test helper: starts the host on a fresh database folder, answers the loading bar's internet
// check through a proxy on this machine, and reads and fills the database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Mono.Data.Sqlite;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    public static bool Online = true;

    static Game()
    {
        var proxy = new TcpListener(IPAddress.Loopback, 0);
        proxy.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)proxy.LocalEndpoint).Port);
        new Thread(() =>
        {
            while (true)
                using (var client = proxy.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    var request = new List<byte>();
                    while (!request.Skip(Math.Max(0, request.Count - 4)).SequenceEqual("\r\n\r\n"u8.ToArray()))
                        request.Add((byte)stream.ReadByte());
                    stream.Write(System.Text.Encoding.ASCII.GetBytes((Online ? "HTTP/1.1 200 OK" : "HTTP/1.1 502 Bad Gateway") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                }
        }) { IsBackground = true }.Start();
    }

    // A new database folder with the given rows, then the host with the given scene (build
    // index 0 if none).
    public static void Start(string scene = null, string sql = null, bool online = true)
    {
        Online = online;
        loading.ChangedPlayer = loading.NewPlayer = loading.FromExerciseScene = false;
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        if (sql != null)
            Sql(sql);
        Host.Boot(scene);
    }

    // The host's show, a line each.
    public static string[] Shown()
    {
        return Host.Run("show").Split('\n');
    }

    // Runs the host's commands; gives the output of the last one.
    public static string Run(params string[] commands)
    {
        string output = null;
        foreach (string command in commands)
            output = Host.Run(command);
        return output;
    }

    public static string Logged(Action action)
    {
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static void Sql(string sql)
    {
        Query(sql);
    }

    // The first column of each row.
    public static List<object> Query(string sql)
    {
        using (var connection = new SqliteConnection(dbAccess.getDBPath("playsenseapp_db.db")))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            var rows = new List<object>();
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    rows.Add(reader.GetValue(0));
            return rows;
        }
    }
}
