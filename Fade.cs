/*
 * Fades a plane in front of the camera by changing its material alpha. On first use it
 * instantiates a copy of fadePlane at z = drawDepth and then writes the alpha to the copy's _Color
 * on every GUI event. FadeIn goes from opaque to clear and FadeOut the reverse, and isDone turns
 * true at the end. The object persists across scene loads and deactivates itself when more than
 * one camera exists.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{
	public Transform fadePlane;
	public float fadeSpeed = 0.3f;
	public int drawDepth = -10;

	public bool isDone;

	private float _alpha;
	private int _fadeDir = -1;
	private string _shaderColorName = "_Color";

	private Transform fp;
	private Color _c;

	/// <summary>
	/// Keeps the material's RGB and replaces only its alpha.
	/// </summary>
	private void SetTransparency() {
		if (!fp) {
			fp = Instantiate(fadePlane, new Vector3(0, 0, drawDepth), Quaternion.identity) as Transform;
		}
		
		_c = fp.renderer.material.GetColor(_shaderColorName);
		_c.a = _alpha;
		fp.renderer.material.SetColor(_shaderColorName, _c);
	}
	
	private void Awake()
	{
		if (Camera.allCameras.Length > 1) {
			gameObject.active = false;
		}
		
		DontDestroyOnLoad(gameObject);
		SetTransparency();
	}
	
	private void OnGUI()
	{
		// OnGUI runs for every event of a frame; alpha steps once a frame, on Repaint.
		if (Event.current.type == EventType.Repaint)
			_alpha += _fadeDir * fadeSpeed * Time.deltaTime;
		_alpha = Mathf.Clamp01(_alpha);
		
		SetTransparency();

		// Exact comparison works because Clamp01 returns exactly 0 or 1 at the ends.
		if ((_fadeDir == -1 && _alpha == 0) || (_fadeDir == 1 && _alpha == 1))
		{
			isDone = true;
		}
	}
	
	public void FadeIn() 
	{
		_alpha = 1;
		_fadeDir = -1;
		isDone = false;
	}
	
	public void FadeOut()
	{
		_alpha = 0;
		_fadeDir = 1;
		isDone = false;
	}
}
