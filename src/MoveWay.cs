/*
 * Describes one move for the view and the move record: its type, source and destination, plus
 * Stone objects for the moved, captured and promoted stones and a CastlingStone. Board copies
 * stone state into these objects (SetMoveStone before animating, SetPromotionStone on promotion)
 * and then passes the MoveWay to the stone view.
 */
using UnityEngine;

public class MoveWay
{
	public int nType;            // 이동 타입
	
	public int nSrcRow;			// 출발 행.
	public int nSrcCols;		// 출발 컬럼.
	
	public int nDesRow;			// 도착 행.
	public int nDesCols;		// 도착 컬럼.
	
	public Stone moveStone;		// 움직인돌.
	public Stone dieStone;		// 잡은돌.
	public Stone promotionStone;// 프로모션한 돌.
	
	public CastlingStone castlingStone;	// 캐슬링.

	/// <summary>
	/// All four objects are created here, so the Set methods fill existing objects through
	/// SetStoneState and these fields start non-null.
	/// </summary>
	public MoveWay()
    {
        moveStone = new Stone();
        dieStone = new Stone();
        promotionStone = new Stone();
        castlingStone = new CastlingStone();
    }

    /// <summary>
    /// Writes the type, both squares and each recorded stone to the debug log.
    /// </summary>
    public void Debog()
    {
        DebugLog.Log("nType : " + nType);
        DebugLog.Log("nSrcRow : " + nSrcRow + "  nSrcCols : " + nSrcCols);
        DebugLog.Log("nDesRow : " + nDesRow + "  nDesCols : " + nDesCols);

        if (moveStone != null)
        {
            DebugLog.Log("moveStone.nType : " + moveStone.nType);
            DebugLog.Log("moveStone.bYour : " + moveStone.bYour);
            DebugLog.Log("moveStone.nStoneIdx : " + moveStone.nStoneIdx);
        }

        if (dieStone != null)
        {
            DebugLog.Log("dieStone.nType : " + dieStone.nType);
            DebugLog.Log("dieStone.bYour : " + dieStone.bYour);
            DebugLog.Log("dieStone.nStoneIdx : " + dieStone.nStoneIdx);
        }

        if (promotionStone != null)
        {
            DebugLog.Log("promotionStone.nType : " + promotionStone.nType);
            DebugLog.Log("promotionStone.bYour : " + promotionStone.bYour);
            DebugLog.Log("promotionStone.nStoneIdx : " + promotionStone.nStoneIdx);
        }
    }

    public void SetMoveStone(Stone stone)
    {
        moveStone.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
    }

    public void SetPromotionStone(Stone stone)
	{
        promotionStone.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
    }
	
    /// <summary>
    /// Also records the square of the captured stone, which for en passant differs from the
    /// destination.
    /// </summary>
    public void SetDieStone(Stone stone, int row, int cols)
    {
        dieStone.nRow = row;
        dieStone.nCols = cols;
        dieStone.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
    }

	/// <summary>
	/// Copies the rook's source and destination squares into the existing castlingStone.
	/// </summary>
	public void SetCastlingStone(int srcRow, int srcCols, int desRow, int desCols)
	{
        castlingStone.nType = (int)Enums.Way.CASTLING_R;
        castlingStone.nSrcRow = srcRow;
		castlingStone.nSrcCols = srcCols;
		castlingStone.nDesRow = desRow;
		castlingStone.nDesCols = desCols;
	}

}
