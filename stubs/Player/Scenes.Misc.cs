// The Player's scenes for the remaining jobs: intro trailer, steering vehicle, combined meshes, image effects,
// frame animation, level definitions and the Facebook helpers. Each holds its scripts as a scene would.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnitySteer;

namespace Player
{
	public static partial class Scenes
	{
		/// <summary>The intro trailer: a movie of a few seconds; the camera's Fade is switched off by the trailer.</summary>
		static void Scene_Trailer()
		{
			GameObject plane = Make("FadePlane");
			Add<MeshRenderer>(plane);
			plane.active = false;
			Camera camera = MainCamera();
			Add<Fade>(camera.gameObject, f => f.fadePlane = plane.transform);
			GameObject trailer = Make("Trailer");
			Add<MeshRenderer>(trailer);
			Add<AudioSource>(trailer);
			Add<TrailerScript>(trailer, t => t.movieTexture = new MovieTexture { name = "Trailer", duration = 3 });
		}

		/// <summary>A vehicle steered toward a point; a second, disabled steering pulls the other way.</summary>
		static void Scene_Vehicle()
		{
			MainCamera();
			GameObject vehicle = Make("Vehicle");
			Add<MeshRenderer>(vehicle, r => r.material.mainTexture = Blank("Vehicle"));
			Add<AutonomousVehicle>(vehicle, v => v.MaxSpeed = 2);
			Add<SteerForPoint>(vehicle, s => s.TargetPoint = new Vector3(10, 0, 0));
			Add<SteerForPoint>(vehicle, s => { s.TargetPoint = new Vector3(0, -10, 0); s.enabled = false; });
		}

		/// <summary>Two groups of quads: "Wall" shares one material, "Props" uses two.</summary>
		static void Scene_CombinedMeshes()
		{
			MainCamera();
			Material stone = new Material(Shader.Find("Diffuse")) { name = "Stone" }, wood = new Material(Shader.Find("Diffuse")) { name = "Wood" };
			GameObject wall = Make("Wall");
			wall.transform.position = new Vector3(5, 0, 0);
			Add<CombineChildren>(wall);
			Quad("Brick_1", wall, new Vector3(0, 0, 0), stone);
			Quad("Brick_2", wall, new Vector3(1, 0, 0), stone);
			GameObject props = Make("Props");
			Add<CombineChildren>(props);
			Quad("Crate", props, new Vector3(0, 1, 0), wood);
			Quad("Statue", props, new Vector3(2, 1, 0), stone);
		}

		static void Quad(string name, GameObject parent, Vector3 localPosition, Material material)
		{
			GameObject go = Make(name, parent.transform);
			go.transform.localPosition = localPosition;
			Mesh mesh = new Mesh { name = name };
			mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(0, 1, 0) };
			mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
			Add<MeshFilter>(go, f => f.sharedMesh = mesh);
			Add<MeshRenderer>(go, r => r.sharedMaterial = material);
		}

		/// <summary>The main camera with the three image effects the levels use.</summary>
		static void Scene_ImageEffects()
		{
			Camera camera = MainCamera();
			Add<SepiaToneEffect>(camera.gameObject);
			Add<TwirlEffect>(camera.gameObject, t => t.angle = 120);
			Add<VortexEffect>(camera.gameObject, v => v.enabled = false);
		}

		/// <summary>Frame animations (a found effect with fade, the sea on a renderer), an idle delay, a drifting cloud, a sound demo and a turning cube.</summary>
		static void Scene_FrameAnimation()
		{
			MainCamera();
			GameObject found = Make("FoundEffect");
			FullScreen(found, Blank("Found_0"));
			Add<AnimationPlayer>(found);
			Add<Anim>(found, a => { a.startFrame = 0; a.endFrame = 4; a.loopCount = 1; a.frames = Enumerable.Range(0, 5).Select(i => Blank("Found_" + i)).ToArray(); });
			Add<FoundEffect>(found);
			GameObject sea = Make("Sea");
			Add<MeshRenderer>(sea);
			Add<AnimationPlayer>(sea);
			Add<Anim>(sea, a => { a.startFrame = 0; a.endFrame = 2; a.isInfinite = true; a.frames = Enumerable.Range(0, 3).Select(i => Blank("Sea_" + i)).ToArray(); });
			Add<SeaController>(sea);
			GameObject bat = Make("Bat");
			Add<Animation>(bat, a => { AnimationClip idle = Clip(1); idle.wrapMode = WrapMode.Loop; a.AddClip(idle, "idle"); });
			Add<AnimDelay>(bat);
			GameObject cloud = Make("Cloud");
			cloud.transform.position = new Vector3(250, 40, 5);
			Add<MeshRenderer>(cloud, r => r.material.mainTexture = Blank("Cloud"));
			Add<MovementController>(cloud);
			GameObject demo = Make("Demo");
			Add<AudioSource>(demo);
			Add<AudioSource>(demo, a => a.volume = 0.5f);
			Add<Demo>(demo);
			GameObject cube = Make("Cube");
			Add<OwnScript>(cube);
		}

		/// <summary>The level definitions the editor parsed from the data folder's text asset; their fields are logged.</summary>
		static void Scene_Definitions()
		{
			Definitions definitions = ScriptableObject.CreateInstance<Definitions>();
			definitions.Parse((TextAsset)Resources.Load("Definitions"));
			foreach (FieldInfo f in typeof(Definitions).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				object v = f.GetValue(definitions);
				if (v != null) Debug.Log("Definitions." + f.Name + " = " + (v is Array ? string.Join("|", ((Array)v).Cast<object>()) : v));
			}
		}

		/// <summary>The Facebook helpers with a player's token: the user's name is asked for and a message posted.</summary>
		static void Scene_Facebook()
		{
			Add<UFacebook>(Make("Facebook"));
			UFacebook.MagicToken = "player-token";
			Debug.Log("Facebook name: " + (UFacebook.GetUserProperty("me", "name") ?? "null"));
			UFacebook.PostMessage("me", "Hello from the Player", "", "http://127.0.0.1:8765/", "Game", "", "", "");
		}
	}
}
