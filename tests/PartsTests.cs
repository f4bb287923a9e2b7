/*
 * Tests each game part on its own, driving scenes and the database through the Game helpers and
 * asserting on the shown text, the SQL tables or the component fields. Tests that change the
 * screen size or the data paths set them before building the part they check.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
    /// <summary>
    /// Returns the camera line shown on the Start Menu at the given screen size; the finally block
    /// restores 1920x1080 even when Single throws, so later tests see the default size.
    /// </summary>
    static string CameraAt(int width, int height)
    {
        (Screen.width, Screen.height) = (width, height);
        try
        {
            Game.Start("Start Menu");
            return Game.Shown().Single(l => l.StartsWith("Main Camera: "));
        }
        finally
        {
            (Screen.width, Screen.height) = (1920, 1080);
        }
    }

    [Fact]
    public void CameraKeepsACentred16To9ViewWithBars()
    {
        // At 1024x768 a full-width 16:9 view is 576 pixels tall, and 576/768 = 0.750, leaving bars
        // of (1 - 0.750) / 2 = 0.125 above and below.
        Assert.Equal("Main Camera: camera (x:0.000, y:0.125, width:1.000, height:0.750)", CameraAt(1024, 768));
        // At 2520x1080 a full-height 16:9 view is 1920 pixels wide, and 1920/2520 ≈ 0.762, leaving
        // side bars of about 0.119 each.
        Assert.Equal("Main Camera: camera (x:0.119, y:0.000, width:0.762, height:1.000)", CameraAt(2520, 1080));
    }

    static string[] Columns(string table)
    {
        return Game.Query("SELECT name FROM pragma_table_info('" + table + "')").Cast<string>().ToArray();
    }

    [Fact]
    public void DataServiceMakesThePlayerTableAnew()
    {
        // The old Player table has only a Name column and one row, so the later checks show that
        // CreateDB replaced it rather than keeping it.
        Game.Start(sql: "CREATE TABLE Player(Name TEXT); INSERT INTO Player VALUES ('old');");
        new DataService("playsenseapp_db.db").CreateDB();
        Assert.Equal(new[] { "ID", "Name", "Gender", "Skin", "Outfit", "Hair", "Accessory" }, Columns("Player"));
        Assert.Empty(Game.Query("SELECT * FROM Player"));
        // A non-empty column list proves that the Players table exists.
        Assert.NotEmpty(Columns("Players"));
    }

    [Fact]
    public void DataServiceCopiesAMissingDatabaseFromTheGamesArchive()
    {
        // Starting the game writes a database with a marker table to the current
        // persistentDataPath, and that file is then zipped under assets/.
        Game.Start(sql: "CREATE TABLE Shipped(x);");
        string archive = Path.Combine(Directory.CreateTempSubdirectory("archive").FullName, "game.apk");
        using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            zip.CreateEntryFromFile(Path.Combine(Application.persistentDataPath, "playsenseapp_db.db"), "assets/playsenseapp_db.db");
        Application.dataPath = archive;
        // The new persistent directory is empty, so CreateDB has to extract the database from the
        // archive at dataPath.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;

        new DataService("playsenseapp_db.db").CreateDB();
        // The Shipped table can only come from the archived copy, while Player shows that CreateDB
        // still set up its own tables afterwards.
        Assert.NotEmpty(Columns("Shipped"));
        Assert.NotEmpty(Columns("Player"));
    }

    [Fact]
    public void PlayerScriptShowsTheNameAndTheGendersImage()
    {
        var card = new GameObject("Card").AddComponent<PlayerScript>();
        card.player = new GameObject("Name");
        var name = card.player.AddComponent<Text>();
        card.avatar = new GameObject("Avatar");
        var image = card.avatar.AddComponent<Image>();
        card.girlAvatarImg = new Sprite { name = "girl" };
        card.boyAvatarImg = new Sprite { name = "boy" };
        card.SetPlayer("Ana", "girl");
        Assert.Equal(("Ana", "girl"), (name.text, image.sprite.name));
        card.SetPlayer("Ben", "boy");
        Assert.Equal(("Ben", "boy"), (name.text, image.sprite.name));
    }

    [Fact]
    public void ButtonSoundsPlayOverTheSourcesClip()
    {
        Game.Start("Start Menu");
        var fx = Object.FindObjectOfType<btnFx>();
        fx.myFx.clip = new AudioClip { name = "music" };
        fx.HoverSound();
        fx.ClickSound();
        // The hover and click clips are recorded as played without being assigned to the source,
        // so its music clip stays unchanged.
        Assert.Equal(new[] { "hover", "click" }, fx.myFx.played.Select(c => c.name));
        Assert.Equal("music", fx.myFx.clip.name);
    }
}
