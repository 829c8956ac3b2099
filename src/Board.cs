/*
 * Chess rules and tap handling for an 8x8 board kept as 64 reusable Stone slots in row-major
 * order. The moves of each piece are generated into reusable Ways buffers. Each candidate is then
 * tested by playing it on the slots with MakeMove, asking IsCheck or IsMate, and reversing it with
 * UnMakeMove; the results become marks in the aProperty grid. A first tap on a stone of the
 * current player's colour selects it and highlights its marked squares. A second tap on a marked
 * square builds a MoveWay from ways_Stone and hands it to the stone view to animate. The player's
 * stones (bYour true) start on rows 0–1 and the computer's on rows 6–7.
 */
using UnityEngine;
using System.Collections.Generic;

public class Board : MonoBehaviour {

	public GameScene gameScene;
    public ViewStoneZone viewStoneZone;
    /// <summary>
    /// Start uses entry 1 when the game data's gameStone is 3 and entry 0 otherwise, so the list
    /// needs two entries for that case.
    /// </summary>
    public List<ViewStoneZone> ListViewStoneZone;
    public ViewMoveZone viewMoveZone;


	/// <summary>
	/// Moves copy a stone's state between these slots with SetStone instead of moving objects, so a
	/// reference from GetStone stays tied to a square, not to a piece.
	/// </summary>
	private List<Stone> stoneList = new List<Stone>();
	/// <summary>
	/// Holds the opponent stones the current selection can capture; SetProperty refills it after
	/// each clear.
	/// </summary>
	private List<Stone> warnStoneList = new List<Stone>();
	

    /// <summary>
    /// Reused buffer handed to the stone view for undo animation, newest move first.
    /// </summary>
    private List<MoveWay> undoList = new List<MoveWay>();

	//캐슬링을 하기 위해서는 킹과 rock이 한번도 움직이지 않아야 한다. 자기 team으로 check될 수 없다. 자기 team의 check이 아니며 킹이 장애물 없이 2자리 이동하는 것이다. 
	private Ways ways_Check = new Ways();
	/// <summary>
	/// These buffers are kept apart because the calls nest: IsMate loops over ways_Mate while each
	/// IsCheck inside that loop refills ways_Check, so a shared buffer would overwrite the list
	/// being walked.
	/// </summary>
	private Ways ways_Mate = new Ways();
	/// <summary>
	/// Also carries the selection between taps: the second tap looks up its destination here, so
	/// nothing else may refill it in between.
	/// </summary>
	private Ways ways_Stone = new Ways();
	
	/// <summary>
	/// Per-square PROPERTY_* marks for the current selection, 8x8; 0 means PROPERTY_NONE.
	/// </summary>
	private int[,] aProperty= new int[Enums.Board.ROW.GetHashCode(),Enums.Board.COLS.GetHashCode()];

	/// <summary>
	/// Source row, destination row and destination column of the last move; GetPawnWay reads them
	/// for en passant, and MakeMove/UnMakeMove save and restore them through VirtualVal.
	/// </summary>
	private int lastSR;
	private int lastDR;
	private int lastDC;

	/// <summary>
	/// Square of the selected stone, used as the move's source on the second tap.
	/// </summary>
	private int clickRow;
	private int clickCols;

    void Start()
    {
        if (Singleton<GameDataManager>.Instance.gameStone == 3)
        {
            viewStoneZone = ListViewStoneZone[1];
        }
        else
        { 
            viewStoneZone = ListViewStoneZone[0];
        }
    }

	void Update()
	{

    }
  
    /// <summary>
    /// Replaces all 64 slots with new initialized stones in row-major order, so Stone references
    /// taken before this call no longer belong to the board.
    /// </summary>
    void ClearBoard()
    {
        viewStoneZone.ClearZone();
        stoneList.Clear();
        for (int i = 0; i < Enums.Board.ROW.GetHashCode(); i++)
        {
            for (int j = 0; j < Enums.Board.COLS.GetHashCode(); j++)
            {
                Stone stone = new Stone();
                stone.InitStone();
                stoneList.Add(stone);
            }
        }
    }

	/// <summary>
	/// Writes type, colour, side and the slot's own index into the existing slot object.
	/// </summary>
	void InitStone(Enums.Stone type, int color, bool your, int row, int cols)
	{
		int index = ConvertIndex(row, cols);
		Stone stone = stoneList[index];
		stone.SetStoneState(type.GetHashCode(), color, your, index);
		
	}

    public void InitBoard(int comColor, int youColor, bool bRestart = false)
    {
        ClearBoard();
        ClearProperty();
        // Default layout puts the king on column 3 and the queen on column 4; both sides use the
        // same array, so the kings face each other on one column.
        Enums.Stone[] base_row = { Enums.Stone.ROCK, Enums.Stone.KNIGHT, Enums.Stone.BISHOP, Enums.Stone.KING, Enums.Stone.QUEEN, Enums.Stone.BISHOP, Enums.Stone.KNIGHT, Enums.Stone.ROCK };

        // With the player as white the pair swaps to queen on 3 and king on 4, which is why
        // GetKingWay accepts a king on either column for castling.
        if (youColor == (int)Enums.Stone.WHITE)
        {
            base_row[3] = Enums.Stone.QUEEN;
            base_row[4] = Enums.Stone.KING;
        }

        for (int i = 0; i < 8; i++)
        {
            // Computer stones (bYour false) go on rows 6 and 7, pawns in front.
            InitStone(Enums.Stone.PAWN, comColor, false, (int)Enums.Board.ROW-2, i);
            InitStone(base_row[i], comColor, false, (int)Enums.Board.ROW-1, i);

        }
        for (int i = 0; i < 8; i++)
        {
            // Player stones (bYour true) go on rows 1 and 0.
            InitStone(Enums.Stone.PAWN, youColor, true, 1, i);
            InitStone(base_row[i], youColor, true, 0, i);
        }

        viewStoneZone.InitStoneSprite();

        if (bRestart)
        {
            viewMoveZone.InitWay();
        }
        else
        {
            viewMoveZone.InitZoneSprite();
        }
    }
	
	/// FastMoveStone
	public void	FastMoveStone(MoveWay moveWay)
	{
		// Only the source stone's state is recorded into moveWay here; the board slots are not
		// changed by this method.
		moveWay.SetMoveStone(GetStone(moveWay.nSrcRow, moveWay.nSrcCols));
		viewStoneZone.FastAnimeMoveStone(moveWay);
	}

	/// Move Stone
	public void	MoveStone(MoveWay moveWay)
	{
        DebugLog.Log("moveWay.nSrcRow : " + moveWay.nSrcRow);
        DebugLog.Log("moveWay.nSrcCols : " + moveWay.nSrcCols);
		moveWay.SetMoveStone(GetStone(moveWay.nSrcRow, moveWay.nSrcCols));
		viewStoneZone.AnimeMoveStone(moveWay);
	}

	/// Undo Move Stone
	public void	UndoMoveStone(List<MoveWay> giboList)
	{
		viewMoveZone.InitWay();

        viewStoneZone.InitWay();

        undoList.Clear();
		// The newest record goes first, then the one before it; giboList needs at least two
		// entries, otherwise the List indexer throws ArgumentOutOfRangeException.
		undoList.Add(giboList[giboList.Count-1]);
       undoList.Add(giboList[giboList.Count - 2]);
        viewStoneZone.AnimeUndoMoveStone(undoList);
	}

    /// Undo Move Stone
    public void UndoMoveStone(MoveWay moveWay)
    {
        viewMoveZone.InitWay();

        viewStoneZone.InitWay();

        undoList.Clear();
        undoList.Add(moveWay);

        viewStoneZone.AnimeUndoMoveStone(undoList);
    }

    /// Promotion Stone
    public void PromotionStone(MoveWay moveWay, int row, int cols, int stoneType)
	{
		// The promoted stone keeps its colour, side and index and only its type changes in place;
		// the new state is then recorded in moveWay and shown by the stone view.
		Stone stone = GetStone(row, cols);
		stone.SetStoneState(stoneType, stone.nColor, stone.bYour, stone.nStoneIdx);
		moveWay.SetPromotionStone(stone);
		viewStoneZone.Promotion(row, cols, stone.nColor, stoneType);
	}
	
	public void OnClickStone(int row, int cols)
	{	

		Stone stone = GetStone(row, cols);
        // Selection tests only colour against the current player, so tapping an own stone again
        // just reselects it.
        if (stone.IsStone() && gameScene.GetCurPlayer().StoneColor == stone.nColor)
        {
            viewMoveZone.InitWay();

            viewStoneZone.InitWay();
            viewStoneZone.AddSelectStone(row, cols);
            clickRow = row;
            clickCols = cols;

            // GetSingleWay gives pseudo-legal moves; SetProperty decides which of them become
            // marks.
            Ways ways = GetSingleWay(row, cols, ways_Stone);
            if (ways.nRegCnt > 0)
            {
				// The list and the grid are cleared before marking so that marks left by an
				// earlier selection do not survive.
				warnStoneList.Clear();
				ClearProperty();
				SetProperty(ways);

                for (int i = 0; i < ways.nRegCnt; i++)
                {
                    Way way = ways.GetWay(i);

                    int way_prop = GetProperty(way.nDesRow, way.nDesCols);
                    // Only possible and attack squares are shown; an attack also gets the capture
                    // marker on the target stone.
                    if (way_prop == (int)Enums.Board.PROPERTY_POSSIBLE || way_prop == (int)Enums.Board.PROPERTY_ATTACK)
                    {
                        viewMoveZone.AddWay(way.nSrcRow, way.nSrcCols, way.nDesRow, way.nDesCols);
                        if (way_prop == (int)Enums.Board.PROPERTY_ATTACK)
                        {
                            viewStoneZone.AddWay(way.nDesRow, way.nDesCols);
                        }
                    }
                }
				 
			}
		}
		else
		{
			// Any other tap reads the marks left by the last selection; a tap on an unmarked
			// square does nothing and keeps the selection.
			int way_prop = GetProperty(row, cols);
			// Only taps on squares marked possible or attack by the previous selection can make a
			// move.
			if (way_prop == (int)Enums.Board.PROPERTY_POSSIBLE || way_prop == (int)Enums.Board.PROPERTY_ATTACK)
			{
				warnStoneList.Clear();
				ClearProperty();

				Way sameWay = ways_Stone.GetSameWay(row, cols);
				if(sameWay != null)
				{
					MoveWay mWay = new MoveWay();
					mWay.nSrcRow = clickRow;
					mWay.nSrcCols = clickCols;
					mWay.SetMoveStone(GetStone(clickRow, clickCols));
					// Copying the generated type lets the view handle promotion, castling and en
					// passant differently from a plain move.
					mWay.nType = sameWay.nType;
					mWay.nDesRow = sameWay.nDesRow;
					mWay.nDesCols = sameWay.nDesCols;
					
					GetStone(sameWay.nDesRow, sameWay.nDesCols).nMoveCnt++;

                    // Highlights are cleared before the animation starts.
                    viewMoveZone.InitWay();
					viewStoneZone.InitWay();

                    MoveStone(mWay);
                }
			}
		}



    }

	/// <summary>
	/// The slot also takes the source's nStoneIdx, so the index follows the piece while the slot
	/// object stays on its square.
	/// </summary>
	public void SetStone(Stone stone, int row, int cols)
	{
		int index = ConvertIndex(row, cols);
        Stone s = stoneList[index];
		s.SetStoneState(stone.nType, stone.nColor, stone.bYour, stone.nStoneIdx);
	}

	public void ClearStone(int row, int cols)
	{
		int index = ConvertIndex(row, cols);
        Stone stone = stoneList[index];
		stone.ClearStone();

	}

	public void SetLastMove(int srcR, int desR, int desC)
	{
		lastSR = srcR;
		lastDR = desR;
		lastDC = desC;	
	}

	//virtual 
	public void MakeMove(Way way, VirtualVal vir)
	{
		// Plays a generated move on the slots for look-ahead only, with no view calls, and stores
		// in vir what UnMakeMove needs. Every call must be reversed by UnMakeMove with the same
		// way and vir, innermost first, as CheckFilterWay and IsMate do.
		int src_row = way.nSrcRow;
		int src_col = way.nSrcCols;
		int des_row = way.nDesRow;
		int des_col = way.nDesCols;
		vir.SetMoveStone(GetStone(src_row, src_col));

		// These are slot references, so once SetStone rewrites a square they show the new
		// contents.
		Stone stoneSrc = GetStone(src_row, src_col);
		Stone stoneDes = GetStone(des_row, des_col);
		switch (way.nType)
		{
		// 일반
		case (int)Enums.Way.NORMAL:
			{
				// The captured stone goes to vir before SetStone overwrites the destination slot
				// it is read from.
				vir.SetDieStone(stoneDes);
				SetStone(stoneSrc, des_row, des_col);
				ClearStone(src_row, src_col);
				break;
			}		
		// 앙파상
		case (int)Enums.Way.ANPASANG:
			{	
				// The captured pawn stands beside the mover at (src_row, des_col), not on the
				// destination; for example, a pawn moving from (4,3) to (5,4) removes the pawn at
				// (4,4).
				vir.SetDieStone(GetStone(src_row, des_col));
				ClearStone(src_row, des_col);	
				SetStone(stoneSrc, des_row, des_col);
				ClearStone(src_row, src_col);
				break;
			}
		// 캐슬링
		case (int)Enums.Way.CASTLING_R:
		case (int)Enums.Way.CASTLING_L:
			{
				SetStone(stoneSrc, des_row, des_col);
				ClearStone(src_row, src_col);


                // casRow/casCols and desRow/desCols hold the rook's from and to squares so
                // UnMakeMove can put it back.
                vir.casRow = src_row;
                // CASTLING_L moves the rook from column 0 to the square right of the king;
                // CASTLING_R moves it from column 7 to the square left.
                vir.casCols = (way.nType == (int)Enums.Way.CASTLING_L)?0:7;
				// With the king on column 3, castling left to column 1 moves the rook from 0 to 2,
				// and castling right to column 5 moves it from 7 to 4.
				vir.desRow = src_row;
				vir.desCols = (way.nType == (int)Enums.Way.CASTLING_L) ? way.nDesCols+1 : way.nDesCols-1;
				
				
				Stone stoneTmp = GetStone(vir.casRow, vir.casCols);
				SetStone(stoneTmp, vir.desRow, vir.desCols);
				ClearStone(vir.casRow, vir.casCols);		
				break;
			}
		// 승진
		case (int)Enums.Way.PROMOTION:
			{
				// Look-ahead promotion always becomes a queen; proPre keeps the pawn's state for
				// the undo.
				vir.SetDieStone(stoneDes);
				vir.SetproPreStone(stoneSrc);
				vir.SetproNextStone(vir.proPre);
				vir.proNext.SetStoneState((int)Enums.Stone.QUEEN, vir.proPre.nColor, vir.proPre.bYour, vir.proPre.nStoneIdx);
				SetStone(vir.proNext, des_row, des_col);
				ClearStone(src_row, src_col);
				break;
			}
		}

		// The previous last move is saved in vir before being replaced, so UnMakeMove can restore
		// it and nested look-ahead sees the right en passant state.
		vir.nSrcRow = lastSR;
		vir.nDesRow = lastDR;
		vir.nDesCols = lastDC;

		SetLastMove(src_row, way.nDesRow, way.nDesCols);
	}
	
	/// <summary>
	/// Reverses MakeMove and expects the slots exactly as that call left them.
	/// </summary>
	public void UnMakeMove(Way way, VirtualVal vir)
	{
		int src_row = way.nSrcRow;
		int src_col = way.nSrcCols;
		Stone stoneSrc = GetStone(src_row, src_col);
		Stone  stoneDes = GetStone(way.nDesRow, way.nDesCols);
		switch (way.nType)
		{
		// 일반
		case (int)Enums.Way.NORMAL:
			{
				// The destination now holds the mover; it is copied back, then the captured state
				// is restored there, which is an empty stone when nothing was taken.
				SetStone(stoneDes, src_row, src_col);
				ClearStone(way.nDesRow, way.nDesCols);
				SetStone(vir.dieStone, way.nDesRow, way.nDesCols);
				break;
			}
		// 앙파상
		case (int)Enums.Way.ANPASANG:
			{	
				stoneSrc = GetStone(way.nDesRow, way.nDesCols);
				// The pawn returns to its source and the captured pawn returns beside it at
				// (src_row, destination column).
				SetStone(stoneDes, src_row, src_col);
				ClearStone(way.nDesRow, way.nDesCols);
				SetStone(vir.dieStone, src_row, way.nDesCols);

				break;
			}
		// 캐슬링
		case (int)Enums.Way.CASTLING_R:
		case (int)Enums.Way.CASTLING_L:
			{		
				// The king goes back from its destination, then the rook goes back from
				// vir.desRow/desCols to vir.casRow/casCols.
				stoneSrc = GetStone(way.nDesRow, way.nDesCols);
				SetStone(stoneSrc, src_row, src_col);
				ClearStone(way.nDesRow, way.nDesCols);
				
				stoneSrc = GetStone(vir.desRow, vir.desCols);
				SetStone(stoneSrc, vir.casRow, vir.casCols);
				ClearStone(vir.desRow, vir.desCols);
		
				break;
			}
		// 승진
		case (int)Enums.Way.PROMOTION:
			{
				// The pawn's pre-promotion state returns to the source and the captured state
				// overwrites the queen on the destination.
				SetStone(vir.proPre, src_row, src_col);
				SetStone(vir.dieStone, way.nDesRow, way.nDesCols);
				break;
			}
		}
		// Restores the last move that was in effect before MakeMove.
		SetLastMove(vir.nSrcRow, vir.nDesRow, vir.nDesCols);
	}

    /// <summary>
    /// Resets every square to 0, which is PROPERTY_NONE.
    /// </summary>
    public void ClearProperty()
	{
		for (int r = 0; r < (int)Enums.Board.ROW; r++ )
		{
			for(int c = 0; c < Enums.Board.COLS.GetHashCode(); c++)
			{
				aProperty[r, c] = 0;
			}
		}
	}

	/// <summary>
	/// Marks every move of the selected stone that does not expose its own king or castle out of
	/// check; capture squares get PROPERTY_ATTACK and also go on warnStoneList.
	/// </summary>
	private void SetProperty(Ways ways)
	{
		// All ways must come from one stone, and at least one must exist; OnClickStone only calls
		// this when nRegCnt is above zero.
		bool stone_your = GetStone(ways.GetWay(0).nSrcRow, ways.GetWay(0).nSrcCols).bYour;

        for (int i = 0; i < ways.nRegCnt; i++)
        {
            Way way = ways.GetWay(i);
			// Each candidate is played on the slots and undone inside CheckFilterWay, so the board
			// is unchanged afterwards.
			int fil_way = CheckFilterWay(way);

			// 더이상 처리하지 않는다.
			if (fil_way == (int)Enums.Board.WAY_SELF_CHECK)
				continue;
			if (fil_way == (int)Enums.Board.WAY_CHECK_CASTLING)
				continue;
			
            Stone desStone = GetStone(way.nDesRow, way.nDesCols);
			// A capture is judged by side (bYour), not by colour.
			if (desStone.IsStone() && desStone.bYour != stone_your)
			{
				warnStoneList.Add(desStone);
				SetProperty(way.nDesRow, way.nDesCols, Enums.Board.PROPERTY_ATTACK.GetHashCode());
			}
			else 
			{
				// Apart from 3REPEAT, filter results that reach this branch, including
				// WAY_STAILMATE, are marked PROPERTY_POSSIBLE and so are still shown.
				if (fil_way == (int)Enums.Board.WAY_3REPEAT)
				{
					SetProperty(way.nDesRow, way.nDesCols, Enums.Board.PROPERTY_3REPEAT.GetHashCode());
				}
				else
				{
					SetProperty(way.nDesRow, way.nDesCols, Enums.Board.PROPERTY_POSSIBLE.GetHashCode());
				}
				
			}

        }
	}
	
	private void SetProperty(int r, int c, int type)
	{
		aProperty[r,c] = type;
	}

	private int GetProperty(int r, int c)
	{	
		return aProperty[r,c];
	}


    private bool IsRepeatWay2(Way way)
	{
		return false;
	}


	/// <summary>
	/// Returns true when a move generated for the other side lands on a KING. Generated moves never
	/// land on a stone of the mover's own colour, so that king is bYour's.
	/// </summary>
	public bool IsCheck(bool bYour)
	{	
		// ways_Check is refilled on every call, so callers must not keep reading it across calls.
		Ways ways = GetUnionWays(!bYour, ways_Check);
		for (int i = 0; i < ways.nRegCnt; i++)
		{
			Stone stone = GetStone(ways.GetWay(i).nDesRow, ways.GetWay(i).nDesCols);
			if (stone.IsStone() && stone.nType == (int)Enums.Stone.KING)
			{
				return true;
			}
		}

		return false;
	}
	
    /// <summary>
    /// Returns true when no move of side bYour leaves it out of check, and also when it has no
    /// moves at all. It does not look at the current check state, so CheckFilterWay pairs it with
    /// !IsCheck to detect stalemate.
    /// </summary>
    public bool IsMate(bool bYour)
    {
        Ways ways = GetUnionWays(bYour, ways_Mate);
        VirtualVal vir = new VirtualVal();
        for (int w = 0; w < ways.nRegCnt; w++)
        {
            MakeMove(ways.GetWay(w), vir);
            if (!IsCheck(bYour))
            {
                // The move is undone before returning so the early exit leaves the board as found.
                UnMakeMove(ways.GetWay(w), vir);
                return false;
            }
            UnMakeMove(ways.GetWay(w), vir);
        }

        return true;
    }

	/// <summary>
	/// Returns WAY_POSSIBLE for a plain legal move, WAY_SELF_CHECK if the mover's own king is left
	/// in check, WAY_STAILMATE if the move leaves the opponent, not in check, with no move, and
	/// WAY_CHECK_CASTLING for castling while in check.
	/// </summary>
	public int CheckFilterWay(Way way)
	{	
		// Results are assigned in order and later ones win, so a self-check outranks a stalemate.
		int ret = (int)Enums.Board.WAY_POSSIBLE;
		bool bYour = GetStone(way.nSrcRow,way.nSrcCols).bYour;

		if (way.nType == (int)Enums.Way.CASTLING_R || way.nType == (int)Enums.Way.CASTLING_L)
		{
			// Castling out of check returns before any move is played, so there is nothing to
			// undo.
			if (IsCheck(bYour))
			{
				return (int)Enums.Board.WAY_CHECK_CASTLING;
			}
		}

		VirtualVal vir = new VirtualVal();
		MakeMove(way, vir);
		// Stalemate: after the move the opponent is not in check but has no move that keeps it so.
		if (!IsCheck(!bYour))
		{
			if (IsMate(!bYour))
			{
				ret = (int)Enums.Board.WAY_STAILMATE;	
			} 
		}
		if (IsRepeatWay2(way))
		{
			if (IsCheck(!bYour))
			{
				ret = (int)Enums.Board.WAY_POSSIBLE;
			} 
			else
			{
				ret = (int)Enums.Board.WAY_3REPEAT;
			}
		}
		
		// The mover's own king is tested with the move still on the board.
		if (IsCheck(bYour))
		{
			ret = (int)Enums.Board.WAY_SELF_CHECK;	
		} 

		// Every path that reached MakeMove ends here, so the board and the last move are unchanged
		// on return.
		UnMakeMove(way, vir);
		
		return ret;
	}

	/// <summary>
	/// Resets the count once and then appends the pseudo-legal moves of every stone of side bYour,
	/// row by row.
	/// </summary>
	public Ways GetUnionWays(bool bYour, Ways ways)
	{
	
		ways.nRegCnt = 0;

        for (int r = 0; r < Enums.Board.ROW.GetHashCode(); r++)
		{
            for (int c = 0; c < Enums.Board.COLS.GetHashCode(); c++)
			{
				if (GetStone(r, c).IsStone() && GetStone(r, c).bYour == bYour)
				{
					switch (GetStone(r, c).nType)
					{
                    case (int)Enums.Stone.KING:
						{
							GetKingWay(r, c, ways);
							break;
						}			
						
                    case (int)Enums.Stone.QUEEN:
						{
							GetQueenWay(r, c, ways);
							break;
						}					
						
                    case (int)Enums.Stone.ROCK:
						{
							GetRockWay(r, c, ways);
							break;
						}
						
                    case (int)Enums.Stone.BISHOP:
						{
							GetBishopWay(r, c, ways);
							break;
						}						
						
                    case (int)Enums.Stone.KNIGHT:
						{
							GetKnightWay(r, c, ways);
							break;
						}
						
                    case (int)Enums.Stone.PAWN:
						{
							GetPawnWay(r, c, ways);
							break;
						}
					}
				}
			}
		}
		
		return ways;
	}

	/// <summary>
	/// Resets the count and returns the same buffer filled for one stone; a type outside the six
	/// pieces returns null.
	/// </summary>
	public Ways GetSingleWay(int r, int c, Ways ways)
	{
		ways.nRegCnt = 0;
		switch (GetStone(r, c).nType)
		{
            case (int)Enums.Stone.KING:
            {
                return GetKingWay(r, c, ways);
                }			

            case (int)Enums.Stone.QUEEN:
            {
                return GetQueenWay(r, c, ways);
                }	
            case (int)Enums.Stone.ROCK:
            {
                return GetRockWay(r, c, ways);
                }

            case (int)Enums.Stone.BISHOP:
            {
                return GetBishopWay(r, c, ways);
                }

            case (int)Enums.Stone.KNIGHT:
            {
                return GetKnightWay(r, c, ways);
                }

            case (int)Enums.Stone.PAWN:
            {
                return GetPawnWay(r, c, ways);
                }
			default:
				return null;
		}		
	}

	/// <summary>
	/// Computer pawns (bYour false) move toward row 0 and the player's pawns toward row 7; a move
	/// onto the last row is typed PROMOTION.
	/// </summary>
	public Ways GetPawnWay(int r, int c, Ways ways)
	{
		int stone_color = GetStone(r,c).nColor;
		int minus_r = r-1;
		int plus_r = r+1;
		int minus_c = c-1;
		int plus_c = c+1;

		// 상대 pawn은 minus_r방향
		if (!GetStone(r, c).bYour)
		{
			// 전진
			if (minus_r >= 0)
			{
				if (!GetStone(minus_r, c).IsStone())
				{
					// 승진 플래그에 enum.data사용.
					if (minus_r == 0)
						ways.Add(r, c, minus_r, c, (int)Enums.Way.PROMOTION);
					else
						ways.Add(r, c, minus_r, c);
					
					// The double step is inside the single-step check, so both squares must be
					// empty: for example, an unmoved pawn at (6,2) gets (5,2) and (4,2).
					if (r == 6 && GetStone(r, c).nMoveCnt == 0)
					{
						if (!GetStone(minus_r-1, c).IsStone())
						{
							ways.Add(r, c, minus_r-1, c);						
						}			
					}
				}
				// 공격
				if (minus_c >= 0)
				{
					// Diagonal steps are added only onto stones of another colour.
					if (GetStone(minus_r, minus_c).IsStone())
					{
						if (GetStone(minus_r, minus_c).nColor != stone_color)
						{
							// 승진 플래그에 enum.data사용.
							if(minus_r == 0)
								ways.Add(r, c, minus_r, minus_c, (int)Enums.Way.PROMOTION);
							else
								ways.Add(r, c, minus_r, minus_c);
						}			
					} 
				}
				if (plus_c < (int)Enums.Board.COLS)
				{
					if (GetStone(minus_r, plus_c).IsStone())
					{
						if (GetStone(minus_r, plus_c).nColor != stone_color)
						{
							if (minus_r == 0)
								ways.Add(r, c, minus_r, plus_c, (int)Enums.Way.PROMOTION);
							else
								ways.Add(r, c, minus_r, plus_c);
						}			
					} 
				}
			}
			// 앙파상
			if (r == 3)
			{
				if (minus_c >= 0)
				{
					if (GetStone(r, minus_c).IsStone())
					{
						if (GetStone(r, minus_c).nType == (int)Enums.Stone.PAWN)
						{
							// En passant needs the last move to have gone from row 1 to this
							// pawn's row at the neighbouring column: for example, after a player
							// pawn moves from row 1 to (3,4), a computer pawn at (3,5) gets (2,4).
							if (lastSR == 1 && r == lastDR && minus_c == lastDC)
							{
								ways.Add(r, c, minus_r, minus_c, (int)Enums.Way.ANPASANG);
							}
						}
					} 
				}

				if (plus_c < (int)Enums.Board.COLS)
				{
					if (GetStone(r, plus_c).IsStone())
					{
						if (GetStone(r, plus_c).nType == (int)Enums.Stone.PAWN)
						{
							if (lastSR == 1 && r == lastDR && plus_c == lastDC)
							{
								ways.Add(r, c, minus_r, plus_c, (int)Enums.Way.ANPASANG);
							}
						}
					} 	
				}		
			}
		}
		// 내 pawn은 plus_r방향
		else
		{
			// 전진
			if (plus_r < (int)Enums.Board.ROW)
			{
				if (!GetStone(plus_r, c).IsStone())
				{
					if(plus_r == 7)
						ways.Add(r, c, plus_r, c, (int)Enums.Way.PROMOTION);
					else
						ways.Add(r, c, plus_r, c);
					
					// The player's double step starts from row 1 and needs both squares in front
					// empty.
					if (r == 1 && GetStone(r, c).nMoveCnt == 0)
					{
						if (!GetStone(plus_r+1, c).IsStone())
						{
							ways.Add(r, c, plus_r+1, c);						
						}			
					}
				}
				// 공격
				if (minus_c >= 0)
				{
					if (GetStone(plus_r, minus_c).IsStone())
					{
						
						if (GetStone(plus_r, minus_c).nColor != stone_color)
						{
							
							if (plus_r == 7)
								ways.Add(r, c, plus_r, minus_c, (int)Enums.Way.PROMOTION);
							else
								ways.Add(r, c, plus_r, minus_c);
						}			
					} 
				}
				if (plus_c < (int)Enums.Board.COLS)
				{
					if (GetStone(plus_r, plus_c).IsStone())
					{
						if (GetStone(plus_r, plus_c).nColor != stone_color)
						{
							if (plus_r == 7)
								ways.Add(r, c, plus_r, plus_c, (int)Enums.Way.PROMOTION);
							else
								ways.Add(r, c, plus_r, plus_c);
						}			
					} 
				}
			}
			// 앙파상
			if (r == 4)
			{
				if (minus_c >= 0)
				{
					if (GetStone(r, minus_c).IsStone())
					{
						if (GetStone(r, minus_c).nType == (int)Enums.Stone.PAWN)
						{
							// The mirror case: after a computer pawn moves from row 6 to (4,c±1),
							// the player's pawn on row 4 can take on row 5.
							if (lastSR == 6 && r == lastDR && minus_c == lastDC)
							{
								ways.Add(r, c, plus_r, minus_c, (int)Enums.Way.ANPASANG);
							}
						}
					} 
				}

				if (plus_c < (int)Enums.Board.COLS)
				{
					if (GetStone(r, plus_c).IsStone())
					{
						if (GetStone(r, plus_c).nType == (int)Enums.Stone.PAWN)
						{
							if (lastSR == 6 && r == lastDR && plus_c == lastDC)
							{
								ways.Add(r, c, plus_r, plus_c, (int)Enums.Way.ANPASANG);
							}
						}
					} 	
				}	
			} 	
		}

		return ways;
	}

	/// <summary>
	/// Tries the eight jumps grouped by the axis that moves two squares and adds each one that is
	/// empty or holds another colour; for example, a knight at (0,1) gets (2,0), (2,2) and (1,3).
	/// </summary>
	public Ways GetKnightWay(int r, int c, Ways ways)
	{
		int stone_color = GetStone(r,c).nColor;
		int r_tmp = 0;
		int c_tmp = 0;

		// (dr, dc) {(-2, -1), (-2, + 1), (+1, -2), (+1, +2), (-1, -2), (-1, +2), (+2, -1), (+2, +1)}

		r_tmp = r-2;
		if (r_tmp >= 0)
		{
			c_tmp = c-1;
			if (c_tmp >= 0)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
			c_tmp = c+1;
			if (c_tmp < (int)Enums.Board.COLS)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
		}


		r_tmp = r+2;
		if (r_tmp < (int)Enums.Board.ROW)
		{
			c_tmp = c-1;
			if (c_tmp >= 0)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
			c_tmp = c+1;
			if (c_tmp < (int)Enums.Board.COLS)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
		}

		c_tmp = c-2;
		if (c_tmp >= 0)
		{
			r_tmp = r-1;
			if (r_tmp >= 0)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
			r_tmp = r+1;
			if (r_tmp < (int)Enums.Board.ROW)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
		}


		c_tmp = c+2;
		if (c_tmp < (int)Enums.Board.COLS)
		{
			r_tmp = r-1;
			if (r_tmp >= 0)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
			r_tmp = r+1;
			if (r_tmp < (int)Enums.Board.ROW)
			{
				if (!GetStone(r_tmp, c_tmp).IsStone() || GetStone(r_tmp, c_tmp).nColor != stone_color)
				{
					ways.Add(r, c, r_tmp, c_tmp);
				}
			}
		}

		return ways;
	}

	/// <summary>
	/// Slides along each diagonal, adding empty squares and, when a stone is met, adding it only if
	/// it has another colour before stopping. A bishop at (0,2) with its own pawn at (1,3) gets
	/// only (1,1) and (2,0).
	/// </summary>
	public Ways GetBishopWay(int r, int c, Ways ways)
	{
		int stone_color = GetStone(r,c).nColor;
		int minus_r = r-1;
		int plus_r = r+1;
		int minus_c = c-1;
		int plus_c = c+1;

		// 대각선, 색상이 같으면 stop, 색상이 다르면 중지
		for(;minus_r >=0 && minus_c >= 0; minus_r--, minus_c--)
		{
			if (GetStone(minus_r, minus_c).IsStone())
			{
				if (GetStone(minus_r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, minus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, minus_r, minus_c);
			}		
		}

		// Each diagonal restarts from the neighbours of (r, c) because the loop before it moved
		// the counters.
		minus_r = r-1;
		plus_c = c+1;
		for(;minus_r >=0 && plus_c < (int)Enums.Board.COLS; minus_r--, plus_c++)
		{
			if (GetStone(minus_r, plus_c).IsStone())
			{
				if (GetStone(minus_r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, plus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, minus_r, plus_c);
			}		
		}

		plus_r = r+1;
		minus_c = c-1;
		for(;plus_r <(int)Enums.Board.ROW && minus_c >= 0; plus_r++, minus_c--)
		{
			if (GetStone(plus_r, minus_c).IsStone())
			{
				if (GetStone(plus_r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, minus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, plus_r, minus_c);
			}		
		}

		plus_r = r+1;
		plus_c = c+1;
		for(;plus_r <(int)Enums.Board.ROW && plus_c < (int)Enums.Board.COLS; plus_r++, plus_c++)
		{
			if (GetStone(plus_r, plus_c).IsStone())
			{
				if (GetStone(plus_r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, plus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, plus_r, plus_c);
			}		
		}

		return ways;
	}

	/// <summary>
	/// Slides the four straight lines with the same stop rule as the bishop; each counter is used
	/// by one loop only, so no reset is needed.
	/// </summary>
	public Ways GetRockWay(int r, int c, Ways ways)
	{
		int stone_color = GetStone(r,c).nColor;
		int minus_r = r-1;
		int plus_r = r + 1;
		int minus_c = c -1;
		int plus_c = c + 1;

		/// 수직선, 색상이 같으면 stop, 색상이 다르면 중지
		for(;minus_r >=0; minus_r--)
		{
			if (GetStone(minus_r, c).IsStone())
			{
				if (GetStone(minus_r, c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, minus_r, c);
			}		
		}
		for(;plus_r <(int)Enums.Board.ROW; plus_r++)
		{
			if (GetStone(plus_r, c).IsStone())
			{
				if (GetStone(plus_r, c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, plus_r, c);
			}		
		}

		/// 수평선, 색상이 같으면 stop, 색상이 다르면 중지
		for(;minus_c >=0; minus_c--)
		{
			if (GetStone(r, minus_c).IsStone())
			{
				if (GetStone(r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, r, minus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, r, minus_c);
			}		
		}
		for(;plus_c <(int)Enums.Board.COLS; plus_c++)
		{
			if (GetStone(r, plus_c).IsStone())
			{
				if (GetStone(r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, r, plus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, r, plus_c);
			}		
		}

		return ways;
	}

	/// <summary>
	/// Combines the rook's lines and the bishop's diagonals with the same stop rule.
	/// </summary>
	public Ways GetQueenWay(int r, int c, Ways ways)
	{
		int stone_color = GetStone(r,c).nColor;
		int minus_r = r-1;
		int plus_r = r+1;
		int minus_c = c-1;
		int plus_c = c+1;


		/// 수직선, 색상이 같으면 stop, 색상이 다르면 중지
		for(;minus_r >=0; minus_r--)
		{
			if (GetStone(minus_r, c).IsStone())
			{
				if (GetStone(minus_r, c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, minus_r, c);
			}		
		}
		for(;plus_r <(int)Enums.Board.ROW; plus_r++)
		{
			if (GetStone(plus_r, c).IsStone())
			{
				if (GetStone(plus_r, c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, plus_r, c);
			}		
		}

		/// 수평선, 색상이 같으면 stop, 색상이 다르면 중지
		for(;minus_c >=0; minus_c--)
		{
			if (GetStone(r, minus_c).IsStone())
			{
				if (GetStone(r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, r, minus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, r, minus_c);
			}		
		}
		for(;plus_c <(int)Enums.Board.COLS; plus_c++)
		{
			if (GetStone(r, plus_c).IsStone())
			{
				if (GetStone(r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, r, plus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, r, plus_c);
			}		
		}





		// The straight-line loops left these counters out of range, so the diagonals start again
		// from (r, c).
		minus_r = r-1;
		minus_c = c-1;
		for(;minus_r >=0 && minus_c >= 0; minus_r--, minus_c--)
		{
			if (GetStone(minus_r, minus_c).IsStone())
			{
				if (GetStone(minus_r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, minus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, minus_r, minus_c);
			}		
		}

		minus_r = r-1;
		plus_c = c+1;
		for(;minus_r >=0 && plus_c < (int)Enums.Board.COLS; minus_r--, plus_c++)
		{
			if (GetStone(minus_r, plus_c).IsStone())
			{
				if (GetStone(minus_r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, plus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, minus_r, plus_c);
			}		
		}

		plus_r = r+1;
		minus_c = c-1;
		for(;plus_r <(int)Enums.Board.ROW && minus_c >= 0; plus_r++, minus_c--)
		{
			if (GetStone(plus_r, minus_c).IsStone())
			{
				if (GetStone(plus_r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, minus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, plus_r, minus_c);
			}		
		}

		plus_r = r+1;
		plus_c = c+1;
		for(;plus_r <(int)Enums.Board.ROW && plus_c < (int)Enums.Board.COLS; plus_r++, plus_c++)
		{
			if (GetStone(plus_r, plus_c).IsStone())
			{
				if (GetStone(plus_r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, plus_c);
				}
				break;
			}
			else
			{
				ways.Add(r, c, plus_r, plus_c);
			}		
		}

		return ways;

	}

	/// <summary>
	/// Adds the eight neighbours that are empty or hold another colour; whether they are attacked
	/// is left to CheckFilterWay.
	/// </summary>
	public Ways GetKingWay(int r, int c, Ways ways)
	{
		int stone_color = GetStone(r,c).nColor;
		int minus_r = r-1;
		int plus_r = r+1;
		int minus_c = c -1;
		int plus_c = c +1;
		if (minus_r >= 0)
		{
			if (!GetStone(minus_r, c).IsStone() || GetStone(minus_r, c).nColor != stone_color)
			{
				ways.Add(r, c, minus_r, c);
			}

			if (minus_c >= 0)
			{
				if (!GetStone(minus_r, minus_c).IsStone() || GetStone(minus_r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, minus_c);
				}
			}		
			if (plus_c < (int)Enums.Board.COLS)
			{
				if (!GetStone(minus_r, plus_c).IsStone() || GetStone(minus_r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, minus_r, plus_c);
				}
			}
		}

		if (plus_r < (int)Enums.Board.ROW)
		{
			if (!GetStone(plus_r, c).IsStone() || GetStone(plus_r, c).nColor != stone_color)
			{
				ways.Add(r, c, plus_r, c);
			}

			if (minus_c >= 0)
			{
				if (!GetStone(plus_r, minus_c).IsStone() || GetStone(plus_r, minus_c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, minus_c);
				}
			}		
			if (plus_c < (int)Enums.Board.COLS)
			{
				if (!GetStone(plus_r, plus_c).IsStone() || GetStone(plus_r, plus_c).nColor != stone_color)
				{
					ways.Add(r, c, plus_r, plus_c);
				}
			}
		}

		if (minus_c >= 0)
		{
			if (!GetStone(r, minus_c).IsStone() || GetStone(r, minus_c).nColor != stone_color)
			{
				ways.Add(r, c, r, minus_c);
			}	
		}		
		if (plus_c < (int)Enums.Board.COLS)
		{
			if (!GetStone(r, plus_c).IsStone() || GetStone(r, plus_c).nColor != stone_color)
			{
				ways.Add(r, c, r, plus_c);
			}
		}	


		// 캐슬링 				
		if (GetStone(r, c).nMoveCnt == 0)
		{
			if  (c == 3 || c == 4)
			{
				// The first stone to the right must be an unmoved ROCK on column 7. With the king
				// on 3, columns 4–6 must be empty and the king goes to 5; with the king on 4 it
				// goes to 6.
				for (int i = plus_c; i < (int)Enums.Board.COLS; i++)
				{
					if (GetStone(r, i).IsStone())
					{
						if (i == 7)
						{
							if (GetStone(r, (int)Enums.Board.COLS-1).nType == (int)Enums.Stone.ROCK)
							{
								if (GetStone(r, (int)Enums.Board.COLS-1).nMoveCnt == 0)
								{
									ways.Add(r, c, r, c+2, (int)Enums.Way.CASTLING_R);
								}						
							}	
						}
						break;	
					}
				}	
				// Likewise, the first stone to the left must be an unmoved ROCK on column 0: a
				// king on 3 needs 2 and 1 empty and goes to 1.
				for (int i = minus_c; i >= 0; i--)
				{
					if (GetStone(r, i).IsStone())
					{
						if (i == 0)
						{
							if (GetStone(r, 0).nType == (int)Enums.Stone.ROCK)
							{
								if (GetStone(r, 0).nMoveCnt == 0)
								{
									ways.Add(r, c, r, c-2, (int)Enums.Way.CASTLING_L);
								}						
							}	
						}
						break;	
					}
				}				
			}		
		}
		
	
		return ways;
	
	}

    /// <summary>
    /// Callers bounds-check rows and columns before calling this method.
    /// </summary>
    public Stone GetStone(int row, int cols)
	{
		int index = ConvertIndex(row, cols);
		return stoneList[index];
	}

	/// <summary>
	/// Row-major index matching ClearBoard's fill order, for example (6,3) gives 6*8+3 = 51.
	/// </summary>
	public int ConvertIndex(int row, int cols)
	{
		return (row*(int)Enums.Board.ROW+cols);
	}

}
