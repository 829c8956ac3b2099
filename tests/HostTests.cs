/*
 * Starts the host in a fresh data folder and checks the main menu, the default settings and the
 * copied bundled database. It then checks that escape asks to quit and that a start unable to read
 * the bundled database leaves no copy.
 */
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
			// Sound, level, board and stone, in that order.
			Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { data.gameSound, data.gameLevel, data.gameBoard, data.gameStone });
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(d.DataDir, "GiboList.sqlite")));
			Assert.False(UnityEngine.Engine.QuitRequested);
			d.Do("esc");
			Assert.True(UnityEngine.Engine.QuitRequested);

			// a first start that can't read the bundled database leaves no copy, so the next one copies it
			string db = System.IO.Path.Combine(d.DataDir, "GiboList.sqlite"), assets = UnityEngine.Engine.DataPath;
			System.IO.File.Delete(db);
			UnityEngine.Engine.DataPath = System.IO.Path.Combine(d.DataDir, "no-assets");
			// DataPath is put back in finally, so the Restart below finds the assets.
			try { d.Host.Start(d.DataDir); d.Host.RunUntilIdle(); }
			finally { UnityEngine.Engine.DataPath = assets; }
			Assert.False(System.IO.File.Exists(db));
			d.Restart();
			Assert.Contains("=== MainMenuScene", d.Screen);
		}
	}
}
