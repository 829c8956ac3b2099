using Xunit;

public class HostTests
{
	[Fact]
	public void StartReachesTheMainMenuWithTheBundledSettingsAndEscapeQuits()
	{
		using (Driver d = new Driver())
		{
			Assert.Contains("=== MainMenuScene", d.Screen);
			Assert.Contains("Buttons: Play, TwoPlay, Record, Rank, Setting, RemoveAD", d.Screen);
			Assert.Contains("top banner shown", d.Screen);
			GameDataManager data = GameDataManager.Instance;
			Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { data.gameSound, data.gameLevel, data.gameBoard, data.gameStone });
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(d.DataDir, "GiboList.sqlite")));
			Assert.False(UnityEngine.Engine.QuitRequested);
			d.Do("esc");
			Assert.True(UnityEngine.Engine.QuitRequested);
		}
	}
}
