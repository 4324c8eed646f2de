using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsSplashesThenMainMenuAndQuitsFromTheExitButton()
		{
			using (Run run = new Run())
			{
				// A click is not taken while the splashes and the dictionary load: no scene loader fade starts.
				Assert.DoesNotContain("SceneLoader", run.Do("frames 1", "click 500 400", "frames 5", "screen"));
				string menu = run.Do("seconds 4", "click 500 400", "seconds 4", "screen");
				Assert.Contains("branding/Splash_1.png", run.Log);
				Assert.Contains("branding/Splash_2.png", run.Log);
				foreach (string button in new[] { "Options", "Extras", "Profiles", "About", "Play" }) Assert.Contains(button, menu);
				string quit = run.Do("click 997 26", "frames 5", "screen");
				Assert.Contains("Quit Game", quit);
				run.Do("click 402 409");
				Assert.True(run.Session.Quit);
			}
		}
	}
}
