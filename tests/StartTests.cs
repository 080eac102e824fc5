/*
 * Checks that a new game shows the loading window in the Loading scene and reaches the main menu
 * in the Gameplay scene within six seconds.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void LoadingReachesTheMainMenu()
	{
		Game g = new Game().Do("wait 1");
		Assert.IsType<LoadingWindow>(Game.Top());
		Assert.Equal("Loading", UnityEngine.Application.loadedLevelName);
		g.Do("wait 5");
		Assert.Equal("Gameplay", UnityEngine.Application.loadedLevelName);
		Assert.NotNull(Game.Open<MainMenuWindow>());
		Assert.Null(Game.Open<LoadingWindow>());
	}
}
