using UnityEngine;

/// <summary>
/// Finds, for the evaluators, what a stone reaches from its square. Unlike the Get*Way methods of
/// Board it also lists the own stones a stone defends. It is called at every leaf of the search,
/// so it fills one reused EvalWays and allocates nothing.
/// </summary>
public class EvalPos
{
	private Board board;
	private EvalWays evalWays = new EvalWays();

	/// <summary>
	/// Steps as (row, column): 0-3 straight, 4-7 diagonal, 8-15 knight. A rook uses 0-3, a bishop
	/// 4-7, a king and a queen 0-7.
	/// </summary>
	private static readonly int[] aStepRow	= { 1, -1, 0, 0, 1, 1, -1, -1, 2, 2, -2, -2, 1, 1, -1, -1 };
	private static readonly int[] aStepCols	= { 0, 0, 1, -1, 1, -1, 1, -1, 1, -1, 1, -1, 2, -2, 2, -2 };

	public EvalPos(Board board_)
	{
		board = board_;
	}

	/// <summary>
	/// Returns the EvalWays of the stone on the square, all counts 0 for an empty square. The same
	/// object is refilled by the next call, so read it before calling again.
	/// </summary>
	public EvalWays GetEvalWays(int row, int cols)
	{
		evalWays.Clear();

		Stone stone = board.GetStone(row, cols);
		switch (stone.nType)
		{
		case (int)Enums.Stone.KING:
			AddSteps(stone, row, cols, 0, 8, false);
			break;
		case (int)Enums.Stone.QUEEN:
			AddSteps(stone, row, cols, 0, 8, true);
			break;
		case (int)Enums.Stone.ROCK:
			AddSteps(stone, row, cols, 0, 4, true);
			break;
		case (int)Enums.Stone.BISHOP:
			AddSteps(stone, row, cols, 4, 8, true);
			break;
		case (int)Enums.Stone.KNIGHT:
			AddSteps(stone, row, cols, 8, 16, false);
			break;
		case (int)Enums.Stone.PAWN:
			AddPawn(stone, row, cols);
			break;
		}

		return evalWays;
	}

	/// <summary>
	/// Steps first to last-1 of the table; a sliding stone goes on along a ray until the first
	/// stone or the board edge. Castling is not counted.
	/// </summary>
	private void AddSteps(Stone stone, int row, int cols, int first, int last, bool bSlide)
	{
		for (int d = first; d < last; d++)
		{
			int dr = aStepRow[d];
			int dc = aStepCols[d];
			int r = row + dr;
			int c = cols + dc;
			while (r >= 0 && r < (int)Enums.Board.ROW && c >= 0 && c < (int)Enums.Board.COLS)
			{
				Stone des = board.GetStone(r, c);
				if (!des.IsStone())
				{
					evalWays.nMoveCnt++;
				}
				else
				{
					if (des.bYour != stone.bYour)
					{
						evalWays.nMoveCnt++;
						evalWays.AddAttWay(row, cols, r, c);
					}
					else
					{
						evalWays.AddDefWay(row, cols, r, c);
					}
					break;
				}

				if (!bSlide)
					break;
				r += dr;
				c += dc;
			}
		}
	}

	/// <summary>
	/// A pawn moves forward onto empty squares (two from its start row while its square's nMoveCnt
	/// is 0, as Board.GetPawnWay allows) and attacks or defends only its two forward diagonals.
	/// The player's pawns (bYour) go toward row 7, the computer's toward row 0. En passant is not
	/// counted.
	/// </summary>
	private void AddPawn(Stone stone, int row, int cols)
	{
		int dr = stone.bYour ? 1 : -1;
		int r = row + dr;
		if (r < 0 || r >= (int)Enums.Board.ROW)
			return;

		if (!board.GetStone(r, cols).IsStone())
		{
			evalWays.nMoveCnt++;

			int startRow = stone.bYour ? 1 : 6;
			if (row == startRow && stone.nMoveCnt == 0 && !board.GetStone(r + dr, cols).IsStone())
				evalWays.nMoveCnt++;
		}

		for (int c = cols - 1; c <= cols + 1; c += 2)
		{
			if (c < 0 || c >= (int)Enums.Board.COLS)
				continue;

			Stone des = board.GetStone(r, c);
			if (!des.IsStone())
				continue;

			if (des.bYour != stone.bYour)
			{
				evalWays.nMoveCnt++;
				evalWays.AddAttWay(row, cols, r, c);
			}
			else
			{
				evalWays.AddDefWay(row, cols, r, c);
			}
		}
	}
}
