using UnityEngine;

/// <summary>
/// One side of the game: who plays it, which colour it holds, and how many stones of each type it
/// still has on the board.
/// </summary>
[System.Serializable]
public class Player
{
	public int PlayerType;			// Enums.GameType.USER(0) - person, AI(1) - computer
	public int StoneColor;			// 0 - moves first, 1 - moves second

	/// <summary>
	/// Stones left, indexed by Enums.Stone type from KING(0) to PAWN(5).
	/// </summary>
	private int[] aOwnStone = new int[6];

	/// <summary>
	/// Sets who plays this side and its colour, and gives it a full set of stones again.
	/// </summary>
	public void Init(int type, int color)
	{
		PlayerType = type;
		StoneColor = color;

		aOwnStone[(int)Enums.Stone.KING] = 1;
		aOwnStone[(int)Enums.Stone.QUEEN] = 1;
		aOwnStone[(int)Enums.Stone.ROCK] = 2;
		aOwnStone[(int)Enums.Stone.BISHOP] = 2;
		aOwnStone[(int)Enums.Stone.KNIGHT] = 2;
		aOwnStone[(int)Enums.Stone.PAWN] = 8;
	}

	public void AddOwnStone(int type)
	{
		if (type >= 0 && type < aOwnStone.Length)
			aOwnStone[type]++;
	}

	/// <summary>
	/// A type outside 0 to 5, or a count already at 0, is left alone.
	/// </summary>
	public void ReduceOwnStone(int type)
	{
		if (type >= 0 && type < aOwnStone.Length && aOwnStone[type] > 0)
			aOwnStone[type]--;
	}

	/// <summary>
	/// True when this side can no longer mate: no queen, rook or pawn, and at most one bishop or
	/// knight in all (bare king, king and bishop, king and knight).
	/// </summary>
	public bool CheckLowStoneCnt()
	{
		if (aOwnStone[(int)Enums.Stone.QUEEN] > 0 || aOwnStone[(int)Enums.Stone.ROCK] > 0 || aOwnStone[(int)Enums.Stone.PAWN] > 0)
			return false;

		return aOwnStone[(int)Enums.Stone.BISHOP] + aOwnStone[(int)Enums.Stone.KNIGHT] <= 1;
	}
}
