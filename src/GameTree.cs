using UnityEngine;
using System.Collections;

/// <summary>
/// Finds and plays the computer's move. The computer's stones are those with bYour false. The
/// search is negamax with alpha-beta over Board.MakeMove and UnMakeMove, to MAX_DEPTH plies, with
/// the evaluator chosen by the game level scoring the leaves.
/// </summary>
public class GameTree : MonoBehaviour
{
	public Board board;

	private const int MAX_DEPTH = (int)Enums.GameTree.MAX_DEPTH;

	/// <summary>
	/// Score of a side that is mated at ply 0; a mate found at ply p scores SCORE_MATE - p, so a
	/// quicker mate scores higher. Every evaluator score stays far below it.
	/// </summary>
	private const int SCORE_MATE = 1000000;
	private const int SCORE_INF = 2000000;

	/// <summary>
	/// Once this many milliseconds have passed, a deeper pass still running is dropped and the best
	/// move of the last finished pass is played. Depth 1 always finishes. On a desktop depth 4
	/// takes under a second at every level, so this only cuts the depth on slower devices.
	/// </summary>
	private const long TIME_BUDGET_MS = 2000;

	/// <summary>
	/// One move buffer and one undo record per ply; index 0 holds the root moves.
	/// </summary>
	private Ways[] aWays;
	private VirtualVal[] aVir;

	private EvalutionCalc evaluator;
	private int evalLevel = -1;
	private Board evalBoard;

	private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
	private int nNodeCnt;
	private bool bCanStop;
	private bool bStop;

	/// <summary>
	/// Called by GameScene when it is the computer's turn. The move is played on a later frame, so
	/// the player's last move is shown first.
	/// </summary>
	public void GetBestMove()
	{
		StartCoroutine(PlayBestMove());
	}

	private IEnumerator PlayBestMove()
	{
		yield return null;

		Way way = SearchBestWay();
		// No legal move: the game end checks of GameScene deal with it.
		if (way == null)
			yield break;

		// The move is played as a tap on the board plays it in Board.OnClickStone.
		MoveWay mWay = new MoveWay();
		mWay.nSrcRow = way.nSrcRow;
		mWay.nSrcCols = way.nSrcCols;
		mWay.SetMoveStone(board.GetStone(way.nSrcRow, way.nSrcCols));
		mWay.nType = way.nType;
		mWay.nDesRow = way.nDesRow;
		mWay.nDesCols = way.nDesCols;

		board.GetStone(way.nDesRow, way.nDesCols).nMoveCnt++;

		board.MoveStone(mWay);
	}

	/// <summary>
	/// Returns the computer's best move, or null if it has none. The way lives in the root buffer,
	/// so it is valid until the next search. The board is left as it was.
	/// </summary>
	public Way SearchBestWay()
	{
		if (aWays == null)
		{
			aWays = new Ways[MAX_DEPTH + 1];
			aVir = new VirtualVal[MAX_DEPTH + 1];
			for (int i = 0; i <= MAX_DEPTH; i++)
			{
				aWays[i] = new Ways();
				aVir[i] = new VirtualVal();
			}
		}
		SetEvaluator();

		// Root: only the moves the player's side may make as well (no self-check, no castling
		// out of check).
		Ways rootWays = board.GetUnionWays(false, aWays[0]);
		int cnt = 0;
		for (int i = 0; i < rootWays.nRegCnt; i++)
		{
			int fil_way = board.CheckFilterWay(rootWays.GetWay(i));
			if (fil_way == (int)Enums.Board.WAY_SELF_CHECK || fil_way == (int)Enums.Board.WAY_CHECK_CASTLING)
				continue;

			SwapWay(rootWays, i, cnt);
			cnt++;
		}
		rootWays.nRegCnt = cnt;

		if (cnt == 0)
			return null;
		if (cnt == 1)
			return rootWays.GetWay(0);

		OrderWays(rootWays);

		// Iterative deepening: each finished pass puts its best move first for the next one.
		stopwatch.Reset();
		stopwatch.Start();
		bStop = false;
		nNodeCnt = 0;
		VirtualVal vir = aVir[0];
		for (int depth = 1; depth <= MAX_DEPTH; depth++)
		{
			bCanStop = depth > 1;
			int alpha = -SCORE_INF;
			int best = 0;
			for (int i = 0; i < cnt; i++)
			{
				Way way = rootWays.GetWay(i);
				board.MakeMove(way, vir);
				int score = -Search(depth - 1, 1, true, -SCORE_INF, -alpha);
				board.UnMakeMove(way, vir);
				if (bStop)
					break;

				if (score > alpha)
				{
					alpha = score;
					best = i;
				}
			}
			if (bStop)
				break;

			Way bestWay = rootWays.aWay[best];
			for (int k = best; k > 0; k--)
				rootWays.aWay[k] = rootWays.aWay[k - 1];
			rootWays.aWay[0] = bestWay;

			DebugLog.Log("GameTree depth " + depth + " score " + alpha + " nodes " + nNodeCnt + " ms " + stopwatch.ElapsedMilliseconds);
		}
		stopwatch.Stop();

		return rootWays.GetWay(0);
	}

	/// <summary>
	/// Negamax score of the board for side bYour to move, searched depth more plies. A side with
	/// no legal move scores as mated if it is in check, else 0.
	/// </summary>
	private int Search(int depth, int ply, bool bYour, int alpha, int beta)
	{
		if (depth == 0)
			return evaluator.CalcBoard(bYour);

		// The clock is read only every 256 nodes.
		nNodeCnt++;
		if (bCanStop && (nNodeCnt & 255) == 0 && stopwatch.ElapsedMilliseconds > TIME_BUDGET_MS)
			bStop = true;
		if (bStop)
			return 0;

		Ways ways = board.GetUnionWays(bYour, aWays[ply]);
		OrderWays(ways);
		VirtualVal vir = aVir[ply];

		// -1 until needed, then 1 if bYour is in check, else 0.
		int inCheck = -1;
		int legalCnt = 0;
		int best = -SCORE_INF;
		for (int i = 0; i < ways.nRegCnt; i++)
		{
			Way way = ways.GetWay(i);
			if (way.nType == (int)Enums.Way.CASTLING_R || way.nType == (int)Enums.Way.CASTLING_L)
			{
				if (inCheck < 0)
					inCheck = board.IsCheck(bYour) ? 1 : 0;
				if (inCheck == 1)
					continue;
			}

			board.MakeMove(way, vir);
			if (board.IsCheck(bYour))
			{
				board.UnMakeMove(way, vir);
				continue;
			}
			legalCnt++;

			int score = -Search(depth - 1, ply + 1, !bYour, -beta, -alpha);
			board.UnMakeMove(way, vir);
			if (bStop)
				return 0;

			if (score > best)
			{
				best = score;
				if (score > alpha)
				{
					alpha = score;
					if (alpha >= beta)
						break;
				}
			}
		}

		if (legalCnt == 0)
		{
			if (inCheck < 0)
				inCheck = board.IsCheck(bYour) ? 1 : 0;
			return (inCheck == 1) ? -(SCORE_MATE - ply) : 0;
		}

		return best;
	}

	/// <summary>
	/// Moves captures and promotions to the front, the most valuable target first and, for equal
	/// targets, the cheapest attacker first. Other moves keep their order after them.
	/// </summary>
	private void OrderWays(Ways ways)
	{
		int front = 0;
		for (int i = 0; i < ways.nRegCnt; i++)
		{
			int key = GetOrderKey(ways.GetWay(i));
			if (key <= 0)
				continue;

			// Insertion into the sorted front part.
			SwapWay(ways, i, front);
			for (int k = front; k > 0 && GetOrderKey(ways.aWay[k - 1]) < key; k--)
				SwapWay(ways, k, k - 1);
			front++;
		}
	}

	/// <summary>
	/// 0 for a quiet move. Otherwise the target's value times 8 plus the attacker's type, so that
	/// a pawn (5) taking comes before a queen (1) taking the same target.
	/// </summary>
	private int GetOrderKey(Way way)
	{
		int key = 0;
		Stone des = board.GetStone(way.nDesRow, way.nDesCols);
		if (des.IsStone())
			key = des.nValue * 8;
		else if (way.nType == (int)Enums.Way.ANPASANG)
			key = 100 * 8;

		if (way.nType == (int)Enums.Way.PROMOTION)
			key += 980 * 8;

		if (key > 0)
			key += board.GetStone(way.nSrcRow, way.nSrcCols).nType;
		return key;
	}

	private void SwapWay(Ways ways, int a, int b)
	{
		Way tmp = ways.aWay[a];
		ways.aWay[a] = ways.aWay[b];
		ways.aWay[b] = tmp;
	}

	/// <summary>
	/// Keeps the evaluator while the level and board stay the same; the levels follow the
	/// Enums.GameTree order, and any other level gets Eval2_3HI.
	/// </summary>
	private void SetEvaluator()
	{
		int level = GameDataManager.Instance.gameLevel;
		if (evaluator != null && level == evalLevel && board == evalBoard)
			return;

		switch (level)
		{
		case (int)Enums.GameTree.EVAL_2BABO:
			evaluator = new Eval2_0Babo(board);
			break;
		case (int)Enums.GameTree.EVAL_2LOW:
			evaluator = new Eval2_1Low(board);
			break;
		case (int)Enums.GameTree.EVAL_2MID:
			evaluator = new Eval2_2Mid(board);
			break;
		default:
			evaluator = new Eval2_3HI(board);
			break;
		}
		evalLevel = level;
		evalBoard = board;
	}
}
