using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// ゲームシーン
/// : 一人用、２人用
/// : 棋譜検索用
/// </summary>
public class GameScene : MonoBehaviour
{
    /// <summary> ゲームデータ </summary>
    protected GameDataManager dataManager;
    
    /// <summary> ポップアップ : プロモーション </summary>
    public ViewPromotion    viewPromotion;
    /// <summary> ポップアップ : Check </summary>
    public ViewGameEvent    viewCheck;
    /// <summary> ポップアップ : Check Mate </summary>
    public ViewGameEvent    viewCheckMate;
    /// <summary> ポップアップ : 結果 </summary>
    public ViewResult       viewResult;
    /// <summary> ポップアップ : 一人用メニュー </summary>
    public ViewGameMenu     viewMenuSingle;
    /// <summary> ポップアップ : ２人用メニュー </summary>
    public ViewGameMenu     viewMenuTwoPlay;
    /// <summary> 最善手算出 </summary>
    public GameTree         gameTree;
    /// <summary> ボード </summary>
    public Board            board;
    /// <summary> プレイヤー情報 </summary>
    public Player[]         playerList = new Player[2];

    /// <summary> UI ラベル : 勝ち数 </summary>
    public UILabel lbWin;
    /// <summary> UI ラベル : 負け数 </summary>
    public UILabel lbLose;
    /// <summary> UI ラベル : 勝率 </summary>
    public UILabel lbRate;

    /// <summary> ボードを配置しているTexture </summary>
    public UITexture        texBoard;
    /// <summary> テクスチャ </summary>
    public Texture2D[]      boardTextureArray = new Texture2D[4];

    /// <summary> 現在のターン </summary>
    protected int           nGameTurn;
    /// <summary>
    /// 棋譜リスト
    /// </summary>
    public List<MoveWay>    giboList = new List<MoveWay>();
    /// <summary>
    /// 50手ルールのカウント
    /// </summary>
    protected int nRule50Cnt;


    /// <summary>
    /// Runs before the first frame. The board texture comes from the saved board choice, so
    /// gameBoard must stay within boardTextureArray (four entries).
    /// </summary>
    void Start()
    {
		NativeManager.Instance.GoogleAnalytics ("GameScene");
        dataManager = GameDataManager.Instance;
        texBoard.mainTexture = boardTextureArray[dataManager.gameBoard];
        // Started by name, so a coroutine called StartGame must exist on this class; GiboScene
        // declares its own, and the string form resolves to the runtime type's method.
        StartCoroutine( "StartGame" );
    }


    void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) )
        {
            // Any gameType other than SINGLE is treated as the two-player game. Escape toggles the
            // matching menu.
            if ( dataManager.gameType == (int)Enums.GameType.SINGLE)
            {
                if (viewMenuSingle.gameObject.activeSelf)
                {
                    viewMenuSingle.RemoveView();
                }
                else
                {
                    viewMenuSingle.AddView();
                }
            }
            else
            {
                if (viewMenuTwoPlay.gameObject.activeSelf)
                {
                    viewMenuTwoPlay.RemoveView();
                }
                else
                {
                    viewMenuTwoPlay.AddView();
                }
            }
        }
    }

    /// <summary>
    /// ゲーム　スタート
    /// </summary>
    /// <returns>The game.</returns>
    IEnumerator StartGame()
    {
        // 0.3秒待機
        yield return new WaitForSeconds( 0.3f );

        // Runs after the 0.3 second wait, so that the win and loss labels are set before the board
        // is laid out.
        SetGameLabel();
        if( dataManager.gameType == (int)Enums.GameType.SINGLE )
        {
            InitSingle();
        }
        else
        {
            InitTwoPlay();
        }
    }


    /// <summary>
    /// 初期化 : 一人用
    /// </summary>
    public void InitSingle()
    {
        // 過去のゲームがある？
        if( dataManager.CheckPlayer() )
        {
            // A saved player pair means an unfinished game, so both players and then the recorded
            // moves are restored instead of starting fresh.
            dataManager.LoadPlayer( 0, playerList[0] );
            dataManager.LoadPlayer( 1, playerList[1] );
        }
        else
        {
            // A new single game gives slot 0 and slot 1 different colours, so exactly one of them
            // moves first by GetFirstTurn.
            playerList[0].Init( (int)Enums.GameType.AI, (int)Enums.Stone.BLACK );
            playerList[1].Init( (int)Enums.GameType.USER, (int)Enums.Stone.WHITE );

            // Saving straight away makes CheckPlayer report an unfinished game even if no move has
            // been made yet.
            dataManager.SavePlayer( 0, playerList[0] );
            dataManager.SavePlayer( 1, playerList[1] );
        }

        board.InitBoard( playerList[0].StoneColor, playerList[1].StoneColor, false );
        // The side holding WHITE moves first; the replay below alternates from that turn, so it
        // must be set before any saved move is applied.
        nGameTurn = GetFirstTurn();

        // 過去の棋譜があるなら、動作します。
        List<MoveWay> loadList = dataManager.LoadGibo();
        DebugLog.Log( "loadList.Count : " + loadList.Count );
        for( int i = 0; i < loadList.Count; i++ )
        {
            // Replays each saved move without animation, repeating the piece counts, the 50-move
            // counter and the turn change that EndTurn makes during play.
            MoveWay moveWay = loadList[i];
            board.FastMoveStone( moveWay );

            // プロモーションの処理
            if( moveWay.nType == (int)Enums.Way.PROMOTION )
            {
                // The promoted type is added to the mover's counts and a pawn is removed.
                board.PromotionStone(moveWay, moveWay.nDesRow, moveWay.nDesCols, moveWay.promotionStone.nType );

                Player player = GetCurPlayer();
                player.AddOwnStone( moveWay.promotionStone.nType );
                player.ReduceOwnStone( (int)Enums.Stone.PAWN );
            }

            board.SetLastMove( moveWay.nSrcRow, moveWay.nDesRow, moveWay.nDesCols );
            giboList.Add( moveWay );
            // The list is saved again after every replayed move, so the stored record ends up the
            // same as what was loaded.
            dataManager.SaveGibo( giboList );

            // 捕獲した駒があった場合、集計処理
            if( moveWay.dieStone.IsStone() )
            {
                GetWaitPlayer().ReduceOwnStone( moveWay.dieStone.nType );
            }

            // ルール50手
            if( moveWay.moveStone.nType != (int)Enums.Stone.PAWN
                && !moveWay.dieStone.IsStone() )
            {
                // The counter goes up only for a move that is neither a pawn move nor a capture;
                // any pawn move or capture sets it back to 0.
                nRule50Cnt++;
            }
            else
            {
                nRule50Cnt = 0;
            }

            NextTurn();
        }


        // ゲーム終了判定
        bool youLowStone = GetCurPlayer().CheckLowStoneCnt();
        bool comLowStone = GetWaitPlayer().CheckLowStoneCnt();
        // As in EndTurn, the end is tested with the turn still on the last mover: a restored game
        // that is already in check or finished shows its popup, whose EndEvent goes on from there.
        NextTurn();
        if( IsGameEnd( youLowStone, comLowStone ) )
            return;
        NextTurn();

        // AI番の場合、最善の手を探します。
        if (GetCurPlayer().PlayerType == ((int)Enums.GameType.AI))
        {
            // Lets the computer move at once if the saved game stopped on its turn.
            gameTree.GetBestMove();
        }
    }


    /// <summary>
    /// 初期化 : ２人用
    /// </summary>
    public void InitTwoPlay()
    {
        // A two-player game is never saved or restored; it always starts on a fresh board.
        playerList[0].Init( (int)Enums.GameType.USER, (int)Enums.Stone.BLACK );
        playerList[1].Init( (int)Enums.GameType.USER, (int)Enums.Stone.WHITE );

        board.InitBoard( playerList[0].StoneColor, playerList[1].StoneColor, false );
        nGameTurn = GetFirstTurn();
    }


    /// <summary>
    /// 素早く到達可能処理
    /// ex) 棋譜検索単純に
    /// </summary>
    /// <param name="moveWay"></param>
    public void FastArrive( MoveWay moveWay )
    {
        // 石をプロモーションする場合
        Stone promotionStone = moveWay.promotionStone;
        // A promotion type above 0 marks a promotion. The piece is changed on its source square,
        // so this must run before the board moves it.
        if( promotionStone.nType > 0 )
        {
            // ステータスを変更する
            Stone stone = board.GetStone( moveWay.nSrcRow, moveWay.nSrcCols );
            stone.SetStoneState( promotionStone.nType, stone.nColor, stone.bYour, stone.nStoneIdx );

            // 集計処理
            GetCurPlayer().AddOwnStone( promotionStone.nType );
            GetCurPlayer().ReduceOwnStone( (int)Enums.Stone.PAWN );
        }

        board.SetLastMove( moveWay.nSrcRow, moveWay.nDesRow, moveWay.nDesCols );
        
        // 捕獲した駒があった場合、集計処理
        if( moveWay.dieStone.IsStone() )
        {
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
    }


    /// <summary>
    /// 到達完了処理
    /// </summary>
    /// <param name="moveWay"></param>
    public virtual void Arrive( MoveWay moveWay )
    {
        // 石をプロモーションする場合
        if( moveWay.nType == (int)Enums.Way.PROMOTION )
        {
            // プレイヤーの場合、選択ポップアップを表示
            if( GetCurPlayer().PlayerType == (int)Enums.GameType.USER )
            {
                viewPromotion.AddView( moveWay );
                return;
            }
            else
            {
                board.PromotionStone(moveWay, moveWay.nDesRow, moveWay.nDesCols, (int)Enums.Stone.QUEEN );

                Player player = GetCurPlayer();
                player.AddOwnStone( (int)Enums.Stone.QUEEN );
                player.ReduceOwnStone( (int)Enums.Stone.PAWN );
            }
        }

        EndTurn( moveWay );
    }


    /// <summary>
    /// 一手戻し完了処理
    /// </summary>
    public virtual void UndoArrive()
    {
        // Undo always removes two moves, the opponent's reply and the player's own move, so that
        // the same side is to move again.
        if( giboList.Count > 0 )
        {
            // The newer move is undone second. Each call toggles the turn once, so after the pair
            // the turn is back to the side that made the older move.
            UndoArrive( giboList[giboList.Count-2] );
            UndoArrive( giboList[giboList.Count-1] );
        }
        else
        {
            // The list is empty here, so the two RemoveAt calls below throw. OnClickUndo lets this
            // run only when at least two moves are recorded.
            NextTurn();
            NextTurn();
        }


        giboList.RemoveAt( giboList.Count-1 );
        giboList.RemoveAt( giboList.Count-1 );
        dataManager.SaveGibo( giboList );


        // ゲーム終了判定
        // Tested with the turn on the side that moved last, as in EndTurn, so that a check on the
        // side to move is seen and the Check popup's EndEvent gives the turn back to it.
        bool youLowStone = GetCurPlayer().CheckLowStoneCnt();
        bool comLowStone = GetWaitPlayer().CheckLowStoneCnt();
        NextTurn();
        if( !IsGameEnd( youLowStone, comLowStone ) )
            NextTurn();
    }


    /// <summary>
    /// 一手戻し処理
    /// : 到達前に戻ります。
    /// </summary>
    /// <param name="moveWay"></param>
    private void UndoArrive( MoveWay moveWay )
    {
        // 最後の手を表示
        board.SetLastMove( moveWay.nSrcRow, moveWay.nDesRow, moveWay.nDesCols );


        // ルール50手
        if( moveWay.moveStone.nType != (int)Enums.Stone.PAWN
            && !moveWay.dieStone.IsStone() )
        {
            // This decrement reverses a non-pawn, non-capture step. A reset to 0 cannot be
            // reversed, so after undoing a capture or pawn move the counter can differ from what
            // it was.
            nRule50Cnt--;
        }


        // 捕獲した駒があった場合、集計処理
        // The current player made this move, so the captured stone goes back to the other side.
        if( moveWay.dieStone.IsStone() )
        {
            GetWaitPlayer().AddOwnStone( moveWay.dieStone.nType );
        }


        // プロモーションの場合
        Stone stone = moveWay.promotionStone;
        // The piece on the source square is turned back into a pawn, and the counts move from the
        // promoted type back to pawn.
        if( stone.nType > 0 )
        {
            Stone promotionStone = board.GetStone( moveWay.nSrcRow, moveWay.nSrcCols );
            promotionStone.SetStoneState( (int)Enums.Stone.PAWN, promotionStone.nColor, promotionStone.bYour, promotionStone.nStoneIdx );
            GetCurPlayer().AddOwnStone( (int)Enums.Stone.PAWN );
            GetCurPlayer().ReduceOwnStone( stone.nType );
        }


        NextTurn();
    }



    /// <summary>
    /// ターン終了処理
    /// </summary>
    /// <param name="moveWay"></param>
    private void EndTurn( MoveWay moveWay )
    {
        // 最後の手を表示
        board.SetLastMove( moveWay.nSrcRow, moveWay.nDesRow, moveWay.nDesCols );

        // 棋譜保存
        giboList.Add( moveWay );
        // The whole list is written after each move, so an unfinished single game can be resumed
        // later.
        dataManager.SaveGibo( giboList );



        // 捕獲した駒があった場合、集計処理
        if( moveWay.dieStone.IsStone() )
        {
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
        // Check also counts as an end here. The turn is then switched in EndEvent when the check
        // popup closes, not in this method.
        if( IsGameEnd( youLowStone, comLowStone ) )
            return;


        // プレイヤー変更
        NextTurn();

        // AI番の場合、最善の手を探します。
        if( GetCurPlayer().PlayerType == (int)Enums.GameType.AI )
        {
            gameTree.GetBestMove();
        }
    }


    /// <summary>
    /// ゲームをやり直す
    /// </summary>
    public virtual void RestartGame()
    {
        SetGameLabel();

        // ルール50手
        nRule50Cnt = 0;

        // 棋譜をクリア
        giboList.Clear();

        if( dataManager.gameType == (int)Enums.GameType.SINGLE )
        {
            // 最後に人であるプレイヤーを探します。
            Player player = GetCurPlayer();
            // In a single game the side to move when the restart happens decides who starts the
            // next game: a human on turn gives the computer the first move.
            if ( player.PlayerType == (int)Enums.GameType.USER )
            {
                playerList[0].Init( (int)Enums.GameType.AI, (int)Enums.Stone.WHITE );
                playerList[1].Init( (int)Enums.GameType.USER, (int)Enums.Stone.BLACK );
            }
            else
            {
                playerList[0].Init( (int)Enums.GameType.AI, (int)Enums.Stone.BLACK );
                playerList[1].Init( (int)Enums.GameType.USER, (int)Enums.Stone.WHITE );
            }

            dataManager.SavePlayer( 0, playerList[0] );
            dataManager.SavePlayer( 1, playerList[1] );
        }
        else
        {
            playerList[0].Init( (int)Enums.GameType.USER, (int)Enums.Stone.BLACK );
            playerList[1].Init( (int)Enums.GameType.USER, (int)Enums.Stone.WHITE );
        }

        // The third argument is true only on a restart; the first setup in InitSingle and
        // InitTwoPlay passes false.
        board.InitBoard( playerList[0].StoneColor, playerList[1].StoneColor, true );
        nGameTurn = GetFirstTurn();

        // AI番の場合、最善の手を探します。
        if (GetCurPlayer().PlayerType == (int)Enums.GameType.AI)
        {
            gameTree.GetBestMove();
        }
    }


    public virtual void ExitGame()
    {
        GameManager.Instance.RunSceneWithID( GameManager.SceneTypes.kMainMenuScene );
    }


    /// <summary>
    /// ターン交代
    /// </summary>
    protected void NextTurn()
    {
        // The turn is always 0 or 1, so XOR with 1 flips between the two player slots.
        nGameTurn ^= 1;
    }


    protected int GetFirstTurn()
    {
        for( int i = 0; i < playerList.Length; i++ )
        {
            if( playerList[i].StoneColor == (int)Enums.Stone.WHITE )
            {
                return i;
            }
        }
        // Falls back to slot 0 if neither player holds WHITE.
        return 0;
    }


    /// <summary>
    /// 終わったか？
    /// </summary>
    /// <returns></returns>
    protected bool IsGameEnd( bool youLowStone, bool comLowStone )
    {
        // チェック状態
        if( board.IsCheck( GetWaitPlayer() == playerList[1] ) )
        {
            // 可能な手が無い : チェックメイト
            if( board.IsMate( GetWaitPlayer() == playerList[1] ) )
            {
                viewCheckMate.AddView( Enums.EventResult.EVENT_CHECK_MATE );
                return true;
            }
            else
            {
                viewCheck.AddView( Enums.EventResult.EVENT_CHECK );
                return true;
            }
        }

        // ステイルメイト
        else if( board.IsMate( GetWaitPlayer() == playerList[1] ) )
        {
            viewResult.AddView( Enums.EventResult.EVENT_STALEMATE );
            return true;
        }

        // 双方の駒不足
        else if( youLowStone && comLowStone )
        {
            // A draw by too few pieces needs both sides to report it.
            viewResult.AddView( Enums.EventResult.EVENT_PIECEEMPTY );
            return true;
        }

        // ルール50手
        else if( nRule50Cnt >= 50 )
        {
            viewResult.AddView( Enums.EventResult.EVENT_FIFTYMOVE );
            return true;
        }

        return false;
    }


    /// <summary>
    /// ゲームラベル関係
    /// </summary>
    protected void SetGameLabel()
    {
        // Losses are all finished games minus wins, so a draw or an abandoned game counts as a
        // loss.
        long lose = ( dataManager.gameTotalCount - dataManager.gameWinCount );
        lbWin.text = dataManager.gameWinCount.ToString( "n0" );
        lbLose.text = lose.ToString( "n0" );

        // With no games played this is 0/0, which gives NaN as a float; that text is shown as 0.
        // For example, 3 wins in 7 games gives 42.857, shown as 42%.
        float floatRate = (float)dataManager.gameWinCount / (float)dataManager.gameTotalCount * 100.0f;
        string intRate = Mathf.Floor( floatRate ).ToString();
        if( intRate.Equals( "NaN" ))
            intRate = "0";

        lbRate.text = intRate + "%";
    }


    /// <summary>
    /// プレイヤー取得 : 自分の順番
    /// </summary>
    /// <returns></returns>
    public Player GetCurPlayer()
    {
        return playerList[nGameTurn];
    }
    /// <summary>
    /// プレイヤー取得 : 相手
    /// </summary>
    /// <returns></returns>
    public Player GetWaitPlayer()
    {
        return playerList[nGameTurn ^ 1];
    }


    public virtual void OnClickBack()
    {
        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );

        if( dataManager.gameType == (int)Enums.GameType.SINGLE )
        {
            viewMenuSingle.AddView();
        }
        else
        {
            viewMenuTwoPlay.AddView();
        }
    }


    /// <summary>
    /// 一手戻す
    /// </summary>
    public void OnClickUndo()
    {
        // 棋譜が2手未満なら戻せない
        if( giboList.Count < 2 )
            return;

        AudioManager.Instance.PlaySound( AudioManager.SND_CLICK );
        // The board animates the undo and is expected to call UndoArrive() when it finishes.
        board.UndoMoveStone( giboList );
    }


    public void EndEventPromotion( int type, MoveWay moveWay )
    {
        board.PromotionStone(moveWay, moveWay.nDesRow, moveWay.nDesCols, type );

        // 集計処理
        Player player = GetCurPlayer();
        player.AddOwnStone( type );
        player.ReduceOwnStone( (int)Enums.Stone.PAWN );

        // ターン終了処理
        EndTurn( moveWay );
    }


    public virtual void EndEvent( Enums.EventResult index )
    {
        // イベント結果ごとの処理
        switch( index )
        {
            // チェック
            case Enums.EventResult.EVENT_CHECK:
                NextTurn();

                // AI番の場合、最善の手を探します。
                if( GetCurPlayer().PlayerType == (int)Enums.GameType.AI )
                {
                    gameTree.GetBestMove();
                }
                break;


            // チェックメイト
            case Enums.EventResult.EVENT_CHECK_MATE:
                // The side to move after a checkmate is the winner, since the turn was not
                // switched after the mating move.
                Player player = GetCurPlayer();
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
                    // The side holding WHITE is Player1 in a two-player game.
                    if(player.StoneColor == (int)Enums.Stone.WHITE)
                    {
                        viewResult.AddView( Enums.EventResult.EVENT_WINPLAYER1 );
                    }
                    else
                    {
                        viewResult.AddView( Enums.EventResult.EVENT_WINPLAYER2 );
                    }
                }
                break;


            // ゲームメニューから終了する場合
            case Enums.EventResult.EVENT_GAMEMENU:
                // 一人で遊ぶ場合には、集計処理
                if (dataManager.gameType == (int)Enums.GameType.SINGLE)
                {
                    // Leaving a single game through the menu counts it as played but not won, and
                    // removes the saved game so it cannot be resumed.
                    dataManager.gameTotalCount++;
                    dataManager.SaveGameCount();
                    dataManager.DeleteGibo();
                    dataManager.DeletePlayer();
                }
                ExitGame();
                break;
        }
    }
}
