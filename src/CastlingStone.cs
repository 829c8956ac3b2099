/*
 * Holds one castling move's type, source and destination, with nType starting at -1, outside the
 * Way values.
 */
using UnityEngine;

public class CastlingStone
{
    public int          nType;              // Castling 타입.

    public int          nSrcRow;
    public int          nSrcCols;

    public int          nDesRow;
    public int          nDesCols;

    public CastlingStone()
    {
        nType = -1;
    }
}
