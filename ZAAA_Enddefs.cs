/*
 * Exposes one static ZAAA_Enddataclass, built at type initialisation and shared by every instance.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class ZAAA_Enddefs : MonoBehaviour {
	public static ZAAA_Enddataclass leveldata = new ZAAA_Enddataclass();
	public ZAAA_Enddefs() {
	}
	public virtual void  Main (){
	}
}
