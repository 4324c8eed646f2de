/*
 * Defines one level's fixed layout and item data and exposes a single shared instance of it. The
 * data class constructor fills every field with literal values: a level directory name, a 1024 by
 * 768 size, and UnityScript arrays, most holding three entries that line up with the three names
 * in itemnames. The MonoBehaviour below keeps that object in a static field, so it is built once
 * when that type initializes and is read in place afterward. Entries are boxed ints and strings,
 * so readers must cast each one back.
 */
using UnityEngine;

[System.Serializable]
public class QBAA_Church_Cemetry_doordataclass {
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
	/// <summary>
	/// Each construction allocates new arrays, so two instances never share an array object.
	/// </summary>
	public QBAA_Church_Cemetry_doordataclass () {
		leveldir = "QBAA_Church_Cemetry_door";
		levelwidth = 1024;
		levelheight = 768;
		// Has two entries rather than one per item, so it is not indexed like the arrays that
		// follow.
		itemstosearchperround = new UnityScript.Lang.Array(new object[] {1, -1});
		itemnames = new UnityScript.Lang.Array(new object[] {"Into the church", "HiddenOpen door", "HiddenSwitch door"});
		itemx = new UnityScript.Lang.Array(new object[] {478, 412, 424});
		itemy = new UnityScript.Lang.Array(new object[] {154, 119, 283});
		itemb = new UnityScript.Lang.Array(new object[] {128, 256, 128});
		itemh = new UnityScript.Lang.Array(new object[] {512, 1024, 256});
		// Each item's bounding box stays inside its itemb by itemh size: for item 0, 2+81=83 fits
		// within 128 and 1+449=450 fits within 512.
		Boundingboxx = new UnityScript.Lang.Array(new object[] {2, 0, 1});
		Boundingboxy = new UnityScript.Lang.Array(new object[] {1, 0, 3});
		Boundingboxb = new UnityScript.Lang.Array(new object[] {81, 168, 102});
		Boundingboxh = new UnityScript.Lang.Array(new object[] {449, 566, 121});
		Anisourceb = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		Anisourceh = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		itemlayer = new UnityScript.Lang.Array(new object[] {0, 1, 2});
		// In each of these three arrays, one item holds 0 and the others hold -1: item 2 for
		// itemswitch, item 1 for itemdoor and item 0 for itemhiddenitem.
		itemswitch = new UnityScript.Lang.Array(new object[] {-1, -1, 0});
		itemdoor = new UnityScript.Lang.Array(new object[] {-1, 0, -1});
		itemhiddenitem = new UnityScript.Lang.Array(new object[] {0, -1, -1});
		anicount = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		anidefs = new UnityScript.Lang.Array(new object[] {"", "", ""});
		notinlist = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		inventory = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		bonusinventory = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		inventoryicon = new UnityScript.Lang.Array(new object[] {0, 0, 0});
		// Only item 2 has a usewith value; the other two entries are empty.
		usewith = new UnityScript.Lang.Array(new object[] {"", "", "tablet"});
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

[System.Serializable]
public class QBAA_Church_Cemetry_doordefs : MonoBehaviour {
	/// <summary>
	/// Because this field is static, Unity does not serialize it despite the attribute above; every
	/// reader shares this one instance and sees any change made to its arrays.
	/// </summary>
	public static QBAA_Church_Cemetry_doordataclass leveldata = new QBAA_Church_Cemetry_doordataclass();
}
