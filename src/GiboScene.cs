/*
 * Replays a stored game record move by move, reusing GameScene's players, board and end checks
 * with both sides set as users. StartGame sets up a fresh board and loads the record chosen in
 * GiboListManager into giboList. nCurrentIndex counts how many moves have been applied. The Next
 * buttons ask the board to move giboList[nCurrentIndex]; then the Arrive override updates counts,
 * tests for an end and calls NextGibo, which advances the index and keeps chaining moves while
 * nextCount remains. The Prev buttons mirror this through undoList, UndoArrive and prevGibo.
 * giboType records the last direction so that EndEvent can resume after a Check or Mate popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 棋譜再生シーン
/// </summary>
public class GiboScene : GameScene
{
    /// <summary>
    /// ラベル
    /// </summary>
    public UILabel lbCount;
    /// <summary>
    /// 連続動作
    /// </summary>
    const int Type_Prev = 0;
    /// <summary>
    /// Type_Prev and Type_Next are the two values giboType takes.
    /// </summary>
    const int Type_Next = 1; 
    /// <summary>
    /// 現在の棋譜
    /// </summary>
    int nCurrentIndex = 0;
    /// <summary>
    /// 連続動作
    /// </summary>
    int giboType = Type_Prev;
    /// <summary>
    /// 次戻るのカウント
    /// </summary>
    int nextCount = 0;
    /// <summary>
    /// nextCount and prevCount hold how many more moves a five-step chain makes after the current
    /// one; the first move plus 4 gives five.
    /// </summary>
    int prevCount = 0;
    /// <summary>
    /// 戻す手
    /// </summary>
    List<MoveWay> undoList = new List<MoveWay>();


    /// <summary>
    /// Same setup as GameScene's Start, reported under this scene's analytics name.
    /// </summary>
    void Start()
    {
		NativeManager.Instance.GoogleAnalytics ("GiboScene");
        dataManager = GameDataManager.Instance;
        texBoard.mainTexture = boardTextureArray[dataManager.gameBoard];
        StartCoroutine( "StartGame" );
    }

    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
        }
    }

    void SetLabel()
    {
        // Shows applied moves over total; for example, "3/40" after three moves of a forty-move
        // record.
        lbCount.text = nCurrentIndex + "/" + giboList.Count;
    }

    /// <summary>
    /// ゲーム　スタート
    /// </summary>
    /// <returns>The game.</returns>
    IEnumerator StartGame()
    {
        // 0.3秒待機
        yield return new WaitForSeconds( 0.3f );
        
        // Both sides are USER, so no AI search starts during replay. Slot 1 holds WHITE, so
        // GetFirstTurn returns 1.
        playerList[0].Init( (int)Enums.GameType.USER, (int)Enums.Stone.BLACK );
        playerList[1].Init( (int)Enums.GameType.USER, (int)Enums.Stone.WHITE );

        board.InitBoard( playerList[0].StoneColor, playerList[1].StoneColor, false );
        nGameTurn = GetFirstTurn();

        // 棋譜を捜します。
        giboList.AddRange( GiboListManager.Instance.LoadGibo( GiboListManager.Instance.giboIndex ) );
        // The label is filled only after the record is loaded, so the total is correct from the
        // start.
        SetLabel();
    }

    /// <summary>
    /// 次棋譜到着
    /// </summary>
    void NextGibo()
    {
        // Runs after a forward move finishes. The index now points at the next unplayed move.
        nCurrentIndex++;
        SetLabel();

        // 連続動作
        if( nextCount > 0 )
        {
            // Ends the chain when the record runs out, for example at index 40 of 40 moves, so
            // giboList is never read past its end.
            if( nCurrentIndex >= giboList.Count )
            {
                nextCount = 0;
            }
            else
            {
                nextCount--;
                // Starts the next move. Its Arrive calls NextGibo again, so a chain of 4 counts
                // down to 0 one move at a time.
                board.MoveStone( giboList[nCurrentIndex] );
            }
        }
    }


    /// <summary>
    /// 前の棋譜に戻る
    /// </summary>
    void prevGibo()
    {
        // Runs after an undo finishes, so the index drops by one.
        nCurrentIndex--;
        SetLabel();

        // 連続動作
        if( prevCount > 0 )
        {
            if( nCurrentIndex <= 0 )
            {
                prevCount = 0;
            }
            else
            {
                prevCount--;

                undoList.Clear();
                // The move to undo is the one just before the index. It is kept in undoList so
                // UndoArrive can read it once the board's undo completes.
                undoList.Add( giboList[nCurrentIndex-1] );
                board.UndoMoveStone( undoList[0] );
            }
        }
    }


    /// <summary>
    /// 到達完了処理
    /// </summary>
    /// <param name="moveWay"></param>
    public override void Arrive( MoveWay moveWay )
    {
        // 石をプロモーションする場合
        if( moveWay.nType == (int)Enums.Way.PROMOTION )
        {
            // Stored promotion moves carry the chosen piece, so the replay applies it directly
            // without the popup GameScene uses.
            board.PromotionStone(moveWay, moveWay.nDesRow, moveWay.nDesCols, moveWay.promotionStone.nType );

            // 集計
            Player player = GetCurPlayer();
            player.AddOwnStone( moveWay.promotionStone.nType );
            player.ReduceOwnStone( (int)Enums.Stone.PAWN );
        }


        // 最後の手を表示
        board.SetLastMove( moveWay.nSrcRow, moveWay.nDesRow, moveWay.nDesCols );


        // 捕獲した駒があった場合、集計処理
        if( moveWay.dieStone.IsStone() )
        {
            // Runs before NextTurn, so the waiting player is the side that lost the piece.
            GetWaitPlayer().ReduceOwnStone( moveWay.dieStone.nType );
        }


        // ルール50手
        if( moveWay.moveStone.nType != (int)Enums.Stone.PAWN
                && !moveWay.dieStone.IsStone() )
        {
            nRule50Cnt++;
        }
        else
        {
            nRule50Cnt = 0;
        }


        // ゲーム終了判定
        bool youLowStone = GetCurPlayer().CheckLowStoneCnt();
        bool comLowStone = GetWaitPlayer().CheckLowStoneCnt();
        // When a check or end popup opens, the turn is not passed and NextGibo is left to
        // EndEvent. Otherwise the turn passes and the chain continues.
        if( !IsGameEnd( youLowStone, comLowStone ) )
        {
            // プレイヤー変更
            NextTurn();
            NextGibo();
        }
    }


    /// <summary>
    /// 一手戻し処理
    /// : 到達前に戻ります。
    /// </summary>
    public override void UndoArrive()
    {
        // Reads the move that OnClickPrev, OnClickPrevFive or prevGibo put in undoList before
        // asking the board to undo it.
        MoveWay moveWay = undoList[0];

        // 最後の手を表示
        board.SetLastMove( moveWay.nSrcRow, moveWay.nDesRow, moveWay.nDesCols );


        // ルール50手
        if( moveWay.moveStone.nType != (int)Enums.Stone.PAWN
            && !moveWay.dieStone.IsStone() )
        {
            // The fifty-move counter steps back only for moves that raised it. A reset caused by a
            // pawn move or a capture is not restored.
            nRule50Cnt--;
        }


        // 捕獲した駒があった場合、集計処理
        // The turn has already passed on, so the waiting player made this move and the current one
        // gets its captured stone back.
        if( moveWay.dieStone.IsStone() )
        {
            // The turn has already passed on, so the waiting player made this move and the current
            // player gets the captured stone back.
            GetCurPlayer().AddOwnStone( moveWay.dieStone.nType );
        }


        // プロモーションの場合
        Stone stone = moveWay.promotionStone;
        if( stone.nType > 0 )
        {
            Stone promotionStone = board.GetStone( moveWay.nSrcRow, moveWay.nSrcCols );
            // The piece on the source square becomes a pawn again, and the counts given to the
            // side that promoted are reversed.
            promotionStone.SetStoneState( (int)Enums.Stone.PAWN, promotionStone.nColor, promotionStone.bYour, promotionStone.nStoneIdx );
            GetWaitPlayer().AddOwnStone( (int)Enums.Stone.PAWN );
            GetWaitPlayer().ReduceOwnStone( stone.nType );
        }


        // ゲーム終了判定
        bool youLowStone = GetCurPlayer().CheckLowStoneCnt();
        bool comLowStone = GetWaitPlayer().CheckLowStoneCnt();
        // Same end test as Arrive; a popup leaves the turn change and prevGibo to EndEvent.
        if( !IsGameEnd( youLowStone, comLowStone ) )
        {
            // プレイヤー変更
            NextTurn();
            prevGibo();
        }
    }


    public override void EndEvent( Enums.EventResult index )
    {
        // イベント結果ごとの処理
        switch( index )
        {
            // チェック
            case Enums.EventResult.EVENT_CHECK:
                // After Check, this performs the turn change and index step that Arrive or
                // UndoArrive skipped, in the direction the last button chose.
                if( giboType == Type_Next )
                {
                    NextTurn();
                    NextGibo();
                }
                else
                {
                    NextTurn();
                    prevGibo();
                }
                break;


            // チェックメイト
            case Enums.EventResult.EVENT_CHECK_MATE:
                if( giboType == Type_Next )
                {
                    // The index is moved before the result is shown, so the label counts the
                    // mating move.
                    NextGibo();
                }
                else
                {
                    prevGibo();
                }
                

                Player player = GetCurPlayer();
                // In the replay scene, turn index 0 (the BLACK slot) maps to LOSE and 1 to WIN.
                // The other branch repeats GameScene's mapping by player type or colour.
                if( GameManager.Instance.GetCurrentScene() == GameManager.SceneTypes.kGiboScene )
                {
                    if( nGameTurn == 0 )
                    {
                        viewResult.AddView( Enums.EventResult.EVENT_LOSE );
                    }
                    else
                    {
                        viewResult.AddView( Enums.EventResult.EVENT_WIN );
                    }
                }
                else
                {
                    if( dataManager.gameType == (int)Enums.GameType.SINGLE )
                    {
                        if( player.PlayerType == (int)Enums.GameType.USER )
                        {
                            viewResult.AddView( Enums.EventResult.EVENT_WIN );
                        }
                        else
                        {
                            viewResult.AddView( Enums.EventResult.EVENT_LOSE );
                        }
                    }
                    else
                    {
                        if(player.StoneColor == (int)Enums.Stone.WHITE)
                        {
                            viewResult.AddView( Enums.EventResult.EVENT_WINPLAYER1 );
                        }
                        else
                        {
                            viewResult.AddView( Enums.EventResult.EVENT_WINPLAYER2 );
                        }
                    }
                }
                // The turn passes only after the result view has read the current player.
                NextTurn();
                break;
        }
    }


    /// <summary>
    /// RestartGame and ExitGame are empty overrides, so calling them does nothing here.
    /// </summary>
    public override void RestartGame()
    {
    }


    public override void ExitGame()
    {
    }


    public override void OnClickBack()
    {
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );
        // Calls GameScene's ExitGame directly, bypassing this class's empty override, so the main
        // menu scene loads.
        base.ExitGame();
    }


    public void OnClickNext()
    {
        // At the end of the record there is nothing left to play.
        if( nCurrentIndex >= giboList.Count )
        {
            return;
        }

        giboType = Type_Next;
        // Zero makes NextGibo stop after this single move.
        nextCount = 0;
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        MoveWay moveway = giboList[nCurrentIndex];
        board.MoveStone( moveway );
    }

    public void OnClickNextFive()
    {
        if( nCurrentIndex >= giboList.Count )
        {
            return;
        }

        giboType = Type_Next;
        // This move plus four chained in NextGibo makes five, or fewer if the record ends first.
        nextCount = 4;
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        MoveWay moveway = giboList[nCurrentIndex];
        board.MoveStone( moveway );
    }

    public void OnClickPrev()
    {
        // At the start of the record there is nothing to undo.
        if( nCurrentIndex <= 0 )
        {
            return;
        }

        giboType = Type_Prev;
        prevCount = 0;
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        undoList.Clear();
        undoList.Add( giboList[nCurrentIndex-1] );
        board.UndoMoveStone( undoList[0] );
    }


    public void OnClickPrevFive()
    {
        if( nCurrentIndex <= 0 )
        {
            return;
        }

        giboType = Type_Prev;
        // Undoes five moves in all, or fewer if the start is reached; prevGibo ends the chain when
        // the index reaches 0.
        prevCount = 4;
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        undoList.Clear();
        undoList.Add( giboList[nCurrentIndex-1] );
        board.UndoMoveStone( undoList[0] );
    }
}
