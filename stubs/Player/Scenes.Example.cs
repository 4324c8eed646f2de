// The Player's serializer example scene: a cube to copy and the Example script's buttons.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static void Scene_Example()
		{
			GameObject cube = Make("Cube");
			Mesh mesh = new Mesh { name = "Cube" };
			mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0),
				new Vector3(0, 0, 1), new Vector3(1, 0, 1), new Vector3(1, 1, 1), new Vector3(0, 1, 1) };
			mesh.triangles = new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 7, 6, 3, 6, 2, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 };
			mesh.uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1),
				new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			Add<MeshFilter>(cube, f => f.sharedMesh = mesh);
			Add<MeshRenderer>(cube);
			Add<Example>(Make("Example"), e =>
			{
				e.sourceTransform = cube.transform;
				e.DataForIniFile = new[] { "first", "second", "third" };
			});
		}
	}
}
