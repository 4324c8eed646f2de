using UnityEngine;

/// <summary>
/// No item data exists for this level either: the same empty form as MDAA_Cave_uv_codedataclass,
/// with this level's folder.
/// </summary>
[System.Serializable]
public class QAAA_Church_Cemetrydataclass : MDAA_Cave_uv_codedataclass {
	public QAAA_Church_Cemetrydataclass() {
		leveldir = "QAAA_Church_Cemetry";
	}
}
