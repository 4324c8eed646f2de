/*
 * Holds one shared static level-data instance, built when the class first initializes.
 */
using UnityEngine;

[System.Serializable]
public class RAAA_Church_Entrance_Halldefs : MonoBehaviour {
	public static RAAA_Church_Entrance_Halldataclass leveldata = new RAAA_Church_Entrance_Halldataclass();
}
