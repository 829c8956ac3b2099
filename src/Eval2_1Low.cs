/*
 * Scores the board for the bYour side: opposing stones subtract their nScore, and own stones add
 * it plus a type term. Queens and bishops on rows 3-4, columns 3-5 gain 22, while rooks and kings
 * get no adjustment.
 */
using UnityEngine;

public class Eval2_1Low : EvalutionCalc {
	public Eval2_1Low (Board board_) {
		InitWithEvalutionCalc (board_);
	}


	public override int CalcBoard (bool bYour)
	{
		int i, j, srow;

		srow = 0;
		for( i=0; i<8; ++i )
		{
			for( j=0; j<8; ++j )
			{
				if (!board.GetStone(i, j).IsStone ())
					continue;

				Stone stone_ij = board.GetStone(i, j);
				if( stone_ij.bYour != bYour ) {
					srow -= stone_ij.nScore;
				} else {
					srow += stone_ij.nScore;
					switch(stone_ij.nType )
					{
					case (int)Enums.Stone.KING:
						break;
						
					case (int)Enums.Stone.QUEEN:
						if( i > 2 && i < 5 && j > 2 && j < 6 ) 
							srow += 22;
						break;
						
					case (int)Enums.Stone.ROCK:
						break;
						
					case (int)Enums.Stone.BISHOP:
						if( i > 2 && i < 5 && j > 2 && j < 6 ) 
							srow += 22;
						break;
						
					case (int)Enums.Stone.KNIGHT:
						// A knight nets 330-100=230, plus 22 on the central 4x4 squares.
						srow -= 100;
						if( i >= 2 && i <= 5 && j >= 2 && j <= 5 ) 
							srow += 22;
						break;
						
					// Pawns earn 8 per row advanced: a pawn with bYour true on row 5 gets
					// (5-1)*8=32. A central pawn left on its start row loses 10.
					case (int)Enums.Stone.PAWN:
						if( !stone_ij.bYour ) {
							srow += (6-i) * 8;
							if( i == 6 ) {
								if( j == 3 || j == 4 ) {
									srow -= 10;
								}
							}
						} else {
							srow += (i-1) * 8;
							if( i == 1 ) {
								if( j == 3 || j == 4 ) {
									srow -= 10;
								}
							}
						}
						break;
					}
				}
			}
		}
		return srow;
	}
}
