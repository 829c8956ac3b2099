/*
 * Checks the chess rules and the computer's play. Some tests tap through two-player games and read
 * the squares marked * on the screen. Others empty the Board model with Place, set stones directly
 * and call its move generation, MakeMove and UnMakeMove, evaluation and search. Model writes every
 * square with its move count, so comparing it before and after shows whether a position is
 * restored exactly. The last test writes saved-game and record data and reads it back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class RulesTests
{
	/// <summary>The squares marked `*` on the screen, rank 8 first, such as "e6 f6 e5".</summary>
	static string Marks(string screen)
	{
		string s = "";
		foreach (string line in screen.Split('\n'))
			if (line.Length > 27 && line[0] == ' ' && char.IsDigit(line[1]) && line[2] == ' ')
				for (int c = 0; c < 8; c++)
					if (line[5 + c * 3] == '*') s += " " + (char)('a' + c) + line[1];
		return s.Trim();
	}

	/// <summary>Empties the board model and sets stones such as "Ka1 pd6": upper case white (below).</summary>
	static void Place(Board b, string stones)
	{
		// Move counts go back to 0, so every stone placed afterwards counts as unmoved.
		for (int i = 0; i < 64; i++) { b.ClearStone(i / 8, i % 8); b.GetStone(i / 8, i % 8).nMoveCnt = 0; }
		foreach (string s in stones.Split(' '))
		{
			Stone st = new Stone();
			bool white = char.IsUpper(s[0]);
			// Type is the letter's place in KQRBNP, colour 0 and bYour true for white, and the
			// square index is row × 8 + column: "pd6" gives row 5, column 3, index 43.
			st.SetStoneState("KQRBNP".IndexOf(char.ToUpper(s[0])), white ? 0 : 1, white, (s[2] - '1') * 8 + s[1] - 'a');
			b.SetStone(st, s[2] - '1', s[1] - 'a');
		}
	}

	/// <summary>Places the stones and lays the board's sprites out again to match.</summary>
	static void Show(Driver d, Board b, string stones)
	{
		Place(b, stones);
		b.viewStoneZone.ClearZone();
		// The sprites are rebuilt from the model and the frames run, so the printed board matches.
		b.viewStoneZone.InitStoneSprite();
		d.Host.RunUntilIdle();
	}

	static string Model(Board b)
	{
		string s = "";
		for (int i = 0; i < 64; i++)
		{
			Stone st = b.GetStone(i / 8, i % 8);
			// A stone prints type, colour, bYour and move count; an empty square prints a dot and
			// its move count.
			s += (st.IsStone() ? st.nType + "" + st.nColor + st.bYour : ".") + st.nMoveCnt + " ";
		}
		return s;
	}

	static string Sq(int row, int cols) { return "" + (char)('a' + cols) + (row + 1); }

	/// <summary>MakeMove of the king's castling way leaves its start and corner squares empty, king two
	/// over and rook beside it; UnMakeMove restores the position.</summary>
	static void CastleOnModel(Board board, int row)
	{
		// The king's last way from column 4 is taken to be castling: type 2 moves the rook from
		// column 7 to 5, type 3 from column 0 to 3.
		Ways ways = board.GetSingleWay(row, 4, new Ways());
		Way way = ways.GetWay(ways.nRegCnt - 1);
		Assert.True(way.nType == 2 || way.nType == 3);
		string before = Model(board);
		VirtualVal vir = new VirtualVal();
		board.MakeMove(way, vir);
		Assert.False(board.GetStone(row, 4).IsStone());
		Assert.False(board.GetStone(row, way.nType == 2 ? 7 : 0).IsStone());
		Assert.Equal((int)Enums.Stone.KING, board.GetStone(row, way.nDesCols).nType);
		Assert.Equal((int)Enums.Stone.ROCK, board.GetStone(row, way.nType == 2 ? 5 : 3).nType);
		board.UnMakeMove(way, vir);
		Assert.Equal(before, Model(board));
	}

	[Fact]
	public void CastlingBothWaysMovesKingTwoAndRookBesideButNotOutOfCheck()
	{
		using (Driver d = new Driver())
		{
			// e4 d5 exd5 Qxd5 Nf3 Nc6 Bc4 Qe5: the queen on e5 checks the king down the open
			// e-file, so castling is not offered and f1 is the king's only square.
			d.Do("TwoPlay", "e2", "e4", "d7", "d5", "e4", "d5", "d8", "d5", "g1", "f3", "b8", "c6", "f1", "c4", "d5", "e5", "e1");
			Assert.Equal("f1", Marks(d.Screen));
			d.Do("d1", "e2", "c8", "g4", "e1");
			// After Qe2 blocks and Bg4, the king may go to d1 or f1, or castle to g1.
			Assert.Equal("d1 f1 g1", Marks(d.Screen));
			CastleOnModel(d.Find<Board>(), 0);
			d.Do("g1");
			Assert.Equal("R N B . . R K .", d.Row(1));
			d.Do("e8");
			// Black's queen, knight and bishop have left the back rank, so c8 is castling.
			Assert.Equal("c8 d8 d7", Marks(d.Screen));
			CastleOnModel(d.Find<Board>(), 7);
			d.Do("c8");
			Assert.Equal(". . k r . b n r", d.Row(8));
		}
	}

	[Fact]
	public void EnPassantOnlyRightAfterTheDoubleStepAndAPinnedPawnKeepsToItsLine()
	{
		using (Driver d = new Driver())
		{
			d.Do("TwoPlay", "e2", "e4", "d7", "d6", "e4", "e5", "d6", "d5", "e5");
			// d6-d5 was a single step, so there is no en passant.
			Assert.Equal("e6", Marks(d.Screen));
			d.Do("d2", "d4", "f7", "f5", "e5");
			// f7-f5 was a double step, so f6 is open by en passant.
			Assert.Equal("e6 f6", Marks(d.Screen));
			d.Do("f6");
			Assert.Equal(". . . p . . . .", d.Row(5));
			Assert.Equal(". . . . . P . .", d.Row(6));
			Board board = d.Find<Board>();
			// The black pawn taken by en passant is gone from f5.
			Assert.False(board.GetStone(4, 5).IsStone());
			d.Do("e7");
			Assert.Equal("e6 f6 e5", Marks(d.Screen));
			// Nh6 and Qe2 pin the e7 pawn against its king, so the capture on f6 drops out.
			d.Do("g8", "h6", "d1", "e2", "e7");
			Assert.Equal("e6 e5", Marks(d.Screen));

			// A pawn's every way onto the last row, forward or taking, is a promotion.
			board.ClearStone(7, 1);
			// The white pawn from f6 goes to b7 and b8 is emptied, so b8, a8 and c8 make three
			// ways.
			board.SetStone(board.GetStone(5, 5), 6, 1);
			Ways ways = board.GetSingleWay(6, 1, new Ways());
			Assert.Equal(3, ways.nRegCnt);
			for (int i = 0; i < ways.nRegCnt; i++)
				Assert.Equal((int)Enums.Way.PROMOTION, ways.GetWay(i).nType);
		}
	}

	[Fact]
	public void TooFewStonesToMateIsKingAndAtMostOneMinorPiece()
	{
		Player p = new Player();
		p.Init((int)Enums.GameType.USER, 0);
		Assert.False(p.CheckLowStoneCnt());
		int[] full = { 1, 1, 2, 2, 1, 8 };
		// Removes all but the king and one knight: one queen, two rooks, two bishops, one knight
		// and eight pawns.
		for (int type = 1; type < 6; type++)
			for (int k = 0; k < full[type]; k++)
				p.ReduceOwnStone(type);
		Assert.True(p.CheckLowStoneCnt()); // king and knight
		p.ReduceOwnStone((int)Enums.Stone.PAWN); // none left: stays at 0
		// -1 and 6 lie outside the six types and must not throw.
		p.ReduceOwnStone(-1);
		p.AddOwnStone(6);
		p.AddOwnStone((int)Enums.Stone.PAWN);
		Assert.False(p.CheckLowStoneCnt());
		p.AddOwnStone((int)Enums.Stone.QUEEN); // promotion
		p.ReduceOwnStone((int)Enums.Stone.PAWN);
		Assert.False(p.CheckLowStoneCnt());
		p.ReduceOwnStone((int)Enums.Stone.QUEEN);
		p.AddOwnStone((int)Enums.Stone.ROCK);
		Assert.False(p.CheckLowStoneCnt());
		p.ReduceOwnStone((int)Enums.Stone.ROCK);
		p.AddOwnStone((int)Enums.Stone.BISHOP);
		// The bishop joins the knight, and two minor pieces are enough.
		Assert.False(p.CheckLowStoneCnt());
		p.ReduceOwnStone((int)Enums.Stone.KNIGHT);
		Assert.True(p.CheckLowStoneCnt());
	}

	static string Eval(EvalPos e, string sq)
	{
		// "a1" gives row 0, column 0; the result reads moves, then squares attacked, then squares
		// defended.
		EvalWays w = e.GetEvalWays(sq[1] - '1', sq[0] - 'a');
		string s = w.nMoveCnt + " att";
		for (int k = 0; k < w.nAttCnt; k++) s += " " + Sq(w.GetAttWays(k).nDesRow, w.GetAttWays(k).nDesCols);
		s += " def";
		for (int m = 0; m < w.nDefCnt; m++) s += " " + Sq(w.GetDefWays(m).nDesRow, w.GetDefWays(m).nDesCols);
		return s;
	}

	[Fact]
	public void EvalPosCountsMovesAttacksAndDefencesUpToTheFirstStone()
	{
		using (Driver d = new Driver())
		{
			d.Do("TwoPlay");
			Board board = d.Find<Board>();
			Place(board, "Ra1 Pa3 bd1 pb3 Nc3 Pd3 Pe2 pe3 nf3 Ph2");
			EvalPos e = new EvalPos(board);
			// The rook counts a2, b1, c1 and d1; each ray stops at the first stone, attacked if it
			// is the other side's, defended if it is its own.
			Assert.Equal("4 att d1 def a3", Eval(e, "a1"));
			Assert.Equal("2 att e2 def b3", Eval(e, "d1"));
			// Seven knight moves, including the capture on d1; e2 holds its own pawn.
			Assert.Equal("7 att d1 def e2", Eval(e, "c3"));
			Assert.Equal("1 att f3 def d3", Eval(e, "e2"));
			Assert.Equal("2 att def", Eval(e, "h2"));
			Assert.Equal("0 att def", Eval(e, "e3"));
			Assert.Equal("0 att def", Eval(e, "e5"));
		}
	}

	[Fact]
	public void ComputerTakesTheUndefendedQueenLegallyAndMatesInOne()
	{
		using (Driver d = new Driver())
		{
			d.Do("TwoPlay", "e2", "e4");
			Board board = d.Find<Board>();
			GameTree tree = d.Find<GameTree>();
			// The pawn d6 could take the queen too, but is pinned by the rook d1.
			Show(d, board, "Ka1 Rd1 Qe5 kd8 pd6 ng6");
			string before = Model(board);
			Way way = tree.SearchBestWay();
			// The search must leave the model as it found it.
			Assert.Equal(before, Model(board));
			Assert.Equal("g6e5", Sq(way.nSrcRow, way.nSrcCols) + Sq(way.nDesRow, way.nDesCols));
			Assert.Equal(0, board.CheckFilterWay(way));

			tree.GetBestMove();
			d.Do("wait 1");
			Assert.Equal(". . . . n . . .", d.Row(5));
			Assert.Equal(". . . p . . . .", d.Row(6));
			Assert.Equal((int)Enums.Stone.KNIGHT, board.GetStone(4, 4).nType);
			Assert.False(board.GetStone(4, 4).bYour);

			Place(board, "Kh1 Pg2 Ph2 Nb4 ra8 bf8 kh8");
			way = tree.SearchBestWay();
			// Ra1 mates on the back rank: the pawns shut in their king, and the knight on b4 can't
			// reach the first rank.
			Assert.Equal("a8a1", Sq(way.nSrcRow, way.nSrcCols) + Sq(way.nDesRow, way.nDesCols));
			board.MakeMove(way, new VirtualVal());
			Assert.True(board.IsCheck(true) && board.IsMate(true));

			// Stalemated: the king's three steps are all into attack, so there is no move at all.
			Place(board, "Kc1 Qb6 ka8");
			Assert.Null(tree.SearchBestWay());
		}
	}

	[Fact]
	public void ComputerPromotesToAQueenOnItsTurnWithoutThePopup()
	{
		using (Driver d = new Driver())
		{
			d.Do("Play");
			Show(d, d.Find<Board>(), "Ke1 Ph2 pb2 ke8");
			d.Do("h2", "h3");
			// The computer, playing black, answered with b2-b1, promoting to a queen.
			Assert.Equal(". q . . K . . .", d.Row(1));
			Assert.DoesNotContain("ViewPromotion", d.Screen);
			Assert.Contains("sound promotion", d.Screen);
		}
	}

	[Fact]
	public void StalemateEndsTheGameInADraw()
	{
		using (Driver d = new Driver())
		{
			d.Do("TwoPlay");
			Show(d, d.Find<Board>(), "Kc7 Qb5 ka8");
			// Qb6 leaves the king on a8 no move while it is not in check.
			d.Do("b5", "b6");
			Assert.DoesNotContain("ViewCheck", d.Screen);
			Assert.Contains("Popup ViewResult: title result_draw; The Game is Draw.", d.Screen);
		}
	}

	/// <summary>A position and its mirror, rows turned over and sides swapped, score alike for the
	/// mirrored side, own pawns and the other side's near promotion alike.</summary>
	[Fact]
	public void EvaluatorsScoreAPositionAndItsMirrorAlike()
	{
		using (Driver d = new Driver())
		{
			d.Do("TwoPlay");
			Board board = d.Find<Board>();
			foreach (EvalutionCalc eval in new EvalutionCalc[] { new Eval2_2Mid(board), new Eval2_3HI(board) })
			{
				Place(board, "Ke1 Pa6 ke8");
				// White's score with a pawn on a6 must equal black's score with a pawn on a3, and
				// likewise for the other side.
				int own = eval.CalcBoard(true), other = eval.CalcBoard(false);
				Place(board, "Ke1 pa3 ke8");
				Assert.Equal(own, eval.CalcBoard(false));
				Assert.Equal(other, eval.CalcBoard(true));
			}
		}
	}

	static string Gibo(List<MoveWay> list)
	{
		string s = "";
		foreach (MoveWay m in list)
			s += m.nType + ":" + m.nSrcRow + m.nSrcCols + m.nDesRow + m.nDesCols + ":" + m.promotionStone.nType
				+ m.promotionStone.nColor + m.promotionStone.bYour + m.promotionStone.nStoneIdx + " ";
		return s;
	}

	[Fact]
	public void SavedGameAndRecordFilesReadBackWhatWasWritten()
	{
		using (Driver d = new Driver())
		{
			GameDataManager data = GameDataManager.Instance;
			// Starts with no saved players; CheckPlayer needs both slots.
			data.DeletePlayer();
			Player a = new Player(), b = new Player();
			a.Init(1, 0);
			b.Init(0, 1);
			data.SavePlayer(0, a);
			Assert.False(data.CheckPlayer());
			data.SavePlayer(1, b);
			Assert.True(data.CheckPlayer());
			data.LoadPlayer(0, b);
			data.LoadPlayer(1, a);
			// Slot 0 held a (1, 0) and slot 1 held b (0, 1), loaded crosswise.
			Assert.Equal("1 0 0 1", b.PlayerType + " " + b.StoneColor + " " + a.PlayerType + " " + a.StoneColor);
			data.DeletePlayer();
			Assert.False(data.CheckPlayer());

			List<MoveWay> moves = new List<MoveWay>();
			int[,] m = { { 0, 1, 4, 3, 4 }, { 1, 4, 3, 5, 2 }, { 4, 6, 0, 7, 1 } };
			for (int i = 0; i < 3; i++)
				moves.Add(new MoveWay { nType = m[i, 0], nSrcRow = m[i, 1], nSrcCols = m[i, 2], nDesRow = m[i, 3], nDesCols = m[i, 4] });
			moves[2].promotionStone.SetStoneState((int)Enums.Stone.KNIGHT, 0, true, 8);
			data.gameType = 0;
			data.SaveGibo(moves);
			data.gameType = 1; // a two-player game is not saved
			data.SaveGibo(new List<MoveWay>());
			Assert.Equal(Gibo(moves), Gibo(data.LoadGibo()));
			data.DeleteGibo();
			Assert.Empty(data.LoadGibo());

			// 100 records, the oldest with its file, then one more game.
			SQLiteDB db = new SQLiteDB();
			db.Open(Path.Combine(d.DataDir, "GiboList.sqlite"));
			// Inserts 100 rows with indexes 1 to 100, the list's full count.
			SQLiteQuery q = new SQLiteQuery(db, "with recursive n(i) as (select 1 union all select i + 1 from n where i < 100) "
				+ "insert into GiboList select '01/01/2000', '0', i from n");
			q.Step();
			q.Release();
			db.Close();
			File.WriteAllText(Path.Combine(d.DataDir, "gibo1"), "");
			GiboListManager list = GiboListManager.Instance;
			list.SaveList(moves);
			List<System.Collections.Hashtable> rows = list.LoadList();
			Assert.Equal(100, rows.Count);
			// Saving the 101st record drops the one with index 1 and its file.
			Assert.Equal("2", rows[0]["GiboIndex"]);
			Assert.False(File.Exists(Path.Combine(d.DataDir, "gibo1")));
			System.Collections.Hashtable row = rows[99];
			string index = (string)row["GiboIndex"];
			Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy") + " 3", row["Date"] + " " + row["Count"]);
			// The new index is the Unix time of the save, in seconds.
			Assert.InRange(long.Parse(index), DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			Assert.Equal(Gibo(moves), Gibo(list.LoadGibo(index)));

			list.DeletList(index);
			Assert.Equal(99, list.LoadList().Count);
			Assert.False(File.Exists(Path.Combine(d.DataDir, "gibo" + index)));
			Assert.Empty(list.LoadGibo(index));
		}
	}
}
