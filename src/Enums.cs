/*
 * Groups the integer codes shared by the game as nested enums; code turns them into numbers with
 * (int) casts or GetHashCode, which give the same value for these int enums.
 */
using UnityEngine;

//  ( Globle )
public class Enums
{
    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// WAY_* results of CheckFilterWay and PROPERTY_* square marks reuse the same numbers (0 is
    /// both WAY_POSSIBLE and PROPERTY_NONE), so values from the two groups must not be compared
    /// with each other.
    /// </summary>
    public enum Board
    {
        WAY_POSSIBLE = 0,
        WAY_SELF_CHECK = 1,
        WAY_3REPEAT = 2,
        WAY_STAILMATE = 3,
        WAY_CHECK_CASTLING = 4,

        PROPERTY_NONE = 0,
        PROPERTY_3REPEAT = 1,
        PROPERTY_POSSIBLE = 2,
        PROPERTY_ATTACK = 3,

        ROW = 8,
        COLS = 8,
    }

    public enum GameTree
    {
        EVAL_2BABO = 0,
        EVAL_2LOW,
        EVAL_2MID,
        EVAL_2HI,
        EVAL_2BEST,

        MAX_DEPTH = 4,
    }

    /// <summary>
    /// Colours, piece types and display states overlap: 0 is WHITE, KING and S_STAY at once, so the
    /// meaning depends on the field read, such as nColor or nType.
    /// </summary>
    public enum Stone
    {
        WHITE = 0,
        BLACK,

        KING = 0,
        QUEEN,
        ROCK,
        BISHOP,
        KNIGHT,
        PAWN,

        S_STAY = 0,
        S_UP,
        S_MOVE,
        S_DOWN,
        S_WARNING,
        S_READY_MOVE,
    }

    /// <summary>
    /// Move kinds stored in nType of ways and MoveWay; Board.MakeMove switches on them.
    /// </summary>
    public enum Way
    {
        NORMAL = 0,
        ANPASANG,
        CASTLING_R,
        CASTLING_L,
        PROMOTION,
        REVIVE,
    }

    ///obj Way
    public enum Ways
    {
        SINGLE = 0,
        UNION,
        WAY_COUNT = 256,
    }

    /// <summary>
    /// Groups with separate meanings reuse 0 and 1, so a value only makes sense next to the field
    /// that holds it.
    /// </summary>
    public enum GameType
    {
        SINGLE = 0,
        TWOPLAY,
        USER = 0,
        AI,
        NEWGAME = 0,
        CONTINUE,
        MOVE,
        GIVEUP,

        NONE = -1,
    }

    public enum EventResult
    {

        EVENT_CHECK = 0,
        EVENT_CHECK_MATE,
        EVENT_PROMOTION,
        EVENT_GAMEMENU,

        EVENT_WIN = 8,
        EVENT_LOSE,
        EVENT_FIFTYMOVE,
        EVENT_PIECEEMPTY,
        EVENT_STALEMATE,
        EVENT_WINPLAYER1,
        EVENT_WINPLAYER2,

    }

    public enum StateTypes
    {
        TYPE_ON = 1,
    }
}
