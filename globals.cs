/*
 * Shared static settings: the supported languages, the selected language, a 1024 by 768 reference
 * screen size, and frame timing values.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class	globals : MonoBehaviour
{
	/// <summary>
	/// languages and languagecodes are parallel by index, so languageindex, which defaults to 0,
	/// selects English and en together.
	/// </summary>
	public	static	UnityScript.Lang.Array	languages = new UnityScript.Lang.Array(new object[] { "English", "German", "Italian", "Russian", "Maltese" });
	public	static	UnityScript.Lang.Array	languagecodes = new UnityScript.Lang.Array(new object[] { "en", "de", "it", "ru", "mt" });
	public	static	int		languageindex;

	// physical main screen spec
	public	static	int	screenheight = 768;
	public	static	int	screenwidth = 1024;
	public	static	int	conFRAME_TIME = 20;		// milli-seconds
	public	static	int	conTICK_FRAME_MAX = 10;

	public virtual void Main()
	{
	}
}
