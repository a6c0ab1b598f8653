using UnityEngine;
using Xunit;

/// <summary>
/// One short test a job of ../shared/jobs.md, played through the example's scene.
/// </summary>
public class JobTests
{
	[Fact]
	public void LaunchShowsTheTitlePausedAndFadesIn()
	{
		using (Play play = new Play()) {
			play.host.Wait(1f);
			Assert.Equal("GameScene", Application.loadedLevelName);
			Assert.Contains("[Title Panel]", play.Screen);
			Assert.Equal(0f, play.Find("Screen Fader").renderer.material.GetColor("_Color").a);
			Assert.Equal(0f, GameStats.GetDistance());
		}
	}
}
