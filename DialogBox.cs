/*
 * Holds one dialog line: its text, translation id, style names, avatar, remaining display time and
 * fade state. The controller decrements ttl and steps the alpha each frame. FadeIn and FadeOut
 * only reset alpha to 0 or 1 and set the direction the controller ramps toward.
 */
using UnityEngine;

public class DialogBox : ScriptableObject 
{
	public string id;
	public string text;
	public float ttl;
	public Texture2D avatar;
	public Color color;
	public Rect currentRect;
	
	public bool isDone;
	public bool isFading = true;
	
	public int fadeDirection = 1;
	public float fadingSpeed = 0.9f;
	
	public bool isEditable;

	public bool isIndented;
	
	public string dialogImageStyle;
	public string dialogBoxStyle;
	public string dialogLabelStyle;

	public void FadeIn()
	{
		isFading = true;
		fadeDirection = 1;
		color = new Color(1, 1, 1, 0);
	}
	
	public void FadeOut()
	{
		isFading = true;
		fadeDirection = -1;
		color = new Color(1, 1, 1, 1);
	}
}
