/*
 * Camera image effect that, on each camera render, passes the inherited material and the public
 * angle, center and radius to ImageEffects.RenderDistortion.
 */
using UnityEngine;

/// <summary>
/// The attribute makes the effect render in the editor as well as in play mode.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Twirl")]
public class TwirlEffect : ImageEffectBase {
	public Vector2 radius = new Vector2(0.3f,0.3f);
	public float angle = 50.0f;
	public Vector2 center = new Vector2(0.5f,0.5f);
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
