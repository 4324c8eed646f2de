/*
 * Loads level settings and per-item data from a text asset with one key=value pair per line into a
 * ScriptableObject. Parse reads the asset line by line, splits each line on '=', matches the
 * trimmed key case-sensitively, and sends the value to one of two converters. ConvertToIntArray
 * handles comma-separated integers. ConvertToCommaStringArray handles comma lists in which
 * double-quoted blocks may contain commas. Lines whose key matches no case are ignored, and a key
 * that appears twice keeps its last value.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class Definitions : ScriptableObject
{
	/// <summary>
	/// Stays empty if the asset has no leveldir line; every array field likewise stays null when
	/// its key is absent.
	/// </summary>
	public string levelDir = String.Empty;
	public int levelWidth;
	public int levelHeight;
	/// <summary>
	/// Parse does not check that the per-item arrays have matching lengths; each array is exactly
	/// as long as the list on its own line.
	/// </summary>
	public int[] itemsToSearchPerRound;
	public string[] itemNames;
	public int[] itemX;
	public int[] itemY;
	public int[] itemB;
	public int[] itemH;
	public int[] boundingBoxX;
	public int[] boundingBoxY;
	public int[] boundingBoxB;
	public int[] boundingBoxH;
	public int[] aniSourceB;
	public int[] aniSourceH;
	public int[] itemLayer;
	public int[] itemSwitch;
	public int[] itemDoor;
	public int[] itemHiddenItem;
	public int[] aniCount;
	public string[] aniDefs;
	public int[] notInList;
	public int[] inventory;
	public int[] bonusInventory;
	public int[] inventoryIcon;
	public string[] useWith;
	public string[] timesToUse;
	public int[] bonusItem;
	public int[] fadeOnMouseOver;
	public int[] moveable;
	public string[] targetPositionOf;
	public string[] li;
	public int[] keepOpen;
	public string[] toggle;
	public int[] ambient;
	public int[] invisible;
	public string[] aniSpeed;
	public string[] animation;
	public string[] centrumof;

    /// <summary>
    /// Call it once per asset to fill the fields. Bad numbers make Int32.Parse throw
    /// FormatException partway through, which leaves earlier keys set and later ones at their old
    /// values. Example: the line "itemx = 10, 20" splits into "itemx " and " 10, 20", and the
    /// trimmed value becomes [10, 20].
    /// </summary>
    public void Parse(TextAsset file)
    {
        StringReader reader = new StringReader(file.text);
        string line = null;
        while ((line = reader.ReadLine()) != null)
        {
            // Splits on every '=', so only the text up to the second '=' reaches the value; a
            // known key with no '=' throws IndexOutOfRangeException on keyValue[1].
            string[] keyValue = line.Split('=');
            // Blank lines and lines with unknown keys fall through every case and are skipped,
            // since no default branch is present.
            switch (keyValue[0].Trim())
            {
                case "leveldir":
                    this.levelDir = keyValue[1].Trim();
                    break;
                case "levelwidth":
                    // Int32.Parse accepts surrounding whitespace, so " 1024 " parses, but "1024px"
                    // throws FormatException.
                    this.levelWidth = Int32.Parse(keyValue[1].Trim());
                    break;
                case "levelheight":
                    this.levelHeight = Int32.Parse(keyValue[1].Trim());
                    break;
                case "itemstosearchperround":
                    this.itemsToSearchPerRound = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemnames":
                    this.itemNames = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "itemx":
                    this.itemX = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemy":
                    this.itemY = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemb":
                    this.itemB = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemh":
                    this.itemH = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "boundingboxx":
                    this.boundingBoxX = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "boundingboxy":
                    this.boundingBoxY = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "boundingboxb":
                    this.boundingBoxB = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "boundingboxh":
                    this.boundingBoxH = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "anisourceb":
                    this.aniSourceB = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "anisourceh":
                    this.aniSourceH = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemlayer":
                    this.itemLayer = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemswitch":
                    this.itemSwitch = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemdoor":
                    this.itemDoor = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "itemhiddenitem":
                    this.itemHiddenItem = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "anicount":
                    this.aniCount = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "anidefs":
                    this.aniDefs = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "notinlist":
                    this.notInList = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "inventory":
                    this.inventory = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "bonusinventory":
                    this.bonusInventory = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "inventoryicon":
                    this.inventoryIcon = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "usewith":
                    this.useWith = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "timestouse":
                    this.timesToUse = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "bonusitem":
                    this.bonusItem = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "fadeonmouseover":
                    this.fadeOnMouseOver = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "moveable":
                    this.moveable = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "targetpositionof":
                    this.targetPositionOf = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "li":
                    this.li = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "keepopen":
                    this.keepOpen = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "toggle":
                    this.toggle = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "ambient":
                    this.ambient = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "invisible":
                    this.invisible = ConvertToIntArray(keyValue[1].Trim());
                    break;
                case "anispeed":
                    this.aniSpeed = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "animation":
                    this.animation = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
                case "centrumof":
                    this.centrumof = ConvertToCommaStringArray(keyValue[1].Trim());
                    break;
            }
        }
    }

    /// <summary>
    /// Walks the string one character at a time, turning each unquoted comma into a '|' marker and
    /// dropping the quote characters, then splits on '|'. Example: "a,b",c becomes a,b|c, which
    /// gives ["a,b", "c"]. Spaces after commas are kept (a, b gives ["a", " b"]). A literal '|' in
    /// the input also splits, and an empty input gives one empty string.
    /// </summary>
    public string[] ConvertToCommaStringArray(string str)
    {
        StringReader reader = new StringReader(str);
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        bool inBlock = false;
        int c = -1;
        while ((c = reader.Read()) != -1)
        {
            if ((char)c == '"')
            {
                // Each quote flips the quoted state, so quotes must come in pairs; an unclosed
                // quote keeps the rest of the input in one element.
                inBlock = !inBlock;
                if (!inBlock)
                {
                    // No separator after a quoted block that ends the list.
                    if (reader.Peek() != -1) builder.Append('|');
                    // Consumes the character after a closing quote without appending it, so a
                    // closing quote must be followed by a comma or end the list.
                    reader.Read();
                }
            }
            else if (!inBlock)
            {
                if ((char)c == ',')
                {
                    builder.Append('|');
                }
                else
                {
                    builder.Append((char)c);
                }
            }
            else
            {
                builder.Append((char)c);
            }
        }
        return builder.ToString().Split('|');
    }

	/// <summary>
	/// Each comma-separated piece must be an integer; a trailing comma ("1,2,") or an empty string
	/// yields an empty piece and Int32.Parse throws FormatException. The local list hides the field
	/// of the same name inside this method.
	/// </summary>
	public int[] ConvertToIntArray(string str)
	{
		string[] numbers = str.Split(',');
		
		List<int> li = new List<int>();
		
		foreach(string num in numbers) {
			li.Add(Int32.Parse(num));
		}
		
		return li.ToArray();
	}
}
