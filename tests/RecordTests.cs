/*
 * Checks the record of finished single games. The record menu lists and deletes records, and the
 * replay scene steps through a record forwards and back. The replay ignores board taps, restores
 * captured and promoted stones and shows a mate again. WinAGame resumes the saved mate in one, so
 * each record holds five moves: four saved and d1-h5.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

public class RecordTests
{
	static string Board(Driver d) { return string.Join("/", Enumerable.Range(1, 8).Reverse().Select(d.Row)); }

	/// <summary>Finishes a single game with the player's mate in one and goes back to the menu.</summary>
	static void WinAGame(Driver d)
	{
		d.SaveMateInOne();
		d.Do("Play", "Yes", "d1", "h5");
		Assert.Contains("You Win", d.Screen);
		d.Do("No");
	}

	[Fact]
	public void RecordListsFinishedGamesAndDeletesOne()
	{
		using (Driver d = new Driver())
		{
			WinAGame(d);
			// The two games end more than a second apart, since a record's index is its time in
			// seconds, as RulesTests checks.
			Thread.Sleep(1100);
			WinAGame(d);
			d.Do("Record");
			const string item = @"\d\d/\d\d/\d{4} : 5 move";
			// 2/100 is the number of records against the most the list keeps.
			Assert.Matches("Popup RecordMenu: 2/100; itemRecord0: " + item + "; itemRecord1: " + item + "\n", d.Screen);
			d.Do("itemRecord0/Del");
			// The remaining item keeps its name itemRecord1 until the menu is opened again.
			Assert.Matches("Popup RecordMenu: 1/100; itemRecord1: " + item + "\n", d.Screen);
			d.Do("Close", "Record");
			Assert.Matches("Popup RecordMenu: 1/100; itemRecord0: " + item + "\n", d.Screen);
			// One record file is left, apart from the file named just gibo.
			Assert.Single(Directory.GetFiles(d.DataDir, "gibo*"), f => Path.GetFileName(f) != "gibo");
			Assert.Equal(2, GameDataManager.Instance.gameWinCount);
		}
	}

	[Fact]
	public void ReplayStepsThroughTheRecordWithoutTaps()
	{
		using (Driver d = new Driver())
		{
			WinAGame(d);
			d.Do("Record", "Enter");
			Assert.Contains("GiboCount 0/5", d.Screen);
			string start = Board(d);
			Assert.Equal("r n b q k b n r", d.Row(8));
			Assert.Equal("R N B Q K B N R", d.Row(1));
			// Everything above the labels, the board included, must stay the same after a tap on
			// e2.
			string before = d.Screen.Substring(0, d.Screen.IndexOf("Labels"));
			d.Do("e2");
			Assert.Equal(before, d.Screen.Substring(0, d.Screen.IndexOf("Labels")));
			d.Do("Next");
			Assert.Contains("GiboCount 1/5", d.Screen);
			Assert.Equal(". . . . P . . .", d.Row(4));
			d.Do("NextFive");
			Assert.Contains("GiboCount 5/5", d.Screen);
			Assert.Contains("opened ViewCheckMate; closed ViewCheckMate", d.Screen);
			Assert.Contains("Popup ViewResult: title result_win; You Win", d.Screen);
			// The position after 1. e4 f6 2. d4 g5 3. Qh5 mate.
			Assert.Equal("r n b q k b n r/p p p p p . . p/. . . . . p . ./. . . . . . p Q/. . . P P . . ./. . . . . . . ./P P P . . P P P/R N B . K B N R", Board(d));
			// Next at the last move stays at 5/5.
			d.Do("No", "Next");
			Assert.Contains("GiboCount 5/5", d.Screen);
			d.Do("Prev");
			Assert.Contains("GiboCount 4/5", d.Screen);
			// Prev took back Qh5, so the queen is on d1 again.
			Assert.Equal("R N B Q K B N R", d.Row(1));
			d.Do("PrevFive");
			Assert.Contains("GiboCount 0/5", d.Screen);
			Assert.Equal(start, Board(d));
			d.Do("Back");
			Assert.Contains("=== MainMenuScene", d.Screen);
		}
	}

	/// <summary>Stepping back over a capture and a promotion gives each side its stones again.</summary>
	[Fact]
	public void ReplayBackToTheStartRestoresBothSidesStones()
	{
		using (Driver d = new Driver())
		{
			// h4 g5 hxg5 Nf6 g6 a6 g7 a5 g8=Q
			int[,] m = { { 1, 7, 3, 7 }, { 6, 6, 4, 6 }, { 3, 7, 4, 6 }, { 7, 6, 5, 5 }, { 4, 6, 5, 6 }, { 6, 0, 5, 0 }, { 5, 6, 6, 6 }, { 5, 0, 4, 0 }, { 6, 6, 7, 6 } };
			System.Collections.Generic.List<MoveWay> moves = new System.Collections.Generic.List<MoveWay>();
			for (int i = 0; i < m.GetLength(0); i++)
				moves.Add(new MoveWay { nSrcRow = m[i, 0], nSrcCols = m[i, 1], nDesRow = m[i, 2], nDesCols = m[i, 3] });
			moves[8].nType = (int)Enums.Way.PROMOTION;
			// The ninth move is a promotion to a white queen.
			moves[8].promotionStone.SetStoneState((int)Enums.Stone.QUEEN, 0, true, 14);
			GiboListManager.Instance.SaveList(moves);
			// Five steps and then four more reach the end of all nine moves.
			d.Do("Record", "Enter", "NextFive", "Next", "Next", "Next", "Next");
			Assert.Equal("r n b q k b Q r", d.Row(8));
			d.Do("PrevFive", "Prev", "Prev", "Prev", "Prev");
			Assert.Contains("GiboCount 0/9", d.Screen);
			foreach (Player p in d.Find<GiboScene>().playerList)
				Assert.Equal("1 1 2 2 2 8", Driver.Counts(p));
		}
	}

	/// <summary>After a replayed mate the turn must pass on, or Prev hands it to the wrong side and the
	/// mate is no longer seen when it is replayed again.</summary>
	[Fact]
	public void ReplayShowsTheMateAgainAfterSteppingBack()
	{
		using (Driver d = new Driver())
		{
			WinAGame(d);
			d.Do("Record", "Enter", "NextFive", "No", "Prev", "Next");
			Assert.Contains("opened ViewCheckMate", d.Screen);
		}
	}
}
