/*
 * Keeps the on-screen stone sprites of an 8x8 board in step with the Board model and animates
 * moves and undos. Start gathers the position markers under this object and loads the sprite
 * prefab, and InitStoneSprite then creates a sprite for each occupied square. A move call animates
 * the sprites, records captured and castling stones on the MoveWay and rewrites the board. A
 * coroutine then plays a sound, hides the activity object and reports the move to the game scene.
 * Undo replays a list of moves one at a time from its front and restores captured stones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ViewStoneZone : MonoBehaviour
{
	/// <summary>
	/// The model this zone mirrors. It must be set before InitStoneSprite or any move call.
	/// </summary>
	[HideInInspector]
	public	Board						board;

	/// <summary>
	/// Shown while a move or undo animation runs and hidden when it ends.
	/// </summary>
	public GameObject			objActivity;
	/// <summary>
	/// Replaced in Start by the MyGizmo objects under this one and indexed by board.ConvertIndex,
	/// so their hierarchy order decides which marker each square uses.
	/// </summary>
	public	GameObject[]		posStoneList;//Stone position

	/// <summary>
	/// Prefab cloned for every stone sprite. Start picks it from the gameStone setting.
	/// </summary>
	GameObject						pfStoneSprite;

	/// <summary>
	/// Every sprite this zone created and has not removed. GetStoneSprite searches it.
	/// </summary>
	public	List<StoneSprite>		stoneSpriteList = new List<StoneSprite>();//List of stone sprites
	/// <summary>
	/// Sprites highlighted by AddWay. InitWay stops them and empties the list.
	/// </summary>
	List<StoneSprite>					animeList = new List<StoneSprite>();//Anime sprite list
	/// <summary>
	/// Sprite highlighted by AddSelectStone. InitWay stops its animation but keeps the reference.
	/// </summary>
	StoneSprite						selectStoneSprite;
	/// <summary>
	/// Moves still to undo. The head is animated, then removed, one at a time.
	/// </summary>
	List<MoveWay>					undoList;
	
		
	/// <summary>
	/// Last move passed to a move method. EndAnime reads its captured stone after waiting.
	/// </summary>
	private MoveWay moveWay;


	/// <summary>
	/// Draw depth by board row. Row 0 gets 8 and row 7 gets 1.
	/// </summary>
	private int[]					spriteDepth = {8, 7, 6, 5, 4, 3, 2, 1};


	// Use this for initialization
	void Start ()
	{
		// Markers are taken in the order GetComponentsInChildren returns them.
		MyGizmo[] gizmo = gameObject.GetComponentsInChildren<MyGizmo>();
		posStoneList = new GameObject[gizmo.Length];

		for (int i=0; i<gizmo.Length; ++i)
		{
			posStoneList[i] = gizmo[i].gameObject;
		}

		// A gameStone value of 3 selects the 2D prefab, and any other value selects the default.
		if (Singleton<GameDataManager>.Instance.gameStone == 3)
			pfStoneSprite = Resources.Load("Prefabs/StoneSprite2D", typeof(GameObject)) as GameObject;
		else 
			pfStoneSprite = Resources.Load("Prefabs/StoneSprite", typeof(GameObject)) as GameObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	public void ClearZone()
	{
		// Only the sprites are destroyed. The board's stones are untouched, so InitStoneSprite can
		// rebuild from them.
		foreach (StoneSprite sprite in stoneSpriteList)
			Destroy(sprite.gameObject);

		stoneSpriteList.Clear();
	}

	//=======================================================
	// MARK: - Create stone sprite
	//=======================================================
	public void InitStoneSprite()
	{
		// Walks all 64 squares row by row. Each square whose stone IsStone gets a sprite placed on
		// the marker at that square's board index and named stoneSprite plus that index.
		for (int row=0; row<8; ++row)
		{
			for (int cols=0; cols<8; ++cols)
			{
				int nIndex = board.ConvertIndex(row, cols);
				Stone stone = board.GetStone(row, cols);
				if (stone.IsStone())
				{
					int type = stone.nType;
					int color = stone.nColor;

					GameObject newSprite = NGUITools.AddChild(gameObject, pfStoneSprite);
					newSprite.transform.position = posStoneList[nIndex].transform.position;
					newSprite.name = "stoneSprite" + nIndex;
					StoneSprite script = newSprite.GetComponent<StoneSprite>();
					// Depth comes from the row, so a stone on row 0 gets depth 8.
					script.InitSprite(this, color, type, spriteDepth[row], row, cols);

					stoneSpriteList.Add(script);
				}
			}
		}
	}


	//=======================================================
	// MARK: - OnClick Stone
	//=======================================================
	public void OnClickStone(int row, int cols)
	{
		// Sprites report clicks here, and the zone passes the square on to the board.
		board.OnClickStone(row, cols);
	}


	//=======================================================
	// MARK: - Helper method ect.
	//=======================================================
	public void InitWay()
	{
		// Stops the selected sprite's highlight and every AddWay highlight, then forgets the
		// latter so the next selection starts with none.
		if (selectStoneSprite != null)
			selectStoneSprite.AnimeStop();

		foreach (StoneSprite sprite in animeList)
			sprite.AnimeStop();

		animeList.Clear();
	}

	public void Promotion(int row, int cols, int color, int type)
	{
		// Redraws the sprite on that square as the new colour and type. A sprite must exist there.
		Singleton<AudioManager>.Instance.PlaySound("promotion");
		StoneSprite sprite = GetStoneSprite(row, cols);
		sprite.PromotionSprite(color, type);
	}

	public void AddWay(int row, int cols)
	{
		// Only squares that already hold a sprite are highlighted, so an empty target adds nothing
		// to animeList.
		StoneSprite sprite  = GetStoneSprite(row, cols);
		if (sprite != null)
		{
			animeList.Add(sprite);
 			sprite.AnimeUp();
		}
	}


	public void AddSelectStone(int row, int cols)
	{
		// An empty square leaves the previous selection unchanged.
		StoneSprite sprite = GetStoneSprite(row, cols);
		if (sprite != null)
		{
			selectStoneSprite = sprite;
			selectStoneSprite.AnimeUp();
		}
	}

	public void RemoveSprite(StoneSprite stoneSprite)
	{
		// After this the sprite is gone from the list, so later lookups no longer find it.
		Destroy(stoneSprite.gameObject);
		stoneSpriteList.Remove(stoneSprite);
	}




	//=======================================================
	// MARK: - Move stone animation
	//=======================================================
	public void FastAnimeMoveStone(MoveWay way)
	{
		// Does the same board bookkeeping as AnimeMoveStone with the fast sprite animations. It
		// starts no end coroutine, so no sound plays, objActivity is left alone and the game scene
		// gets no Arrive call.
		moveWay = way;

		int nIndex	= board.ConvertIndex(way.nDesRow, way.nDesCols);
			
		// Looked up before the mover is sent to the target, so desSprite is whatever already stood
		// there, or null if the square is empty.
		StoneSprite desSprite	= GetStoneSprite(way.nDesRow, way.nDesCols);
		StoneSprite srcSprite	= GetStoneSprite(way.nSrcRow, way.nSrcCols);
		// Read now because the source square is cleared below.
		Stone srcStone			= board.GetStone(way.nSrcRow, way.nSrcCols);

		srcSprite.FastAnimeMove(posStoneList[nIndex], way.nDesRow, way.nDesCols, spriteDepth[way.nDesRow]);

		if (desSprite != null)
			desSprite.FastAnimeRemove();

		switch(way.nType)
		{
		case (int)Enums.Way.NORMAL:
		case (int)Enums.Way.PROMOTION:
			// Records whatever stood on the target, possibly an empty stone, as the captured stone
			// before the mover overwrites it. EndAnime and undo read this record.
			way.SetDieStone(board.GetStone(way.nDesRow, way.nDesCols), way.nDesRow, way.nDesCols);
			board.SetStone(srcStone, way.nDesRow, way.nDesCols);
			board.ClearStone(way.nSrcRow, way.nSrcCols);
			break;
		case (int)Enums.Way.ANPASANG:
			// The captured stone sits on the mover's starting row in the target column. For
			// example, a move from row 4 col 3 to row 5 col 4 removes the stone at row 4 col 4.
			way.SetDieStone(board.GetStone(way.nSrcRow, way.nDesCols), way.nSrcRow, way.nDesCols);
			desSprite = GetStoneSprite(way.nSrcRow, way.nDesCols);
			if (desSprite != null)
				desSprite.FastAnimeRemove();
			board.SetStone(srcStone, way.nDesRow, way.nDesCols);
			board.ClearStone(way.nSrcRow, way.nSrcCols);
			board.ClearStone(way.nSrcRow, way.nDesCols);
			break;
		case (int)Enums.Way.CASTLING_R:
		case (int)Enums.Way.CASTLING_L:
			// Castling captures nothing, so the recorded captured stone is emptied.
			way.dieStone.ClearStone();
			int srcRow		= way.nSrcRow;
			// The rook comes from column 0 for CASTLING_L and column 7 for CASTLING_R. Example: king
			// to column 2 with CASTLING_L moves the rook from 0 to 3.
			int srcCols		= (way.nType == (int)Enums.Way.CASTLING_L) ? 0 : 7;
			int desRow		= way.nSrcRow;
			// The rook lands beside the king on its inner side. For example, CASTLING_R with the
			// king reaching column 6 puts the rook on column 5.
			int desCols		= (way.nType == (int)Enums.Way.CASTLING_L) ? way.nDesCols + 1 : way.nDesCols - 1;
		
			// Stored on the move so that undo can put the rook back.
			way.SetCastlingStone(desRow, desCols, srcRow, srcCols);

			int castlingIndex		= board.ConvertIndex(desRow, desCols);
			// The rook's stone and sprite are read from the corner before the board is rewritten
			// below.
			Stone castlingStone	= board.GetStone(srcRow, srcCols);
			StoneSprite castlingSprite	= GetStoneSprite(srcRow, srcCols);
			castlingSprite.FastAnimeMove(posStoneList[castlingIndex], desRow, desCols, spriteDepth[desRow]);

			board.SetStone(srcStone, way.nDesRow, way.nDesCols);
			board.ClearStone(way.nSrcRow, way.nSrcCols);
			board.SetStone(castlingStone, desRow, desCols);
			board.ClearStone(srcRow, srcCols);
			break;
		}
	}

	/// <summary>
	/// Animated form of the move. It shows objActivity and performs the same sprite moves, capture
	/// records and board writes as FastAnimeMoveStone, then starts EndAnime to finish after 0.8
	/// seconds.
	/// </summary>
	public void AnimeMoveStone(MoveWay way)
	{
		//Test
		DebugLog.Log("way.nType : " + way.nType);
		
		DebugLog.Log("way.nSrcRow : " + way.nSrcRow + "   way.nSrcCols : " + way.nSrcCols);
		DebugLog.Log("way.nDesRow : " + way.nDesRow + "   way.nDesCols : " + way.nDesCols);
		//End test

		NGUITools.SetActive(objActivity, true);

		// Kept in a field because EndAnime reads it after its waits.
		moveWay = way;

		int nIndex	= board.ConvertIndex(way.nDesRow, way.nDesCols);
			
		StoneSprite desSprite	= GetStoneSprite(way.nDesRow, way.nDesCols);
		StoneSprite srcSprite	= GetStoneSprite(way.nSrcRow, way.nSrcCols);
		Stone srcStone			= board.GetStone(way.nSrcRow, way.nSrcCols);

		srcSprite.AnimeMove(posStoneList[nIndex], way.nDesRow, way.nDesCols, spriteDepth[way.nDesRow]);

		if (desSprite != null)
			desSprite.AnimeRemove();


		switch(way.nType)
		{
		case (int)Enums.Way.NORMAL:
		case (int)Enums.Way.PROMOTION:
			way.SetDieStone(board.GetStone(way.nDesRow, way.nDesCols), way.nDesRow, way.nDesCols);
			board.SetStone(srcStone, way.nDesRow, way.nDesCols);
			board.ClearStone(way.nSrcRow, way.nSrcCols);
			break;
		case (int)Enums.Way.ANPASANG:
			DebugLog.Log("way.nSrcRow : " + way.nSrcRow + "  way.nDesCols : " + way.nDesCols);
			// Same en passant rule as in the fast path: the captured stone is on the source row in
			// the target column.
			way.SetDieStone(board.GetStone(way.nSrcRow, way.nDesCols), way.nSrcRow, way.nDesCols);
			desSprite = GetStoneSprite(way.nSrcRow, way.nDesCols);
			if (desSprite != null)
				desSprite.AnimeRemove();
			board.SetStone(srcStone, way.nDesRow, way.nDesCols);
			board.ClearStone(way.nSrcRow, way.nSrcCols);
			board.ClearStone(way.nSrcRow, way.nDesCols);
			break;
		case (int)Enums.Way.CASTLING_R:
		case (int)Enums.Way.CASTLING_L:
			// Castling follows the fast path's rook rule: the corner is column 0 or 7, and the
			// rook lands beside the king.
			way.dieStone.ClearStone();
			int srcRow		= way.nSrcRow;
			int srcCols		= (way.nType == (int)Enums.Way.CASTLING_L) ? 0 : 7;
			int desRow		= way.nSrcRow;
			int desCols		= (way.nType == (int)Enums.Way.CASTLING_L) ? way.nDesCols + 1 : way.nDesCols - 1;
		
			way.SetCastlingStone(desRow, desCols, srcRow, srcCols);

			int castlingIndex		= board.ConvertIndex(desRow, desCols);
			Stone castlingStone	= board.GetStone(srcRow, srcCols);
			StoneSprite castlingSprite	= GetStoneSprite(srcRow, srcCols);
			castlingSprite.AnimeMove(posStoneList[castlingIndex], desRow, desCols, spriteDepth[desRow]);

			board.SetStone(srcStone, way.nDesRow, way.nDesCols);
			board.ClearStone(way.nSrcRow, way.nSrcCols);
			board.SetStone(castlingStone, desRow, desCols);
			board.ClearStone(srcRow, srcCols);
			break;
		}

		// EndAnime splits the 0.8 seconds into 0.7 before the sound and 0.1 after it.
		StartCoroutine(EndAnime(0.8f));
	}

	/// <summary>
	/// Waits time - 0.1 seconds, then plays the capture sound if the recorded captured stone is a
	/// stone, otherwise the placement sound. It waits the last 0.1 seconds, hides objActivity and
	/// passes the move to the game scene's Arrive.
	/// </summary>
	private IEnumerator EndAnime(float time)
	{
		float animeTime	= time - 0.1f;
		yield return new WaitForSeconds(animeTime);
	
		if (moveWay.dieStone.IsStone())
		{
			Singleton<AudioManager>.Instance.PlaySound("getstone");
		}
		else
		{
			Singleton<AudioManager>.Instance.PlaySound("putstone");
		}

		float endAnimeTime = 0.1f;
		yield return new WaitForSeconds(endAnimeTime);

		NGUITools.SetActive(objActivity, false);

		board.gameScene.Arrive(moveWay);
	}

	/// <summary>
	/// Keeps the list and consumes it from the front, one move per 0.8-second animation, until it
	/// is empty. It must hold at least one move.
	/// </summary>
	public void AnimeUndoMoveStone(List<MoveWay> undoList_)
	{
		NGUITools.SetActive(objActivity, true);
		undoList	= undoList_;

		ExecuteAnimeUndoMoveStone();
	}

	/// <summary>
	/// Reverses the head of undoList. It turns a promoted stone back into a pawn and moves the rook
	/// back when the castling record is CASTLING_R. It then returns the mover to its source square
	/// on screen and on the board, recreates any captured stone and schedules EndUndoAnime.
	/// </summary>
	public void ExecuteAnimeUndoMoveStone()
	{
		MoveWay way			= undoList[0];
		Stone dieStone		= way.dieStone;
		Stone promotionStone	= way.promotionStone;
		CastlingStone castling	= way.castlingStone;
			
		int srcIndex	= board.ConvertIndex(way.nSrcRow, way.nSrcCols);
		// The moved stone now on the target square. Each undo step below uses it, so one must be
		// found.
		StoneSprite desSprite	= GetStoneSprite(way.nDesRow, way.nDesCols);

		// Turns a promoted stone back into a pawn before it moves back.
		if (promotionStone.nType > 0)
		{
			desSprite.PromotionSprite(promotionStone.nColor, (int)Enums.Stone.PAWN);
		}

		if (castling.nType == (int)Enums.Way.CASTLING_R)
		{
			DebugLog.Log("castling.nSrcRow : " + castling.nSrcRow + "   castling.nSrcCols : " + castling.nSrcCols);
			DebugLog.Log("castling.nDesRow : " + castling.nDesRow + "   castling.nDesCols : " + castling.nDesCols);

			// The rook sprite goes from the castling record's source square to its destination
			// square, and the board follows.
			int desIndex	= board.ConvertIndex(castling.nDesRow, castling.nDesCols);
			StoneSprite castlingSprite	= GetStoneSprite(castling.nSrcRow, castling.nSrcCols);
			castlingSprite.AnimeMove(posStoneList[desIndex], castling.nDesRow, castling.nDesCols, spriteDepth[way.nDesRow]);

			Stone castlingStone	= board.GetStone(castling.nSrcRow, castling.nSrcCols);
			board.SetStone(castlingStone, castling.nDesRow, castling.nDesCols);
			board.ClearStone(castling.nSrcRow, castling.nSrcCols);
		}
	

		// The mover's sprite returns to its source marker with the depth of that row.
		desSprite.AnimeMove(posStoneList[srcIndex], way.nSrcRow, way.nSrcCols, spriteDepth[way.nSrcRow]);

		// The board is rewritten after the sprites are sent. The stone on the target square moves
		// back to the source.
		Stone srcStone			= board.GetStone(way.nDesRow, way.nDesCols);
		board.SetStone(srcStone, way.nSrcRow, way.nSrcCols);
		board.ClearStone(way.nDesRow, way.nDesCols);

		// A recorded capture gets a new sprite at its own stored square, which for en passant is
		// not the target square, and is put back on the board.
		if (dieStone.IsStone())
		{
			UndoStoneSprite(dieStone.nRow, dieStone.nCols, dieStone.nColor, dieStone.nType);
			board.SetStone(dieStone, dieStone.nRow, dieStone.nCols);
		}

		StartCoroutine(EndUndoAnime(0.8f));
	}

	/// <summary>
	/// Uses the same 0.7 + 0.1 second timing as EndAnime but always plays the placement sound. It
	/// then either ends the undo by hiding objActivity and calling UndoArrive, or starts the next
	/// move.
	/// </summary>
	private IEnumerator EndUndoAnime(float time)
	{
		float animeTime		= time - 0.1f;
		yield return new WaitForSeconds(animeTime);
	
		Singleton<AudioManager>.Instance.PlaySound("putstone");

		float endAnimeTime	= 0.1f;
		yield return new WaitForSeconds(endAnimeTime);
	
		// Removing the head only after the waits keeps undoList[0] on the move being animated.
		undoList.RemoveAt(0);

		if (undoList.Count == 0)
		{
			NGUITools.SetActive(objActivity, false);
			board.gameScene.UndoArrive();
		}
		else
			ExecuteAnimeUndoMoveStone();
	}
	


	//=======================================================
	//MARK: -  Private method
	//=======================================================
	private StoneSprite GetStoneSprite(int row, int cols)
	{
		// Returns the first active sprite whose IsStoneSprite matches the square, or null.
		// Inactive sprites are skipped even if they match.
		foreach (StoneSprite sprite in stoneSpriteList)
		{
			if (sprite.IsStoneSprite(row, cols) && sprite.gameObject.activeSelf)
				return sprite;
		}

		return null;
	}

	/// <summary>
	/// Builds a sprite the same way InitStoneSprite does and calls AnimeActive on it. It is added
	/// to stoneSpriteList so that later lookups find it.
	/// </summary>
	private void UndoStoneSprite(int row, int cols, int color, int type)
	{
		int nIndex				= board.ConvertIndex(row, cols);

		GameObject newSprite	= NGUITools.AddChild(gameObject, pfStoneSprite);
		newSprite.transform.position = posStoneList[nIndex].transform.position;
		newSprite.name = "stoneSprite" + nIndex;
		StoneSprite script = newSprite.GetComponent<StoneSprite>();
		script.InitSprite(this, color, type, spriteDepth[row], row, cols);

		script.AnimeActive();

		stoneSpriteList.Add(script);
	}

}
