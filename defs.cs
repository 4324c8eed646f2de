/*
 * Static tables of integer codes: fade modes numbered 0 to 5, point values for each kind of found
 * item, and item kind ids 0 to 7.
 */
using System;
using UnityScript.Lang;
using UnityEngine;
using Object = System.Object;

[Serializable]
public class	defs : MonoBehaviour
{
	public static	int	NoFading = 0, 
		FadeOut = 1,
		FadeIn = 2,
		FadeRotation = 3,
		FadeHigh = 4,
		FadeSwitchOff = 5;


	/// <summary>
	/// Score and id entries pair by name, so scoreHiddenItem (500) goes with idHiddenItem (3); the
	/// time bonus factor has no matching id.
	/// </summary>
	public static	int	scoreSkillLevel1Item = 100,
		scoreSkillLevel2Item = 200,
		scoreSkillLevel3Item = 300,
		scoreHiddenItem = 500,
		scoreInventoryItem = 1000,
		scoreInventoryItemUsed = 1000,
		scoreBonusItem = 400,
		scoreBonusItemAll = 10000,
		scoreTimeBonusFactor = 2;

	public	static	int	idSkillLevel1Item = 0,
		idSkillLevel2Item = 1,
		idSkillLevel3Item = 2,
		idHiddenItem = 3,
		idInventoryItem = 4,
		idInventoryItemUsed = 5,
		idBonusItem = 6,
		idBonusItemAll = 7;


	public virtual void Main() {}

}
