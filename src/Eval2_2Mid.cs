/*
 * Scores the board for the bYour side using per-square move data from evalPos. After clearing
 * evalBoard, one pass walks every stone. Opposing stones subtract their nScore and a penalty for
 * far-advanced pawns. Own stones add their nScore, a share of each attacked target's value and
 * positional terms by type, and mark each non-king square they defend in evalBoard. A final pass
 * reads evalBoard to add or subtract fractions of stone scores, so calls on one instance must not
 * overlap.
 */
using UnityEngine;

public class Eval2_2Mid : EvalutionCalc 
{
	/// <summary>
	/// Per-call count of own defend ways landing on each square. It is allocated once and zeroed at
	/// the start of every CalcBoard.
	/// </summary>
	private int [,]	evalBoard;
	
	public Eval2_2Mid (Board board_) {
		InitWithEvalutionCalc (board_);
		evalBoard = new int[8,8];
	}


	public override int CalcBoard(bool bYour)
	{
		int			i, j, k, m, n, srow;
		int			row;
		Stone		stone, stone_nu;
		
		srow = 0;
		
		for (i = 0; i < 8; ++i) 
		{
			for (j = 0; j < 8; ++j) 
				this.evalBoard[i,j] = 0;
		}
		
		for (i = 0; i < 8; ++i) 
		{
			for (j = 0; j < 8; ++j) 
			{
				if( !board.GetStone( i, j ).IsStone() )
					continue;
				
				stone = board.GetStone(i, j);
				
				EvalWays eval = evalPos.GetEvalWays(i, j);
				
				int nMoveCnt = eval.nMoveCnt;
				
				if( stone.bYour != bYour )
				{
					srow -= stone.nScore;
					// An opposing pawn near its far end costs 80 per row past the threshold: with
					// bYour true, one on row 1 costs 80*(3-1)=160.
					if( stone.nType == (int)Enums.Stone.PAWN )
					{
						if( !bYour )
						{
							if( i > 4 )
								srow -= 80 * (i-4);
						}
						else
						{
							if( i < 3 )
								srow -= 80 * (3-i);
						}
					}
				}
				else
				{
					// Each attacked square adds part of the target's nValue. When the target
					// outweighs the attacker it adds a fifth, so a pawn hitting a rook adds
					// 520/5=104, with a flat 100 for a king. Otherwise it adds a twentieth, so a
					// queen hitting a pawn adds 100/20=5.
					for( k=0; k<eval.nAttCnt; k++ )
					{
						Stone temp = board.GetStone(eval.GetAttWays(k).nDesRow,eval.GetAttWays(k).nDesCols);
						if( temp.nValue > stone.nValue )
						{
							if( temp.nType == (int)Enums.Stone.KING )
								srow += 100;
							else
								srow += temp.nValue / 5;
						}
						else
						{
							srow += temp.nValue / 20;
						}
					}
					// Defend-way targets other than kings are tallied in evalBoard for the final
					// pass.
					for( m=0; m<eval.nDefCnt; ++m )
					{
						if( board.GetStone(eval.GetDefWays(m).nDesRow, eval.GetDefWays(m).nDesCols).nType != (int)Enums.Stone.KING)
							this.evalBoard[eval.GetDefWays(m).nDesRow, eval.GetDefWays(m).nDesCols]++;
					}
					srow += stone.nScore;
					switch( stone.nType )
					{
					case (int)Enums.Stone.KING:
						// q is declared in this section, but the switch block is one scope, so the
						// PAWN section reuses it after assigning false; moving this declaration
						// breaks that section.
						bool q = false;
						for( k=0; k<eval.nDefCnt; ++k )
						{
							if( board.GetStone(eval.GetDefWays(k).nDesRow, eval.GetDefWays(k).nDesCols).nType == (int)Enums.Stone.PAWN ) 
							{
								q = true;
								break;
							}
						}
						if( q == false ) 
							srow -= 8;
						
						// This applies only when the king's own nMoveCnt is 1: off rows 0 and 7 it
						// loses 8, and on the columns chosen by side and colour it gains 30.
						if( stone.nMoveCnt == 1 )
						{
							if (i != 0 && i != 7)
								srow -= 8;

							if( bYour == true )
							{
								if( stone.nColor == (int)Enums.Stone.BLACK )
								{
									if( j == 2 || j == 6 ) srow+=30;
								}
								else
								{
									if( j == 1 || j == 5 ) srow+=30;
								}
							}
							else
							{
								if( stone.nColor == (int)Enums.Stone.BLACK )
								{
									if( j == 1 || j == 5 ) srow+=30;
								}
								else
								{
									if( j == 2 || j == 6 ) srow+=30;
								}
							}
						}
						break;
						
						
					case (int)Enums.Stone.QUEEN:
						break;
						
					case (int)Enums.Stone.ROCK:
						// nMoveCnt here is the mobility count from evalPos, not the stone's own
						// counter that the king case reads.
						if( nMoveCnt >= 12 )
							srow += 20;
						
						// The +10 and +4 are taken back when any other own stone, or any other
						// opposing stone, shares the column. A rook alone on its column therefore
						// nets 14 before mobility.
						srow += 10;
						for( row=0; row<8; row++ )
						{
							stone_nu = board.GetStone( row, j);
							if( stone_nu.IsStone() && row != i )
							{
								if( stone_nu.bYour == bYour )
								{
									srow -= 10;
									break;
								}
							}
						}
						srow += 4;
						for( n=0; n<8; ++n )
						{
							stone_nu = board.GetStone( n, j);
							if( stone_nu.IsStone() && n != i )
							{
								if( stone_nu.bYour != bYour )
								{
									srow -= 4;
									break;
								}
							}
						}
						break;
						
					// Mobility 0 costs 4, 8 to 11 gives 5 and 12 or more gives 18; 1 to 7 gives
					// nothing.
					case (int)Enums.Stone.BISHOP:
						if( nMoveCnt == 0 )
							srow -= 4;
						else if( nMoveCnt < 12 && nMoveCnt >= 8)
							srow += 5;
						else if( nMoveCnt >= 12 )
							srow += 18;
						
						for( n=0; n<eval.nAttCnt; ++n )
						{
							Stone attStone = board.GetStone(eval.GetAttWays(n).nDesRow,eval.GetAttWays(n).nDesCols);
							
							if( attStone.nType == (int)Enums.Stone.QUEEN || attStone.nType == (int)Enums.Stone.ROCK || attStone.nType == (int)Enums.Stone.KING )
							{
								srow += 8;
							}
						}
						if( i > 2 && i < 5 && j > 0 && j < 7 ) 
							srow += 20;
						break;
						
					// A knight on the central 4x4 gains 21, or 36 on rows 3 and 4.
					case (int)Enums.Stone.KNIGHT:
						if( i >= 2 && i <= 5 && j >= 2  && j <= 5 )
						{
							srow += 21;
							if( i >= 3 && i <= 4 )
								srow += 15;
						}
						break;
						
					case (int)Enums.Stone.PAWN:
						// An own pawn on row i-1 in the same column costs 12. The m > 0 test runs
						// first, so a pawn on row 0 never looks up row -1.
						m = i - 1;
						if( m > 0 && board.GetStone(m, j).IsStone() && board.GetStone(m, j).nType == (int)Enums.Stone.PAWN && board.GetStone(m, j).bYour == bYour ) 
							srow -= 12;
						
						q = false;
						// Only the neighbouring columns j-1 and j+1 are searched.
						for( k=j-1; k<=j+1; k+=2 )
						{
							// Edge columns have one neighbour. Rows 1 to 5 are searched for a pawn
							// of either side, and finding none costs 3.
							if( k < 0 || k > 7 )
								continue;
							for( n=1; n<6; ++n )
							{
								if( board.GetStone(n, k).IsStone() && board.GetStone(n, k).nType == (int)Enums.Stone.PAWN ) 
								{
									q = true;
									break;
								}
							}
						}
						if( q == false ) 
							srow -= 3;
						
						if( !bYour ) {
							srow += (6-i) * 4;
							if(i == 6)
							{
								if( j == 3 || j == 4 )
								{
									srow -= 10;
									if( board.GetStone(7, j).IsStone() && board.GetStone(7, j).nType == (int)Enums.Stone.KING )
										srow -= 1;
									
								}
							}
							// Pawns of the false side on rows 0 to 2 gain 80 per row below row 3,
							// so row 1 gives 160; this mirrors the penalty charged to opposing
							// pawns.
							if(i <3)
							{
								srow += 80 * (3-i);
							}
						}
						else
						{
							srow += (i-1) * 4;
							if( i == 1)
							{
								if( j == 3 || j == 4 )
								{
									srow -= 10;
									if( board.GetStone(0, j).IsStone() && board.GetStone(0, j).nType == (int)Enums.Stone.KING )
										srow -= 1;
								}
							}
							if(i>4)
							{
								srow += 80 * (i-4);
							}
						}
						break;
					}
				}
			}
		}
		
		// Own stones on a square counted below -1 lose a third of their nScore. Opposing stones on
		// a square counted at least once add half of theirs: a knight adds 330/2=165.
		for (i = 0; i < 8; ++i) 
		{
			for (j = 0; j < 8; ++j) 
			{
				if( !board.GetStone(i, j).IsStone() )
					continue;
				
				if( board.GetStone(i, j).bYour == bYour )
				{
					if( evalBoard[i,j] < -1 )
						srow -= board.GetStone(i, j).nScore / 3;
				}
				else
				{
					if( evalBoard[i,j] > 0 ) 
						srow += board.GetStone(i, j).nScore / 2;
				}
			}
		}

		return srow;
	}


}
