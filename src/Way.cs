/*
 * Way records one move as source and destination squares plus a type. Ways holds WAY_COUNT
 * preallocated Way objects filled in order by Add, which writes at nRegCnt and then advances it.
 * Lookups scan only the first nRegCnt entries and match on destination.
 */
using UnityEngine;

public class Way 
{
    public int nSrcRow;
    public int nSrcCols;
    public int nDesRow;
    public int nDesCols;
    public int nType;
};

public class Ways
{
    public int nWayCount;
    public Way[] aWay;
    public int nRegCnt;

    public Ways()
    {
        // All slots are preallocated so Add only overwrites fields; an Add past WAY_COUNT throws
        // IndexOutOfRangeException.
        aWay = new Way[(int)Enums.Ways.WAY_COUNT];

        for( int i = 0; i<(int)Enums.Ways.WAY_COUNT; ++i )
            aWay[i] = new Way();
    }

    /// <summary>
    /// Appends at nRegCnt with type NORMAL. The caller must reset nRegCnt before the list can be
    /// reused.
    /// </summary>
    public void Add(int srcRow, int srcCols, int desRow, int desCols)
    {
        aWay[nRegCnt].nSrcRow = srcRow;
        aWay[nRegCnt].nSrcCols = srcCols;
        aWay[nRegCnt].nDesRow = desRow;
        aWay[nRegCnt].nDesCols = desCols;
        aWay[nRegCnt++].nType = (int)Enums.Way.NORMAL;
    }

    /// <summary>
    /// Records the given type in place of NORMAL.
    /// </summary>
    public void Add(int srcRow, int srcCols, int desRow, int desCols, int type)
    {
        aWay[nRegCnt].nSrcRow = srcRow;
        aWay[nRegCnt].nSrcCols = srcCols;
        aWay[nRegCnt].nDesRow = desRow;
        aWay[nRegCnt].nDesCols = desCols;
        aWay[nRegCnt++].nType = type;
    }
    /// <summary>
    /// Returns the first registered way ending on the square, ignoring source and type, or null
    /// when none match.
    /// </summary>
    public Way GetSameWay(int row, int cols)
    {
        for( int i=0; i<nRegCnt; ++i )
        {
            if( aWay[i].nDesRow == row && aWay[i].nDesCols == cols )
                return aWay[i];
        }
        return null;
    }

    public bool IsPossibleMove( int row, int cols )
    {
        for( int i=0; i<nRegCnt; ++i )
        {
            if( aWay[i].nDesRow == row && aWay[i].nDesCols == cols )
                return true;
        }
        return false;
    }

    public Way GetWay( int idx ) { return aWay[idx]; }

    /// <summary>
    /// Stores the caller's object itself, so a later Add at that index writes into it.
    /// </summary>
    public void SetWay( Way way, int idx ) { aWay[idx] = way; }
};
