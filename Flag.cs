/*
 * Serializable pair of textures for a flag's inactive and active state.
 */
using UnityEngine;

[System.Serializable]
public class Flag
{
	public Texture2D inactive;
	public Texture2D active;
}
