/*
 * Drives the avatar profile scene through the host's text commands and checks what it shows and
 * what it writes to Players. Each test seeds MenuTests.Players plus optional SQL, picks a player
 * by name, boots the scene and taps through the outfit, hair, accessory and skin tables. Worn
 * keeps the lines under Canvas/Avatar/, the parts being worn. Reopened leaves for the menu and
 * comes back, so a choice is checked after a reload. Ben is player_id 2 in those rows.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AvatarTests
{
    /// <summary>
    /// The name is set before booting so it is in place when the scene starts; the extra SQL runs
    /// after the seeded rows.
    /// </summary>
    static string[] Avatar(string player, string sql = "")
    {
        PlayerSelect.plName = player;
        Game.Start("Avatar Profile", MenuTests.Players + sql);
        return Game.Shown();
    }

    static string[] Reopened()
    {
        // The wait lets the reopened scene start; Run returns only the output of show.
        return Game.Run("tap Back to Menu", "tap Avatar", "wait 0.1", "show").Split('\n');
    }

    static string[] Worn(string[] shown)
    {
        return shown.Where(l => l.StartsWith("Canvas/Avatar/")).ToArray();
    }

    [Fact]
    public void TheStoredAvatarIsShown()
    {
        // Ben's seeded row (boy, skin 3, Item005, Item016, Item028) becomes these parts; the neck
        // is the head colour times 0.9, e.g. 0.550 × 0.9 = 0.495.
        Assert.Equal(new[]
        {
            "Canvas/Avatar/Head: image head RGBA(0.550, 0.380, 0.260, 1.000)",
            "Canvas/Avatar/Neck: image neck RGBA(0.495, 0.342, 0.234, 1.000)",
            "Canvas/Avatar/Face: image boy face",
            "Canvas/Avatar/Outfits/Item005: image Item005",
            "Canvas/Avatar/Hairs/Item016: image Item016",
            "Canvas/Avatar/Accessories/Item028: image Item028",
        }, Worn(Avatar("Ben")));
        // Ana (girl, skin 1) gets a Back Neck instead of a Neck, again at 0.9 (0.940 → 0.846), and
        // her Item004 is expected on the object named Item003.
        Assert.Equal(new[]
        {
            "Canvas/Avatar/Head: image head RGBA(0.940, 0.760, 0.600, 1.000)",
            "Canvas/Avatar/Back Neck: image back neck RGBA(0.846, 0.684, 0.540, 1.000)",
            "Canvas/Avatar/Face: image girl face",
            "Canvas/Avatar/Outfits/Item003: image Item004",
            "Canvas/Avatar/Hairs/DefaultHair_1: image DefaultHair_1",
            "Canvas/Avatar/Accessories/None: image None",
        }, Worn(Avatar("Ana")));
    }

    [Fact]
    public void OutfitPickedShowsWithItsNeckAndIsSaved()
    {
        Avatar("Ben");
        Assert.Contains("Canvas/Outfit Table/Save: button", Game.Run("tap Outfit", "show"));
        // Tapping an item previews it before Save; Item007 brings a Back Neck and drops both the
        // old outfit and the front Neck.
        string[] worn = Worn(Game.Run("tap OutfitBtns/Item007", "show").Split('\n'));
        Assert.Contains("Canvas/Avatar/Outfits/Item007: image Item007", worn);
        Assert.Contains(worn, l => l.StartsWith("Canvas/Avatar/Back Neck"));
        Assert.DoesNotContain(worn, l => l.StartsWith("Canvas/Avatar/Outfits/Item005") || l.StartsWith("Canvas/Avatar/Neck"));
        Assert.DoesNotContain("Outfit Table", Game.Run("tap Outfit Table/Save", "tap Outfit Table/Close", "show"));
        Assert.Equal("Item007", Game.Query("SELECT avatar_curr_outfit FROM Players WHERE player_id = 2").Single());
        Assert.Contains("Canvas/Avatar/Outfits/Item007: image Item007", Reopened());
    }

    [Fact]
    public void HairPickedShowsAndIsSaved()
    {
        Avatar("Ben");
        Assert.DoesNotContain("Hair Table", Game.Run("tap Hair Table/Close", "show"));
        // Save without Close; exactly one hair line must remain, so Item020 replaces Item016
        // rather than sitting beside it.
        Game.Run("tap Hair", "tap HairBtns/Item020", "tap Hair Table/Save");
        Assert.Equal(new[] { "Canvas/Avatar/Hairs/Item020: image Item020" }, Worn(Game.Shown()).Where(l => l.Contains("/Hairs/")));
        Assert.Equal("Item020", Game.Query("SELECT avatar_curr_hair FROM Players WHERE player_id = 2").Single());
        Assert.Contains("Canvas/Avatar/Hairs/Item020: image Item020", Reopened());
    }

    [Fact]
    public void AccessoryPickedShowsAndIsSaved()
    {
        Avatar("Ben");
        Assert.DoesNotContain("AccessoryBtns", Game.Run("show"));
        Game.Run("tap Accessory", "tap AccessoryBtns/Item030", "tap Accessory Table/Save", "tap Accessory Table/Close");
        Assert.Equal(new[] { "Canvas/Avatar/Accessories/Item030: image Item030" }, Worn(Game.Shown()).Where(l => l.Contains("/Accessories/")));
        Assert.Equal("Item030", Game.Query("SELECT avatar_curr_accessory FROM Players WHERE player_id = 2").Single());
        Assert.Contains("Canvas/Avatar/Accessories/Item030: image Item030", Reopened());
    }

    [Fact]
    public void SkinColourPickedShowsAndIsSaved()
    {
        Avatar("Ben");
        // Color2 is skin value 2, tinted 0.780, 0.570, 0.440; SQLite returns the stored integer as
        // a long, hence 2L.
        Game.Run("tap Skin", "tap Color2", "tap Skin Table/Save");
        Assert.Contains("Canvas/Avatar/Head: image head RGBA(0.780, 0.570, 0.440, 1.000)", Game.Shown());
        Assert.DoesNotContain("Skin Table", Game.Run("tap Skin Table/Close", "show"));
        Assert.Equal(2L, Game.Query("SELECT avatar_skin FROM Players WHERE player_id = 2").Single());
        Assert.Contains("Canvas/Avatar/Head: image head RGBA(0.780, 0.570, 0.440, 1.000)", Reopened());
    }

    [Fact]
    public void LockedItemsShowTheLockAndCannotBePicked()
    {
        // Award_Items rows are player, item, is_locked: with the seeded (2, 'Item006', 1), Ben has
        // Item006, DefaultHair_1 and None locked and Item030 open.
        Avatar("Ben", "INSERT INTO Award_Items VALUES (2, 'DefaultHair_1', 1), (2, 'None', 1), (2, 'Item030', 0);");
        string[] shown = Game.Run("tap Outfit", "tap Accessory", "show").Split('\n');
        foreach (string item in new[] { "Item006", "DefaultHair_1", "None" })
        {
            // Item buttons are clones named Item(Clone), so each is found by its image name plus a
            // space; the Lock image is expected on the next line.
            int line = System.Array.FindIndex(shown, l => l.Contains("Btns/Item(Clone): image " + item + " "));
            Assert.EndsWith("RGBA(0.500, 0.500, 0.500, 1.000); button (not interactable)", shown[line]);
            Assert.EndsWith("/Lock: image lock", shown[line + 1]);
        }
        Assert.Contains(shown, l => l.EndsWith("image Item030; button"));
        // Tapping locked items must leave the static current choices at Ben's stored items.
        Game.Run("tap OutfitBtns/Item006", "tap HairBtns/DefaultHair_1", "tap AccessoryBtns/None");
        Assert.Equal(("Item005", "Item016", "Item028"), (PlayerCurrentAvatar.item_name, PlayerCurrentAvatar.item_name_hair, PlayerCurrentAvatar.item_name_accessory));
    }

    [Fact]
    public void SwapBackUnlockMessageAndBackToTheMenu()
    {
        Avatar("Ben");
        // Swap and Back step through the preview looks; Back from look 1 gives look 3.
        Assert.Contains("Canvas/Preview/Part: image look 3", Game.Run("tap Preview/Swap", "tap Preview/Swap", "show"));
        Assert.Contains("Canvas/Preview/Outfit Display: image look 2", Game.Run("tap Preview/Back", "show"));
        Assert.Contains("Canvas/Preview/Outfit Display: image look 1", Game.Run("tap Preview/Swap", "tap Preview/Swap", "show"));
        Assert.Contains("Canvas/Preview/Part: image look 3", Game.Run("tap Preview/Back", "show"));
        Assert.Contains("Canvas/Unlock Alert/Message: \"Get 3 stars in an exercise set to unlock an item!\"", Game.Run("tap Locked Items", "show"));
        Game.Run("tap Back to Menu");
        Assert.Equal("Game Menu - Speech Selection", SceneManager.GetActiveScene().name);
    }
}
