/*
 * Drives the Example scene only through its on-screen buttons and checks the results in three
 * places: the log, files in the run's copied data folder, and the mesh objects left in the scene.
 * The prepareData callback writes an empty art.psd into the copied Resources folder before the
 * Player starts, so the log can be expected to name that file's full path.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ExampleTests
	{
		[Fact]
		public void ExampleButtonsCopyTheCubeThroughBytesStringsAndFilesAndSwitchLanguage()
		{
			using (Run run = new Run("Example", data => File.WriteAllBytes(Path.Combine(data, "Resources", "art.psd"), new byte[0])))
			{
				// DecodeEnum before any EncodeEnum only logs the error; then both work.
				run.Do("click 10 240", "click 10 215", "click 10 240");
				Assert.Contains("Class OwnClasses and enum Second", run.Log);
				run.Do("click 10 10", "click 10 30", "click 10 60", "click 10 90", "click 10 115", // compressed mesh and GO
					"click 10 150", "seconds 1.1", "click 10 180", "click 10 275", "click 10 300", // RPC string, encrypted
					"click 10 340", "click 10 360", "click 10 400", "click 10 425", // encrypted files, saved file
					"click 900 20", "click 900 45", "click 900 105", "click 900 140", "click 530 645");
				// The whole click sequence may log just one line beginning with ERROR.
				Assert.Single(run.Log.Split('\n'), l => l.StartsWith("ERROR"));
				Assert.Contains(Path.Combine(run.Data, "Resources", "art.psd"), run.Log);
				Assert.True(File.Exists(Path.Combine(run.Data, "temp", "222", "Cube.unk")));
				Assert.Contains("Ini file loaded", run.Log);
				// After the copy buttons, seven mesh filters must exist. Each must hold 36
				// triangle indices, which is 12 triangles, the count of a cube.
				MeshFilter[] copies = Object.FindObjectsOfType(typeof(MeshFilter)).Cast<MeshFilter>().ToArray();
				Assert.Equal(7, copies.Length);
				Assert.All(copies, f => Assert.Equal(36, f.sharedMesh.triangles.Length));
				string screen = run.Do("screen");
				Assert.Contains("Ini speichern", screen);
				Assert.Contains("[x] Deutsch", screen);
			}
		}
	}
}
