/*
 * Pairs a level name with its texture; serializable, so Unity stores it.
 */
using UnityEngine;

[System.Serializable]
public class Thumbnail 
{
	public string levelName;
	public Texture2D thumbnail;
}
