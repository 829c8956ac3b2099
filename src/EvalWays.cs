using UnityEngine;

/// <summary>
/// What one stone reaches from its square: how many squares it can move to, the opposing stones
/// it attacks and its own stones it defends. EvalPos refills one instance on every call.
/// </summary>
public class EvalWays
{
	public int nMoveCnt;		// squares it can move to, empty or opposing
	public int nAttCnt;			// opposing stones it attacks
	public int nDefCnt;			// own stones it defends

	private Ways attWays = new Ways();
	private Ways defWays = new Ways();

	public void Clear()
	{
		nMoveCnt = 0;
		nAttCnt = 0;
		nDefCnt = 0;
		attWays.nRegCnt = 0;
		defWays.nRegCnt = 0;
	}

	public void AddAttWay(int srcRow, int srcCols, int desRow, int desCols)
	{
		attWays.Add(srcRow, srcCols, desRow, desCols);
		nAttCnt++;
	}

	public void AddDefWay(int srcRow, int srcCols, int desRow, int desCols)
	{
		defWays.Add(srcRow, srcCols, desRow, desCols);
		nDefCnt++;
	}

	/// <summary>
	/// k runs from 0 to nAttCnt-1; the way ends on the attacked stone.
	/// </summary>
	public Way GetAttWays(int k)
	{
		return attWays.GetWay(k);
	}

	/// <summary>
	/// m runs from 0 to nDefCnt-1; the way ends on the defended stone.
	/// </summary>
	public Way GetDefWays(int m)
	{
		return defWays.GetWay(m);
	}
}
