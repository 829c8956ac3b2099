/*
 * Plays whole games through the Driver as a player would and checks what the screen prints: single
 * games against the computer, two-player games ended by mate, promotion, undo, the game menu and
 * resuming a saved game. Each test owns a Driver in a using block, so its data folder and engine
 * state go away when the test ends. A move is typed as two squares: a tap on the stone, then one
 * on its destination.
 */
using System.Linq;
using Xunit;

public class GameTests
{
	/// <summary>
	/// The opening position as Board joins it: rank 8 first, ranks split by "/", empty squares as
	/// ".".
	/// </summary>
	const string Start = "r n b q k b n r/p p p p p p p p/. . . . . . . ./. . . . . . . ./. . . . . . . ./. . . . . . . ./P P P P P P P P/R N B Q K B N R";

	/// <summary>
	/// A rank that Row can't find comes back null, and string.Join prints null as empty, so a
	/// missing board fails the comparison instead of throwing.
	/// </summary>
	static string Board(Driver d) { return string.Join("/", Enumerable.Range(1, 8).Reverse().Select(d.Row)); }

	[Fact]
	public void SingleGameTheComputerAnswersATappedMove()
	{
		using (Driver d = new Driver())
		{
			d.Do("Play");
			// Two stones tapped in one frame: the first one's lift is stopped before it starts.
			Board board = d.Find<Board>();
			// Row 1 column 4 is e2 and column 3 is d2; rows and columns count from 0, with white's
			// back rank as row 0.
			board.OnClickStone(1, 4);
			board.OnClickStone(1, 3);
			d.Do("wait 1");
			// Only d2, the later tap, shows the lift mark ^.
			Assert.Contains(" 2  P  P  P  P^ P  P  P  P   2", d.Screen);
			d.Do("e2");
			// Selecting e2 marks both forward squares, e3 and e4.
			Assert.Contains(" 4  .  .  .  .  .* .  .  .   4", d.Screen);
			Assert.Contains(" 3  .  .  .  .  .* .  .  .   3", d.Screen);
			d.Do("e4");
			Assert.Equal(". . . . P . . .", d.Row(4));
			Assert.NotEqual("r n b q k b n r/p p p p p p p p", d.Row(8) + "/" + d.Row(7));
			Assert.Contains("to move: white", d.Screen);
		}
	}

	[Fact]
	public void TwoPlayMateOfEitherSideNamesItsWinnerAndYesPlaysAgain()
	{
		using (Driver d = new Driver())
		{
			// Scholar's mate: e4 e5 Bc4 Nc6 Qh5 Nf6 Qxf7.
			d.Do("TwoPlay", "e2", "e4", "e7", "e5", "f1", "c4", "b8", "c6", "d1", "h5", "g8", "f6", "h5", "f7");
			Assert.Contains("opened ViewCheckMate; closed ViewCheckMate", d.Screen);
			Assert.Contains("Popup ViewResult: title result_win; Player1 Win!!", d.Screen);
			// the new game starts with no moves to undo
			d.Do("Yes", "Undo");
			Assert.Equal(Start, Board(d));
			// Fool's mate, won by black: f3 e5 g4 Qh4.
			d.Do("f2", "f3", "e7", "e5", "g2", "g4", "d8", "h4");
			Assert.Contains("opened ViewCheckMate; closed ViewCheckMate", d.Screen);
			Assert.Contains("Player2 Win!!", d.Screen);
		}
	}

	[Fact]
	public void PromotionTakesTwoTapsOnTheSamePiece()
	{
		using (Driver d = new Driver())
		{
			d.Do("TwoPlay", "h2", "h4", "g7", "g5", "h4", "g5", "g8", "f6", "g5", "g6", "a7", "a6", "g6", "g7", "a6", "a5", "g7", "g8");
			Assert.Contains("opened ViewPromotion", d.Screen);
			// Tapping Rook and then Knight only changes the choice; the popup stays until Knight
			// is tapped again.
			d.Do("Rook", "Knight");
			Assert.Contains("Popup ViewPromotion", d.Screen);
			d.Do("Knight");
			Assert.DoesNotContain("Popup ViewPromotion", d.Screen);
			Assert.Equal("r n b q k b N r", d.Row(8));
			Assert.Contains("to move: black", d.Screen);
		}
	}

	[Fact]
	public void UndoTakesBackTwoMovesAndNeedsTwo()
	{
		using (Driver d = new Driver())
		{
			d.Do("Play", "e2", "e4", "Undo");
			Assert.Equal(Start, Board(d));
			Assert.Contains("to move: white", d.Screen);
			d.Do("Back", "Ok", "TwoPlay", "e2", "e4", "Undo");
			Assert.Equal(". . . . P . . .", d.Row(4));
			Assert.Contains("to move: black", d.Screen);
			// two captures taken back give each side its stone again
			d.Do("d7", "d5", "e4", "d5", "d8", "d5", "Undo");
			Assert.Equal(". . . p . . . ./. . . . P . . .", d.Row(5) + "/" + d.Row(4));
			foreach (Player p in d.Find<GameScene>().playerList)
				Assert.Equal("1 1 2 2 2 8", Driver.Counts(p));
		}
	}

	[Fact]
	public void GameMenuClosesOrLeavesASingleGameAsALoss()
	{
		using (Driver d = new Driver())
		{
			d.Do("Play", "e2", "e4", "Back");
			Assert.Contains("Popup ViewMenuSingle", d.Screen);
			d.Do("Close");
			Assert.Contains("Buttons: Back, Undo", d.Screen);
			// Escape opens the same menu, and Ok leaves the game, counting it as a lost one.
			d.Do("esc", "Ok");
			Assert.Contains("=== MainMenuScene", d.Screen);
			Assert.Equal(1, GameDataManager.Instance.gameTotalCount);
			d.Do("Play");
			Assert.Contains("LoseCount 1", d.Screen);
			Assert.Equal(Start, Board(d));
			// the second single game counts too; leaving a two-player game counts nothing
			d.Do("Back", "Ok", "TwoPlay", "esc");
			Assert.Contains("Popup ViewMenuTwoPlay", d.Screen);
			d.Do("Ok");
			Assert.Equal(2, GameDataManager.Instance.gameTotalCount);
		}
	}

	[Fact]
	public void ContinueRestoresTheSavedGameOrCountsALoss()
	{
		using (Driver d = new Driver())
		{
			d.Do("Play", "e2", "e4");
			string saved = Board(d);
			d.Restart();
			d.Do("Play");
			Assert.Contains("Popup ViewContinue", d.Screen);
			d.Do("Yes");
			Assert.Equal(saved, Board(d));
			Assert.Contains("to move: white", d.Screen);
			d.Restart();
			d.Do("Play", "No");
			Assert.Equal(Start, Board(d));
			Assert.Contains("LoseCount 1", d.Screen);
			Assert.Equal(1, GameDataManager.Instance.gameTotalCount);
			// a saved game that the computer's last move mated ends as the game is resumed
			d.Restart();
			// Fool's mate as rows and columns from 0: f2-f3, e7-e5, g2-g4, d8-h4.
			d.SaveGame(new[,] { { 1, 5, 2, 5 }, { 6, 4, 4, 4 }, { 1, 6, 3, 6 }, { 7, 3, 3, 7 } });
			d.Do("Play", "Yes");
			Assert.Contains("opened ViewCheckMate; closed ViewCheckMate", d.Screen);
			Assert.Contains("Popup ViewResult: title result_lose", d.Screen);
		}
	}
}
