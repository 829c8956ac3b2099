/*
 * Scores the board for the bYour side by material, king safety, rook columns, bishop and knight
 * placement and pawn structure. evalBoard holds a net control count per square, zeroed at the
 * start of each call: own stones add 1 for each attacked square and each non-king defended square,
 * and opposing stones subtract 1 for the same. A final pass uses that count to penalise own stones
 * the opponent out-covers by two and to reward opposing stones that own stones out-cover. The
 * knight edge term is random, so repeated calls can differ.
 */
using UnityEngine;

public class Eval2_3HI : EvalutionCalc 
{
	/// <summary>
	/// Net coverage per square, with own ways counting +1 and opposing ways -1. It is reused across
	/// calls and must be zeroed first.
	/// </summary>
	private int [,]	evalBoard;
	
	public Eval2_3HI (Board board_) {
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
				stone = board.GetStone(i, j);
				if( !stone.IsStone() )
					continue;
				
				EvalWays eval = evalPos.GetEvalWays(i, j);
				
				int nMoveCnt = eval.nMoveCnt;
				
				if( stone.bYour != bYour )
				{
					srow -= stone.nScore;
					// Opposing attack targets all count, but defend targets count only when they
					// are not a king; the own side below follows the same rule.
					for( k=0; k<eval.nAttCnt; ++k )
						evalBoard[eval.GetAttWays(k).nDesRow, eval.GetAttWays(k).nDesCols]--;
					
					for( m=0; m<eval.nDefCnt; ++m )
					{
						stone_nu = board.GetStone(eval.GetDefWays(m).nDesRow, eval.GetDefWays(m).nDesCols);
						if( stone_nu.nType != (int)Enums.Stone.KING)
							this.evalBoard[eval.GetDefWays(m).nDesRow, eval.GetDefWays(m).nDesCols]--;
					}
					
					if( stone.nType == (int)Enums.Stone.PAWN )
					{
						if( !bYour )
						{
							// An opposing pawn near its far end: with bYour false, one on row 6
							// costs 80*(6-4)=160.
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
					for( k=0; k<eval.nAttCnt; ++k )
						evalBoard[eval.GetAttWays(k).nDesRow, eval.GetAttWays(k).nDesCols]++;

					for( m=0; m<eval.nDefCnt; ++m )
					{
						stone_nu = board.GetStone(eval.GetDefWays(m).nDesRow, eval.GetDefWays(m).nDesCols);
						if( stone_nu.nType != (int)Enums.Stone.KING)
							this.evalBoard[eval.GetDefWays(m).nDesRow, eval.GetDefWays(m).nDesCols]++;
					}
					srow += stone.nScore;
					switch( stone.nType )
					{
					case (int)Enums.Stone.KING:
						bool q = false;
						// A king with no pawn among its defend targets loses 8.
						for( k=0; k<eval.nDefCnt; ++k )
						{
							stone_nu = board.GetStone(eval.GetDefWays(k).nDesRow, eval.GetDefWays(k).nDesCols);
							if( stone_nu.nType == (int)Enums.Stone.PAWN ) 
							{
								q = true;
								break;
							}
						}
						if( q == false ) 
							srow -= 8;
						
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
						// nMoveCnt is the evalPos mobility count: 12 or more reachable squares
						// adds 20.
						if( nMoveCnt >= 12 )
							srow += 20;
						
						// The +10 and +4 stand unless the column holds another own stone (-10) or
						// another opposing stone (-4). Each scan stops at its first match.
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
						
					case (int)Enums.Stone.BISHOP:
						if( nMoveCnt == 0 )
							srow -= 4;
						else if( nMoveCnt < 12 && nMoveCnt >= 8)
							srow += 5;
						else if( nMoveCnt >= 12 )
							srow += 18;
						
						// Each attack target that is a queen, rook or king adds 8, so a bishop
						// hitting two of them gains 16.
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
						
					case (int)Enums.Stone.KNIGHT:
						if( i >= 2 && i <= 5 && j >= 2  && j <= 5 )
						{
							srow += 21;
							if( i >= 3 && i <= 4 )
								srow += 15;
						}
						else if(i==0 || i==7 || j==0 || j==7)
						{
							// A knight on an edge square loses 3 half the time, since
							// Random.Range(0, 2) returns 0 or 1.
							if(Random.Range(0, 2) == 0)
								srow -= 3;
						}
						break;
						
					case (int)Enums.Stone.PAWN:
						// A same-side pawn on row i-1 in this column costs 12, and m > 0 keeps row
						// 0 out of the test.
						m = i - 1;
						stone_nu = board.GetStone(m, j);
						if( m > 0 && stone_nu.IsStone() && stone_nu.nType == (int)Enums.Stone.PAWN && stone_nu.bYour == bYour ) 
							srow -= 12;
						
						// q is declared in the KING section of the same switch block and reset
						// here. No pawn of either side on rows 1-5 of the neighbouring columns
						// costs 3.
						q = false;
						for( k=j-1; k<=j+1; k+=2 )
						{
							if( k < 0 || k > 7 )
								continue;
							for( n=1; n<6; ++n )
							{
								stone_nu = board.GetStone(n, k);
								if( stone_nu.IsStone() && stone_nu.nType == (int)Enums.Stone.PAWN ) 
								{
									q = true;
									break;
								}
							}
						}
						if( q == false ) 
							srow -= 3;
						
						// A pawn of the false side on row 2 gets (6-2)*4=16, plus 80 for being
						// below row 3. A central pawn on row 6 loses 10, and 1 more with a king on
						// row 7 in its column.
						if( !bYour ) {
							srow += (6-i) * 4;
							if(i == 6)
							{
								if( j == 3 || j == 4 )
								{
									srow -= 10;
									stone_nu =board.GetStone(7, j);
									if( stone_nu.IsStone() && stone_nu.nType == (int)Enums.Stone.KING )
										srow -= 1;
									
								}
							}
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
									stone_nu = board.GetStone(0, j);
									if( stone_nu.IsStone() && stone_nu.nType == (int)Enums.Stone.KING )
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
		
		// An own rook (520) on a square at -2 loses 520/3=173. An opposing knight (330) on a
		// square at +1 adds 330/2=165.
		for (i = 0; i < 8; ++i) 
		{
			for (j = 0; j < 8; ++j) 
			{
				stone = board.GetStone(i, j);
				   if( !stone.IsStone() )
					continue;
				
				if( stone.bYour == bYour )
				{
					if( evalBoard[i,j] < -1 )
						srow -= stone.nScore / 3;
				}
				else
				{
					if( evalBoard[i,j] > 0 ) 
						srow += stone.nScore / 2;
				}
			}
		}
		return srow;
	}


}
