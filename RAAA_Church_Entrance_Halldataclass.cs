using UnityEngine;

/// <summary>
/// No item data exists for this level either: the same empty form as MDAA_Cave_uv_codedataclass,
/// with this level's folder.
/// </summary>
[System.Serializable]
public class RAAA_Church_Entrance_Halldataclass : MDAA_Cave_uv_codedataclass {
	public RAAA_Church_Entrance_Halldataclass() {
		leveldir = "RAAA_Church_Entrance_Hall";
	}
}
