/*
 * Static helpers that pick random values in a range, read the number from the current scene name,
 * and test for a single digit.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class	tools : MonoBehaviour
{
	[Boo.Lang.DuckTyped]
	public static	object rand(object min, object max)
	{
		// Range is resolved at run time from the argument types: two ints use the int overload,
		// whose max is exclusive, and two floats use the inclusive float overload.
		return RuntimeServices.Invoke(typeof(UnityEngine.Random), "Range", new object[] {min, max});
	}
	
	public static int	GetSceneNumber()
	{
		string	currentScene = Application.loadedLevelName;
		// A scene named Level_3 splits into Level and 3, so 3 is returned; a name without an
		// underscore throws.
		string[] titlePieces = currentScene.Split( "_"[0] ) ;
		return int.Parse(titlePieces [1]);
	}
	
	public static bool isNumber(string s)
	{
		// Only single-character digits pass, so "12" returns false.
		return s == "0" || s == "1" || s == "2" || s == "3" || s == "4" || s == "5" || s == "6" || s == "7" || s == "8" || s == "9";
	}
	
	public virtual void Main() {}
}
