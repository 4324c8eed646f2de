/*
 * Holds fixed layout data for one level as a set of parallel arrays, where position i in each
 * per-item array describes the same item. The data class fills every array in its constructor. The
 * MonoBehaviour exposes one static instance of it, so other code can read it without a scene
 * object. Nothing here reads or changes the data. Readers rely on the arrays staying aligned by
 * index, so adding an item means appending one entry to each per-item array.
 */
using System;
using UnityEngine;
using UnityScript;

[Serializable]
public class WAAA_Church_open_Altardataclass {
    public string leveldir;
    public int levelwidth;
    public int levelheight;
    public UnityScript.Lang.Array itemstosearchperround;
    public UnityScript.Lang.Array itemnames;
    public UnityScript.Lang.Array itemx;
    public UnityScript.Lang.Array itemy;
    public UnityScript.Lang.Array itemb;
    public UnityScript.Lang.Array itemh;
    public UnityScript.Lang.Array Boundingboxx;
    public UnityScript.Lang.Array Boundingboxy;
    public UnityScript.Lang.Array Boundingboxb;
    public UnityScript.Lang.Array Boundingboxh;
    public UnityScript.Lang.Array Anisourceb;
    public UnityScript.Lang.Array Anisourceh;
    public UnityScript.Lang.Array itemlayer;
    public UnityScript.Lang.Array itemswitch;
    public UnityScript.Lang.Array itemdoor;
    public UnityScript.Lang.Array itemhiddenitem;
    public UnityScript.Lang.Array anicount;
    public UnityScript.Lang.Array anidefs;
    public UnityScript.Lang.Array notinlist;
    public UnityScript.Lang.Array inventory;
    public UnityScript.Lang.Array bonusinventory;
    public UnityScript.Lang.Array inventoryicon;
    public UnityScript.Lang.Array usewith;
    public UnityScript.Lang.Array timestouse;
    public UnityScript.Lang.Array bonusitem;
    public UnityScript.Lang.Array fadeonmouseover;
    public UnityScript.Lang.Array moveable;
    public UnityScript.Lang.Array targetpositionof;
    public UnityScript.Lang.Array li;
    public UnityScript.Lang.Array keepopen;
    public UnityScript.Lang.Array toggle;
    public UnityScript.Lang.Array ambient;
    public UnityScript.Lang.Array invisible;
    public UnityScript.Lang.Array anispeed;
    public UnityScript.Lang.Array animation;
    public WAAA_Church_open_Altardataclass () {
        // The directory string and the 1024 by 768 size are plain constants; nothing in this class
        // derives them from the items.
        leveldir = @"WAAA_Church_open_Altar";
        levelwidth = 1024;
        levelheight = 768;
        // itemstosearchperround holds two entries rather than three, so it is not indexed by item
        // like the arrays below it.
        itemstosearchperround = new UnityScript.Lang.Array(new object[] {1, -1});
        // The order here fixes the index used by the following arrays: 0 is "downstairs", 1 is the
        // hidden open door, 2 is the hidden switch.
        itemnames = new UnityScript.Lang.Array(new object[] {"downstairs", "HiddenOpen door01", "HiddenSwitch door01"});
        // Items 1 and 2 share the same position and size (382,162 and 256 by 512), so they cover
        // exactly the same area.
        itemx = new UnityScript.Lang.Array(new object[] {454, 382, 382});
        itemy = new UnityScript.Lang.Array(new object[] {370, 162, 162});
        itemb = new UnityScript.Lang.Array(new object[] {128, 256, 256});
        itemh = new UnityScript.Lang.Array(new object[] {128, 512, 512});
        // The bounding box numbers are smaller than their item's size; for item 1, 7 + 192 = 199
        // stays under the width 256, and 33 + 286 = 319 stays under the height 512.
        Boundingboxx = new UnityScript.Lang.Array(new object[] {1, 7, 5});
        Boundingboxy = new UnityScript.Lang.Array(new object[] {1, 33, 30});
        Boundingboxb = new UnityScript.Lang.Array(new object[] {79, 192, 195});
        Boundingboxh = new UnityScript.Lang.Array(new object[] {83, 286, 289});
        Anisourceb = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        Anisourceh = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        // Each of the three items gets a distinct itemlayer value, 0, 1 and 2, in list order.
        itemlayer = new UnityScript.Lang.Array(new object[] {0, 1, 2});
        // The switch (index 2) carries 0 in itemswitch and the door (index 1) carries 0 in
        // itemdoor, while -1 fills the other slots of both arrays.
        itemswitch = new UnityScript.Lang.Array(new object[] {-1, -1, 0});
        itemdoor = new UnityScript.Lang.Array(new object[] {-1, 0, -1});
        // Only "downstairs" has 0 in itemhiddenitem; the two hidden items carry -1.
        itemhiddenitem = new UnityScript.Lang.Array(new object[] {0, -1, -1});
        // The remaining arrays hold only zeros or empty strings for all three items. Their element
        // types differ by array (ints here, strings in anidefs, usewith and similar), so readers
        // must cast accordingly.
        anicount = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        anidefs = new UnityScript.Lang.Array(new object[] {"", "", ""});
        notinlist = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        inventory = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        bonusinventory = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        inventoryicon = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        usewith = new UnityScript.Lang.Array(new object[] {"", "", ""});
        timestouse = new UnityScript.Lang.Array(new object[] {"", "", ""});
        bonusitem = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        fadeonmouseover = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        moveable = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        targetpositionof = new UnityScript.Lang.Array(new object[] {"", "", ""});
        li = new UnityScript.Lang.Array(new object[] {"", "", ""});
        keepopen = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        toggle = new UnityScript.Lang.Array(new object[] {"", "", ""});
        ambient = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        invisible = new UnityScript.Lang.Array(new object[] {0, 0, 0});
        anispeed = new UnityScript.Lang.Array(new object[] {"", "", ""});
        animation = new UnityScript.Lang.Array(new object[] {"", "", ""});
    }
}

[Serializable]
public class WAAA_Church_open_Altardefs : MonoBehaviour {
    public WAAA_Church_open_Altardefs () {}
    /// <summary>
    /// Because this field is static, one instance is built when the class is initialized and is
    /// shared by every reader. Since its arrays are mutable, a change made through it is seen by
    /// all other code that reads it.
    /// </summary>
    public static WAAA_Church_open_Altardataclass leveldata = new WAAA_Church_open_Altardataclass();
    /// <summary>
    /// Main has an empty body, so the component does nothing itself beyond carrying leveldata.
    /// </summary>
    public virtual void Main () {
    }
}
