using UnityEngine;

public class Stone{
	public bool				bPromotion;			//	승격이 가능한지 저장하는 변수

	public bool				bYour;				//	true - 하  false - 상
	public int				nRow;
	public int				nCols;
	public int				nColor;				//	0-상 1-하
	public int				nType;
	public int				nValue;

	public int				nMoveCnt;
	public int				nStoneIdx;
	public int				nScore;

	public Stone() {

	}

	/// <summary>
	/// Piece value by type. Any type outside KING to PAWN gives 0.
	/// </summary>
	int GetStoneValue (int type) {
		switch (type) {
		case (int)Enums.Stone.KING:	return 10000;
		case (int)Enums.Stone.QUEEN:	return 980;
		case (int)Enums.Stone.ROCK:	return 520;
		case (int)Enums.Stone.BISHOP:	return 330;
		case (int)Enums.Stone.KNIGHT:	return 330;
		case (int)Enums.Stone.PAWN:	return 100;
		default: return 0;
		}
	}

	public void InitStone () {
		// A type of -1 marks an empty square, and IsStone treats any negative type as empty.
		nType = -1;
	}
	
	public void SetStoneState (int type, int color, bool your, int stoneIndex) {
		nType = type;
		nColor = color;
		bYour = your;
		switch (type) {
		// nScore matches nValue except for the king, which scores 50000 against a value of 10000.
		case (int)Enums.Stone.KING:	nScore = 50000;	break;
		case (int)Enums.Stone.QUEEN:	nScore = 980;	break;
		case (int)Enums.Stone.ROCK:	nScore = 520;	break;
		case (int)Enums.Stone.BISHOP:	nScore = 330;	break;
		case (int)Enums.Stone.KNIGHT:	nScore = 330;	break;
		case (int)Enums.Stone.PAWN:	nScore = 100;	break;
		}
		nValue = GetStoneValue(type);
		nStoneIdx = stoneIndex;
	}
	public bool IsStone () {
		if (nType < 0) {
			return false;
		} else {
			return true;
		}
	}

	public void ClearStone () {
		nType = -1;
	}

}
