/*
 * Holds one move record: four Stone fields created in the constructor, plus square coordinates.
 * Each Set method copies type, colour, side and index through SetStoneState, so nScore and nValue
 * are recomputed and later changes to the source stone don't reach the copy. nRow, nCols and
 * nMoveCnt are not copied.
 */
using UnityEngine;

public class VirtualVal {
	public Stone		move;
	public Stone		dieStone;
	public Stone 		proPre;
	public Stone		proNext;

	public int			casRow;
	public int			casCols;
	public int			desRow;
	public int			desCols;

	public int			nSrcRow;
	public int			nDesRow;
	public int			nDesCols;

	public VirtualVal() {
		move = new Stone();
		dieStone = new Stone();
		proPre = new Stone ();
		proNext = new Stone ();
	}

	public void SetDieStone(Stone stone) {
		dieStone.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
	}

	public void SetMoveStone(Stone stone) {
		move.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
	}

	public void SetproPreStone(Stone stone) {
		proPre.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
	}

	public void SetproNextStone(Stone stone) {
		proNext.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
	}
}
