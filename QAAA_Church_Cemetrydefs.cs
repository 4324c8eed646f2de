/*
 * Holds one shared static level-data instance, built when the class first initializes.
 */
using UnityEngine;

[System.Serializable]
public class QAAA_Church_Cemetrydefs : MonoBehaviour {
	public static QAAA_Church_Cemetrydataclass leveldata = new QAAA_Church_Cemetrydataclass();
}
