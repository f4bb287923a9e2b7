// The host's part: the avatar scene, with the avatar, its item tables and pickers.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The four skin tones, indexed 0 to 3. The avatar's headColor0..3 and the skin picker's
    /// headColor0..3 both read this one array, so a tone index means the same colour in each.
    /// </summary>
    static readonly Color[] HeadColors = { new Color(1f, 0.87f, 0.77f), new Color(0.94f, 0.76f, 0.6f), new Color(0.78f, 0.57f, 0.44f), new Color(0.55f, 0.38f, 0.26f) };
    /// <summary>
    /// Each neck tone is its head tone with every channel times 0.9, so the lightest (1, 0.87,
    /// 0.77) becomes (0.9, 0.783, 0.693). The constructor without alpha gives alpha 1, and the
    /// order stays that of HeadColors.
    /// </summary>
    static readonly Color[] NeckColors = HeadColors.Select(c => new Color(c.r * 0.9f, c.g * 0.9f, c.b * 0.9f)).ToArray();

    /// <summary>
    /// Builds the avatar scene in a fixed order: the avatar and its three sprite arrays first, then
    /// the item tables, then each picker. Each picker is handed the avatar's own pictures and
    /// arrays, so picker and avatar index the same sprites.
    /// </summary>
    static void AvatarProfile()
    {
        var canvas = Make("Canvas");
        // Outfit button i shows outfit child i, but for 0 and 1, which share child 1
        string[] outfitNames = Items(3, 12);
        // Item015 to Item026, then the two default hairs: 14 names, with DefaultHair_0 at index 12
        // and DefaultHair_1 at 13.
        string[] hairNames = Items(15, 12).Concat(new[] { "DefaultHair_0", "DefaultHair_1" }).ToArray();
        // Item027 to Item030, then "None" at index 4, five names in all.
        string[] accessoryNames = Items(27, 4).Concat(new[] { "None" }).ToArray();

        var avatar = Make("Avatar", canvas);
        var current = avatar.AddComponent<PlayerCurrentAvatar>();
        current.HeadObj = Picture(avatar, "Head", "head");
        current.BackNeckObj = Picture(avatar, "Back Neck", "back neck");
        current.NeckObj = Picture(avatar, "Neck", "neck");
        // Only the face is stored as its GameObject; head and necks keep the picture component
        // itself.
        current.CurrentFace = Picture(avatar, "Face").gameObject;
        current.girlFace = Art("girl face");
        current.boyFace = Art("boy face");
        current.defaultBoy = Art("default boy outfit");
        current.defaultGirl = Art("default girl outfit");
        (current.headColor0, current.headColor1, current.headColor2, current.headColor3) = (HeadColors[0], HeadColors[1], HeadColors[2], HeadColors[3]);
        (current.neckColor0, current.neckColor1, current.neckColor2, current.neckColor3) = (NeckColors[0], NeckColors[1], NeckColors[2], NeckColors[3]);
        // Sprites are looked up in the order of the names, so index i of outfits, hairstyles and
        // accessories is the sprite of item i.
        current.outfits = outfitNames.Select(Art).ToArray();
        current.hairstyles = hairNames.Select(Art).ToArray();
        current.accessories = accessoryNames.Select(Art).ToArray();
        var outfits = Make("Outfits", avatar, tag: "AvatarBody_Menu_Outfit");
        Picture(outfits, "DefaultOutfit", null, false, "DefaultOutfit");
        // Children come out as DefaultOutfit, Item003, Item005 … Item014. Item004 gets no child,
        // so twelve names fill twelve children, and button 5 (Item008) lands on child 5, which is
        // Item008.
        foreach (string item in outfitNames.Take(1).Concat(outfitNames.Skip(2)))
            Picture(outfits, item, null, false, item);
        var hairs = Make("Hairs", avatar, tag: "AvatarBody_Menu_Hair");
        // One child per hair name, 14 in all, in the order of hairNames and hairstyles.
        foreach (string item in hairNames)
            Picture(hairs, item, item, false, item);
        // The whole Hairs group is the current hair, not a single child of it.
        current.CurrentHair = hairs;
        var accessories = Make("Accessories", avatar, tag: "AvatarBody_Menu_Accessory");
        // "None" also gets a child, the last of the five.
        foreach (string item in accessoryNames)
            Picture(accessories, item, item, false, item);

        // The tables make their buttons before the pickers start
        var outfitTable = Table(canvas, "Outfit Table", "OutfitBtns", outfitNames);
        var hairTable = Table(canvas, "Hair Table", "HairBtns", hairNames);
        var accessoryTable = Table(canvas, "Accessory Table", "AccessoryBtns", accessoryNames);
        // Unlike the three item tables, the skin table gets no grid or RewardItemControl. Its
        // colour buttons are added below, once the skin picker exists.
        var skinTable = Make("Skin Table", canvas, false);

        var outfit = Make("Outfit Picker", canvas).AddComponent<ChangeOutfit>();
        outfit.outfitTablePanel = outfitTable;
        // The outfit alert label lives inside the outfit table and starts empty.
        outfit.alertSetTxt = Label(outfitTable, "Alert", "");
        // The outfit picker works on the same neck pictures the avatar holds.
        outfit.FrontNeck = current.NeckObj;
        outfit.BackNeck = current.BackNeckObj;
        // Both fields point at one array, so the picker and the avatar see the same outfit
        // sprites.
        outfit.outfitsImg = current.outfits;
        outfit.itemNames = outfitNames;
        Controls(canvas, outfitTable, "Outfit", outfit.openOutfitTable, outfit.saveCurrentOutfit, outfit.closeOutfitTable);

        var hair = Make("Hair Picker", canvas).AddComponent<ChangeHair>();
        hair.HairTablePanel = hairTable;
        hair.hairImg = current.hairstyles;
        hair.itemNames = hairNames;
        Controls(canvas, hairTable, "Hair", hair.openTable, hair.saveCurrentHair, hair.closeTable);

        var accessory = Make("Accessory Picker", canvas).AddComponent<ChangeAccessory>();
        accessory.AccessoryTablePanel = accessoryTable;
        accessory.accessoriesImg = current.accessories;
        accessory.ItemNames = accessoryNames;
        Controls(canvas, accessoryTable, "Accessory", accessory.openAccessoryTable, accessory.saveCurrentAccessory, accessory.closeAccessoryTable);

        var skin = Make("Skin Picker", canvas).AddComponent<SkinColor>();
        (skin.head, skin.neck, skin.backneck) = (current.HeadObj, current.NeckObj, current.BackNeckObj);
        (skin.headColor0, skin.headColor1, skin.headColor2, skin.headColor3) = (HeadColors[0], HeadColors[1], HeadColors[2], HeadColors[3]);
        (skin.neckColor0, skin.neckColor1, skin.neckColor2, skin.neckColor3) = (NeckColors[0], NeckColors[1], NeckColors[2], NeckColors[3]);
        skin.skinTablePanel = skinTable;
        // Controls returns the canvas button that opens the table, which the picker keeps as its
        // skinButton.
        skin.skinButton = Controls(canvas, skinTable, "Skin", skin.openSkinTab, skin.saveSkinColor, skin.closeSkinTab);
        // One button per tone index, each calling the picker's matching Color method.
        Tap(skinTable, "Color0", skin.Color0);
        Tap(skinTable, "Color1", skin.Color1);
        Tap(skinTable, "Color2", skin.Color2);
        Tap(skinTable, "Color3", skin.Color3);

        var preview = Make("Preview", canvas);
        var appearance = preview.AddComponent<ChangingAppearance>();
        appearance.part = Picture(preview, "Part");
        appearance.outfitDisplay = Picture(preview, "Outfit Display");
        // The preview holds three looks; Swap and Back are its only controls here.
        appearance.options = new[] { Art("look 1"), Art("look 2"), Art("look 3") };
        Tap(preview, "Swap", appearance.Swap);
        Tap(preview, "Back", appearance.Back);

        var unlock = Make("Unlock Info", canvas).AddComponent<WhichSetToUnlock>();
        unlock.alertMsgBox = Make("Unlock Alert", canvas, false);
        unlock.typesetText = Label(unlock.alertMsgBox, "Message", "");
        // The locked-items button passes a fixed message to setTypeSet, while OK below hides the
        // box directly without going through WhichSetToUnlock.
        Tap(canvas, "Locked Items", () => unlock.setTypeSet("Get 3 stars in an exercise set to unlock an item!"));
        Tap(unlock.alertMsgBox, "OK", () => unlock.alertMsgBox.SetActive(false));

        // The back button calls a handler of an AvatarCustomization component made just for it on
        // a "Customization" object.
        Tap(canvas, "Back to Menu", Make("Customization", canvas).AddComponent<AvatarCustomization>().BacktoSpeechMenu);
    }

    // A picker's buttons: open on the canvas, save and close on its table.
    static Button Controls(GameObject canvas, GameObject table, string name, UnityAction open, UnityAction save, UnityAction close)
    {
        // Save and Close go on the table and are added before the open button on the canvas. Only
        // the open button is returned.
        Tap(table, "Save", save);
        Tap(table, "Close", close);
        return Tap(canvas, name, open);
    }

    static string[] Items(int first, int count)
    {
        // Numbers are padded to three digits, so Items(3, 2) gives Item003 and Item004. A
        // four-digit number such as 1000 keeps all four digits: Item1000.
        return Enumerable.Range(first, count).Select(n => "Item" + n.ToString("000")).ToArray();
    }

    // A table of item buttons: RewardItemControl makes one from the inactive template, child 0 of
    // the grid, for each icon.
    static GameObject Table(GameObject parent, string name, string gridTag, string[] items)
    {
        var table = Make(name, parent);
        // The grid object's name and its tag are both gridTag, for example OutfitBtns.
        var grid = Make(gridTag, table, tag: gridTag).AddComponent<GridLayoutGroup>();
        var template = Picture(grid.gameObject, "Item", null, false);
        template.gameObject.AddComponent<Button>();
        var item = template.gameObject.AddComponent<RewardItemBtn>();
        // The template's own picture is its icon, and the lock picture is a child of it.
        item.myIcon = template;
        item.lockIcon = Picture(template.gameObject, "Lock", "lock", false);
        // Locked items are tinted mid grey (0.5, 0.5, 0.5), unlocked ones plain white.
        item.lockedSaturation = new Color(0.5f, 0.5f, 0.5f);
        item.unlocked = Color.white;
        var control = table.AddComponent<RewardItemControl>();
        // buttonTemplate, gridGroup and iconSprites are handed to Set by name rather than assigned
        // as fields.
        Set(control, "buttonTemplate", template.gameObject);
        Set(control, "gridGroup", grid);
        // Icons follow the item order, so icon i belongs to the same name as the picker's
        // itemNames[i].
        Set(control, "iconSprites", items.Select(Art).ToArray());
        return table;
    }
}
