/*
 * Defines a level's data record: its folder name, a 1024x768 size and one array per item property,
 * all created empty except the search-count array. The two church level classes derive from it,
 * and their constructors run after this one and replace only leveldir. Scenes.BuildLevel finds
 * such fields by name through reflection, so a renamed field would no longer be read.
 */
using UnityEngine;

/// <summary>
/// No item data exists for this level, so every per-item array is empty.
/// </summary>
[System.Serializable]
public class MDAA_Cave_uv_codedataclass {
	public string leveldir;
	public int levelwidth;
	public int levelheight;
	public UnityScript.Lang.Array itemstosearchperround;
	/// <summary>
	/// The length of itemnames is the item count BuildLevel uses, and for each item i it reads
	/// entry i from every array below, so those arrays must be at least as long. Entries of
	/// anidefs, timestouse, usewith, targetpositionof, li, toggle, anispeed and animation are cast
	/// to string; the rest go through Convert.ToInt32.
	/// </summary>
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
	public MDAA_Cave_uv_codedataclass () {
		leveldir = "MDAA_Cave_uv_code";
		// BuildLevel copies width and height into Items.levelWidth and levelHeight. These are the
		// same values it uses when a level has no data object.
		levelwidth = 1024;
		levelheight = 768;
		// The entries are boxed ints. BuildLevel turns each one with Convert.ToInt32 into the int
		// array Items.itspr, which here is {1, -1}.
		itemstosearchperround = new UnityScript.Lang.Array(new object[] {1, -1});
		itemnames = new UnityScript.Lang.Array();
		itemx = new UnityScript.Lang.Array();
		itemy = new UnityScript.Lang.Array();
		itemb = new UnityScript.Lang.Array();
		itemh = new UnityScript.Lang.Array();
		Boundingboxx = new UnityScript.Lang.Array();
		Boundingboxy = new UnityScript.Lang.Array();
		Boundingboxb = new UnityScript.Lang.Array();
		Boundingboxh = new UnityScript.Lang.Array();
		Anisourceb = new UnityScript.Lang.Array();
		Anisourceh = new UnityScript.Lang.Array();
		itemlayer = new UnityScript.Lang.Array();
		itemswitch = new UnityScript.Lang.Array();
		itemdoor = new UnityScript.Lang.Array();
		itemhiddenitem = new UnityScript.Lang.Array();
		anicount = new UnityScript.Lang.Array();
		anidefs = new UnityScript.Lang.Array();
		notinlist = new UnityScript.Lang.Array();
		inventory = new UnityScript.Lang.Array();
		bonusinventory = new UnityScript.Lang.Array();
		inventoryicon = new UnityScript.Lang.Array();
		usewith = new UnityScript.Lang.Array();
		timestouse = new UnityScript.Lang.Array();
		bonusitem = new UnityScript.Lang.Array();
		fadeonmouseover = new UnityScript.Lang.Array();
		moveable = new UnityScript.Lang.Array();
		targetpositionof = new UnityScript.Lang.Array();
		li = new UnityScript.Lang.Array();
		keepopen = new UnityScript.Lang.Array();
		toggle = new UnityScript.Lang.Array();
		ambient = new UnityScript.Lang.Array();
		invisible = new UnityScript.Lang.Array();
		anispeed = new UnityScript.Lang.Array();
		animation = new UnityScript.Lang.Array();
	}
}
