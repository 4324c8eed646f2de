/*
 * Draws a full-screen black or white texture whose alpha ramps each frame, for screen fades.
 * FadeIn starts opaque and clears, FadeOut starts clear and covers, and isDone turns true once the
 * ramp ends. The object persists across scene loads, deactivates itself when more than one camera
 * exists, and uses black until a fade picks a texture.
 */
using UnityEngine;

public class FadeEffect : MonoBehaviour
{
	public Texture2D whiteTexture;
	public Texture2D blackTexture;
	public float fadeSpeed = 0.3f;
	public int drawDepth = -1000;
	
	public bool isDone;
	
	private float _alpha;
	private int _fadeDir = -1;
	private Texture2D _currentTexture;
	
	private void Awake()
	{
		if (Camera.allCameras.Length > 1) {
			gameObject.active = false;
		}
		
		DontDestroyOnLoad(gameObject);
	}
	
	private void Start()
	{
		_currentTexture = blackTexture;
	}
	
	private void OnGUI()
	{
		// OnGUI runs for every event of a frame; alpha steps once a frame, on Repaint.
		if (Event.current.type == EventType.Repaint)
			_alpha += _fadeDir * fadeSpeed * Time.deltaTime;
		_alpha = Mathf.Clamp01(_alpha);
		
		GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, _alpha);
		// The very low depth places the overlay above GUI drawn at higher depth values.
		GUI.depth = drawDepth;
		// The overlay is drawn even at alpha 0, using the GUI color's RGB with this alpha.
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _currentTexture);

		if ((_fadeDir == -1 && _alpha == 0) || (_fadeDir == 1 && _alpha == 1))
		{
			isDone = true;
		}
	}
	
	public void FadeIn() 
	{
		FadeIn(false);
	}
	
	/// <summary>
	/// Each call chooses the texture anew, so a white fade is not carried over to the next fade.
	/// </summary>
	public void FadeIn(bool isWhite)
	{
		_currentTexture = blackTexture;
		
		if (isWhite) {
			_currentTexture = whiteTexture;
		}
		
		_alpha = 1;
		_fadeDir = -1;
		isDone = false;
	}
	
	public void FadeOut()
	{
		FadeOut(false);
	}
	
	public void FadeOut(bool isWhite)
	{
		_currentTexture = blackTexture;
		
		if (isWhite) {
			_currentTexture = whiteTexture;
		}
		
		_alpha = 0;
		_fadeDir = 1;
		isDone = false;
	}
}
