/*
 * Starts a Run on a small demo scene in each test and checks one component's behaviour through
 * GameObject.Find, the log, the screen dump or files under the run's folders. Some tests change
 * the copied data first in prepareData, by deleting or writing a file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnitySteer;
using Xunit;

namespace Tests
{
	public class MiscTests
	{
		[Fact]
		public void TrailerOpensTheSurveyPageAndQuitsWhenTheMovieEnds()
		{
			using (Run run = new Run("Trailer"))
			{
				// At 2.5 seconds the fade is not yet enabled and nothing has quit. One second
				// later the survey URL is logged as opened and the session has quit.
				run.Do("seconds 2.5");
				Assert.False(Camera.main.GetComponent<Fade>().enabled);
				Assert.False(run.Session.Quit);
				run.Do("seconds 1");
				Assert.Contains("OpenURL: http://127.0.0.1:8765/", run.Log);
				Assert.True(run.Session.Quit);
			}
			// With url.txt deleted, the missing file is logged once, and the trailer does not quit
			// even after five seconds.
			using (Run run = new Run("Trailer", data => File.Delete(Path.Combine(data, "url.txt"))))
			{
				run.Do("seconds 5");
				Assert.Single(Host.LogLines, l => l.StartsWith("Could not find file"));
				Assert.False(run.Session.Quit);
			}
		}

		[Fact]
		public void VehicleSteersTowardItsTargetWithItsSpeedCapped()
		{
			using (Run run = new Run("Vehicle"))
			{
				AutonomousVehicle vehicle = GameObject.Find("Vehicle").GetComponent<AutonomousVehicle>();
				run.Do("seconds 2");
				Vector3 p = vehicle.transform.position;
				// After two seconds the vehicle has moved along +x while y and z stay exactly
				// zero.
				Assert.True(p.x > 0.5f && p.y == 0 && p.z == 0, p.ToString());
				run.Do("seconds 20");
				// The speed stays within 2, with a small tolerance. Twenty seconds later the
				// vehicle is within 0.5 of (10, 0, 0).
				Assert.True(vehicle.Velocity.magnitude <= 2.0001f);
				Assert.True(Vector3.Distance(vehicle.transform.position, new Vector3(10, 0, 0)) < 0.5f, vehicle.transform.position.ToString());
			}
		}

		[Fact]
		public void CombineChildrenMergesMeshesPerMaterial()
		{
			using (Run run = new Run("CombinedMeshes"))
			{
				run.Do("frames 1");
				GameObject wall = GameObject.Find("Wall");
				Mesh mesh = wall.GetComponent<MeshFilter>().sharedMesh;
				// Two quads of four vertices each under one material. The second quad's indices
				// are offset by 4, and its vertex 6 is (2, 1, 0).
				Assert.Equal(8, mesh.vertices.Length);
				Assert.Equal(new[] { 0, 1, 2, 0, 2, 3, 4, 5, 6, 4, 6, 7 }, mesh.triangles);
				Assert.Equal(new Vector3(2, 1, 0), mesh.vertices[6]);
				Assert.Equal("Stone", wall.renderer.material.name);
				// The child renderers that were merged are switched off.
				Assert.False(GameObject.Find("Wall/Brick_1").renderer.enabled);
				Transform props = GameObject.Find("Props").transform;
				// Takes the children named Combined mesh under Props and keys each by material
				// name plus vertex count. Sorting makes creation order irrelevant, leaving one
				// four-vertex mesh per material.
				string[] combined = props.Cast<Transform>().Where(t => t.gameObject.name == "Combined mesh").Select(t => t.renderer.material.name + t.GetComponent<MeshFilter>().sharedMesh.vertices.Length).OrderBy(s => s).ToArray();
				Assert.Equal(new[] { "Stone4", "Wood4" }, combined);
			}
		}

		[Fact]
		public void EnabledImageEffectsPassTheirSettingsToTheirMaterials()
		{
			using (Run run = new Run("ImageEffects"))
			{
				string screen = run.Do("frames 1", "screen");
				Assert.Contains("effect TwirlEffect TwirlEffect _Angle 120 _CenterRadius (0.5, 0.5, 0.3, 0.3)", screen);
				Assert.Contains("effect SepiaToneEffect SepiaToneEffect", screen);
				Assert.DoesNotContain("Vortex", screen);
			}
		}

		[Fact]
		public void FrameAnimationsPlayFadeLoopAndPause()
		{
			using (Run run = new Run("FrameAnimation"))
			{
				// Four frames in, the found effect shows its second frame at half alpha.
				Assert.Contains("guitexture FoundEffect Found_2 alpha 0.50", run.Do("frames 4", "screen"));
				// It reaches Found_4 and still shows it four frames later, so it does not loop
				// back.
				run.Do("frames 20");
				Assert.Equal("Found_4", GameObject.Find("FoundEffect").guiTexture.texture.name);
				run.Do("frames 4");
				Assert.Equal("Found_4", GameObject.Find("FoundEffect").guiTexture.texture.name);
				Assert.StartsWith("Sea_", GameObject.Find("Sea").renderer.material.mainTexture.name);
				Assert.Equal(-300, GameObject.Find("Cloud").transform.position.x);
				Assert.Contains("1\n0.5", run.Log);
				Texture loading = GameObject.Find("Loading").guiTexture.texture;
				// With isDone cleared, the Loading texture must have changed six seconds later.
				SceneLoader.GetInstance().isDone = false;
				run.Do("seconds 6");
				Assert.NotSame(loading, GameObject.Find("Loading").guiTexture.texture);
				Assert.True(GameObject.Find("Bat").animation.IsPlaying("idle"));
				Assert.Null(GameObject.Find("Bat").GetComponent<AnimDelay>());
				Assert.NotEqual(Quaternion.identity, GameObject.Find("Cube").transform.rotation);
			}
		}

		[Fact]
		public void AnInnerSceneIsRemovedAndIsDoneOnlyOnceTheScreenIsClear()
		{
			using (Run run = new Run("Definitions"))
			{
				SceneLoader loader = SceneLoader.GetInstance();
				loader.StartCoroutine(loader.LoadInnerScene("Vehicle"));
				run.Do("seconds 5");
				Assert.NotNull(GameObject.Find("Vehicle"));
				// Frames are stepped one at a time until the loader reports done. Then its overlay
				// and the inner scene's Vehicle must both be gone.
				loader.StartCoroutine(loader.RemoveInnerScene());
				while (!loader.isDone) run.Do("frames 1");
				Assert.DoesNotContain("guitexture SceneLoader", run.Do("screen"));
				Assert.Null(GameObject.Find("Vehicle"));
			}
		}

		[Fact]
		public void DefinitionsFillKnownKeysFromTheTextAsset()
		{
			using (Run run = new Run("Definitions"))
			{
				Assert.Contains("Definitions.levelWidth = 1024", run.Log);
				Assert.Contains("Definitions.itemNames = Key, rusty|Candle|Skull", run.Log);
				Assert.DoesNotContain("rainy", run.Log);
			}
		}

		[Fact]
		public void FacebookHelpersReadPropertiesAndPostToTheFeed()
		{
			// data/../prefs is the run's Prefs folder, since Data and Prefs share one temporary
			// root.
			using (Run run = new Run("Facebook", data => File.WriteAllText(Path.Combine(data, "..", "prefs", "facebook-users.txt"), "me|name=Ann Player\n")))
			{
				Assert.Contains("Facebook name: Ann Player", run.Log);
				// A property missing from the users file reads as null.
				Assert.Null(UFacebook.GetUserProperty("me", "email"));
				Assert.Contains("message=Hello from the Player", File.ReadAllText(Path.Combine(run.Prefs, "facebook-feed.txt")));
			}
		}
	}
}
