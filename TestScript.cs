/*
 * Component that holds references set in the Unity inspector: prefabs, GUI skins, per-round search
 * counts, and links to level, item, action tab and game flow scripts. It has no behaviour of its
 * own.
 */
using System;
using UnityEngine;

[Serializable]
public class	TestScript : MonoBehaviour
{
	public	GameObject	cameraPrefab;
	public	GameObject	pointsPrefab;
	public	GUISkin		itemNamesSkin;
	public	GUISkin		timeSkin;
	public	GUISkin		scoreSkin;
	public	GUISkin		componentsSkin;
	public	GUISkin		dialogSkin;

	public	int[]		itemsToSearchPerRound;
	public	GLScript	thisGL;
	public	GLScript	innerGL;

	public	GameObject innerGC;

	public	GOsScript	items;
	public	GOsScript	menuItems;
	public	GameObject	back;

	public	UnityScript.Lang.Array		gameFlowItems = new UnityScript.Lang.Array();
	public	ActiontabScript	actionTab;
	public	GameflowStrings	stringTab;

	public virtual void Main()
	{
	}

}
