/*
 * Scores the board for the side given by bYour as one integer: each stone of that side adds its
 * nScore plus a type term, and each opposing stone subtracts its nScore. Queens net 980-300=680,
 * rooks 520-300=220 and bishops 330-230=100, while kings count their full 50000.
 */
using UnityEngine;

public class Eval2_0Babo : EvalutionCalc {

	public Eval2_0Babo (Board board_) {
		InitWithEvalutionCalc (board_);
	}

	public override int CalcBoard (bool bYour) {
		int		i, j, srow;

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
						srow -= 300;
						break;
						
					case (int)Enums.Stone.ROCK:
						srow -= 300;
						break;
						
					case (int)Enums.Stone.BISHOP:
						srow -= 230;
						if( i > 2 && i < 5 && j > 2 && j < 6 ) 
							srow += 22;
						break;
						
					// A knight nets 330-240=90, or 105 on the central 4x4 squares (rows and
					// columns 2 to 5).
					case (int)Enums.Stone.KNIGHT:
						srow -= 240;
						if( i >= 2 && i <= 5 && j >= 2 && j <= 5 ) 
							srow += 15;
						break;
						
					// Pawns earn 4 per row advanced: a pawn with bYour false on row 3 gets
					// (6-3)*4=12. A central pawn still on its start row loses 10, but for the true
					// side only when Random.Range(0,5) returns 1 of 0 to 4, so the same board can
					// score differently between calls.
					case (int)Enums.Stone.PAWN:
						if( !stone_ij.bYour ) {
							srow += (6-i) * 4;
							if( i == 6 ) {
								if( j == 3 || j == 4 ) {
									srow -= 10;
								}
							}
						} else {
							srow += (i-1) * 4;
							if( i == 1 ) {
								if( j == 3 || j == 4 ) {
									if(Random.Range(0,5) == 1)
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
