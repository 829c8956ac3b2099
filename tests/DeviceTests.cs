/*
 * Runs the game in a Driver, presses named buttons with Do and checks the text in Screen, which
 * records device calls such as ranking, purchases, banners and analytics.
 */
using com.unity3d.player;
using Xunit;

public class DeviceTests
{
	[Fact]
	public void RankSendsTheWinCountBehindTheIndicator()
	{
		using (Driver d = new Driver())
		{
			GameDataManager.Instance.gameWinCount = 7;
			d.Do("Rank");
			Assert.Contains("opened (singleton) ViewActivity; ranking: score 7 sent, ranking view closed; closed (singleton) ViewActivity", d.Screen);
		}
	}

	[Fact]
	public void AdRemovalKeepsTheButtonUntilPaid()
	{
		using (Driver d = new Driver())
		{
			d.Do("RemoveAD");
			Assert.Contains("opened (singleton) ViewActivity; purchase asked: remove ads, answer false; closed (singleton) ViewActivity", d.Screen);
			Assert.Contains("Buttons: Play, TwoPlay, Record, Rank, Setting, RemoveAD\n", d.Screen);
			// Setting the purchase flag before the second press makes the purchase answer true,
			// after which RemoveAD leaves the button list; the trailing newline checks that no
			// button follows Setting.
			UnityPlayerActivity.AdRemovalPurchased = true;
			d.Do("RemoveAD");
			Assert.Contains("answer true; closed (singleton) ViewActivity", d.Screen);
			Assert.Contains("Buttons: Play, TwoPlay, Record, Rank, Setting\n", d.Screen);
		}
	}

	[Fact]
	public void ScenesReportTheirNamesAndTheBannersFollowTheGameMenu()
	{
		using (Driver d = new Driver())
		{
			Assert.Contains("Since the last screen: top banner shown; analytics: screen MainMenuScene", d.Screen);
			d.Do("TwoPlay");
			Assert.Contains("analytics: screen GameScene", d.Screen);
			d.Do("Back");
			Assert.Contains("centre banner shown; opened ViewMenuTwoPlay", d.Screen);
			d.Do("Close");
			Assert.Contains("closed ViewMenuTwoPlay; centre banner hidden", d.Screen);
		}
	}
}
