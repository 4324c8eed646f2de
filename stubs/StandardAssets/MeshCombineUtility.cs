// Replacement for the engine's standard-asset MeshCombineUtility: combines mesh instances into one mesh.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges only vertices, normals and uv, and ignores generateStrips, whereas the standard asset
/// also merges tangents, colours and second uv and can build strips.
/// </summary>
public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>Vertices are moved by each instance's matrix; each instance's triangles follow, renumbered.</summary>
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines)
		{
			if (combine.mesh == null) continue;
			int offset = vertices.Count;
			foreach (Vector3 v in combine.mesh.vertices) vertices.Add(combine.transform.MultiplyPoint(v));
			foreach (Vector3 n in combine.mesh.normals) normals.Add(combine.transform.MultiplyVector(n).normalized);
			uv.AddRange(combine.mesh.uv);
			foreach (int t in combine.mesh.GetTriangles(combine.subMeshIndex)) triangles.Add(t + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
