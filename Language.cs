/*
 * Serializable pairing of a language code with its Flag textures.
 */
using System;
using UnityEngine;

[ Serializable ]
public class Language 
{
	public string code;
	public Flag flag;
}
