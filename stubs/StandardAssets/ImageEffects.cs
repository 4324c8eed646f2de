// Replacement for the engine's standard-asset image effects (ImageEffectBase, ImageEffects, BlurEffect, Vignetting).
// Nothing is rendered here: effects hold their settings and pass them to their material.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material _material;

	public Material material
	{
		get
		{
			if (_material == null) _material = new Material(shader ?? Shader.Find(GetType().Name));
			return _material;
		}
	}
}

public static class ImageEffects
{
	/// <summary>Passes the angle, centre and radius to the material and copies source to destination.</summary>
	public static void RenderDistortion(Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius)
	{
		material.SetFloat("_Angle", angle);
		material.SetVector("_CenterRadius", new Vector4(center.x, center.y, radius.x, radius.y));
		Graphics.Blit(source, destination, material);
	}
}

public class BlurEffect : MonoBehaviour
{
	public int iterations = 3;
	public float blurSpread = 0.6f;
}

public class Vignetting : MonoBehaviour
{
	public float vignetteIntensity = 0.375f;
	public float chromaticAberrationIntensity;
	public float blurVignette;
}
