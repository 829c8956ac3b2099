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
	/// Piece value by type. Any type outside 0 to 5 gives 0.
	/// </summary>
	int GetStoneValue (int type) {
		switch (type) {
		case 0:	return 10000;
		case 1:	return 980;
		case 2:	return 520;
		case 3:	return 330;
		case 4:	return 330;
		case 5:	return 100;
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
		// nScore matches nValue except for type 0, which scores 50000 against a value of 10000.
		case 0:	nScore = 50000;	break;
		case 1:	nScore = 980;	break;
		case 2:	nScore = 520;	break;
		case 3:	nScore = 330;	break;
		case 4:	nScore = 330;	break;
		case 5:	nScore = 100;	break;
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
