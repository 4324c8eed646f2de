/*
 * Holds fixed layout data for the ZAAA_End level as parallel arrays: index i in each per-item
 * array describes item i, and each of those arrays has eight entries. Entries are boxed values
 * inside UnityScript Arrays, so readers must cast each one. The constructor fills every field, and
 * the class has no methods.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class ZAAA_Enddataclass {
	public string leveldir;
	public int levelwidth;
	public int levelheight;
	/// <summary>
	/// Holds two entries, 1 and -1, unlike the eight-entry per-item arrays.
	/// </summary>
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
	public ZAAA_Enddataclass() {
		leveldir = "ZAAA_End";
		// The level size is 1024 by 768 pixels.
		levelwidth = 1024;
		levelheight = 768;
		itemstosearchperround = new UnityScript.Lang.Array( new object[]{1, -1});
		// This order fixes each item's index in every other array. Adding or removing an item
		// means editing all the arrays at the same position.
		itemnames = new UnityScript.Lang.Array( new object[]{"monolog", "church burns", "hall burns", "b killed", "b attacks", "police arrives", "Layer2", "dummyitem"});
		// Items 0 to 5 sit at the origin; items 6 and 7 share position (355, 73).
		itemx = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 355, 355});
		itemy = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 73, 73});
		// Items 0 to 5 are 1024 by 1024, taller than the 768-pixel level; items 6 and 7 are 128
		// square.
		itemb = new UnityScript.Lang.Array( new object[]{1024, 1024, 1024, 1024, 1024, 1024, 128, 128});
		itemh = new UnityScript.Lang.Array( new object[]{1024, 1024, 1024, 1024, 1024, 1024, 128, 128});
		Boundingboxx = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		Boundingboxy = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		// The bounding boxes are 1024 by 768 for items 0 to 5 and 91 by 71 for items 6 and 7, all
		// at offset (0, 0).
		Boundingboxb = new UnityScript.Lang.Array( new object[]{1024, 1024, 1024, 1024, 1024, 1024, 91, 91});
		Boundingboxh = new UnityScript.Lang.Array( new object[]{768, 768, 768, 768, 768, 768, 71, 71});
		Anisourceb = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		Anisourceh = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		// Layers 0 to 5 go to the six full-size items, 1000 and 1001 to Layer2 and dummyitem.
		itemlayer = new UnityScript.Lang.Array( new object[]{0, 1, 2, 3, 4, 5, 1000, 1001});
		// Every item has -1 here, in itemdoor and in itemhiddenitem.
		itemswitch = new UnityScript.Lang.Array( new object[]{-1, -1, -1, -1, -1, -1, -1, -1});
		itemdoor = new UnityScript.Lang.Array( new object[]{-1, -1, -1, -1, -1, -1, -1, -1});
		itemhiddenitem = new UnityScript.Lang.Array( new object[]{-1, -1, -1, -1, -1, -1, -1, -1});
		anicount = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		anidefs = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		// Only dummyitem, index 7, has notinlist set to 0.
		notinlist = new UnityScript.Lang.Array( new object[]{1, 1, 1, 1, 1, 1, 1, 0});
		// No item is flagged for inventory, bonus inventory, bonus item, mouse-over fading,
		// moving, keepopen or ambient.
		inventory = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		bonusinventory = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		inventoryicon = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		usewith = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		timestouse = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		bonusitem = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		fadeonmouseover = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		moveable = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		targetpositionof = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		li = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		keepopen = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		toggle = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		ambient = new UnityScript.Lang.Array( new object[]{0, 0, 0, 0, 0, 0, 0, 0});
		// Items 0 to 5 are flagged invisible; Layer2 and dummyitem are not.
		invisible = new UnityScript.Lang.Array( new object[]{1, 1, 1, 1, 1, 1, 0, 0});
		anispeed = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
		animation = new UnityScript.Lang.Array( new object[]{string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty});
	}
}
