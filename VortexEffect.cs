/*
 * Camera image effect that, on each camera render, passes the inherited material and the public
 * angle, center and radius to ImageEffects.RenderDistortion.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Vortex")]
public class VortexEffect : ImageEffectBase {
	/// <summary>
	/// Same call as the twirl effect, but the default radius here is 0.4 rather than 0.3.
	/// </summary>
	public Vector2 radius = new Vector2(0.4f,0.4f);
	public float angle = 50.0f;
	public Vector2 center = new Vector2(0.5f,0.5f);
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		ImageEffects.RenderDistortion (material, source, destination, angle, center, radius);
	}
}
