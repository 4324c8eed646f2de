/*
 * Exposes eighteen public AudioClip fields, set in the Unity inspector or by other code, and does
 * nothing else: it plays no clip, and its Main method is empty.
 */
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class MusicScript : MonoBehaviour {
	public AudioClip music1;
	public AudioClip music2;
	public AudioClip music3;
	public AudioClip music3b;
	public AudioClip music4;
	public AudioClip musicInChurch;
	public AudioClip musicInChurch2;
	public AudioClip musicEnd;
	public AudioClip musicEndStrings;
	public AudioClip musicGrendel;
	public AudioClip musicNext1;
	public AudioClip musicNext2;
	public AudioClip musicNext3;
	public AudioClip musicNext4;
	public AudioClip musicNext5;
	public AudioClip musicNext6;
	public AudioClip musicNext7;
	public AudioClip musicTheme;
	public MusicScript() {
	}
	public virtual void  Main (){
	}
}
