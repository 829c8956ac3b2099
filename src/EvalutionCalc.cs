using UnityEngine;

/// <summary>
/// Base of the board evaluators the game tree picks by level. A subclass calls
/// InitWithEvalutionCalc from its constructor.
/// </summary>
public abstract class EvalutionCalc
{
	protected Board board;
	/// <summary>
	/// Gives the moves, attacks and defences of a stone on board as it stands at the call.
	/// </summary>
	protected EvalPos evalPos;

	public void InitWithEvalutionCalc(Board board_)
	{
		board = board_;
		evalPos = new EvalPos(board_);
	}

	/// <summary>
	/// Scores the board from the side given by bYour: the higher, the better for that side.
	/// </summary>
	public abstract int CalcBoard(bool bYour);
}
