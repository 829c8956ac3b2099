/*
 * Keeps the player's settings and win/total counters in memory and persists game state on the
 * device. Settings live in GiboListManager's SQLite database, which reads them into this object's
 * fields and writes them back from them. The two counters go to PlayerPrefsX under fixed keys. The
 * current game's move list and each player's type and colour are written as small binary files
 * under persistentDataPath, with one player file per index; the Check methods test whether the
 * files exist, the Load methods read them back and the Delete methods remove them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using System.IO;

public class GameDataManager : Singleton<GameDataManager>
{
	public int gameType;
	public int gameSound;
	public int gameLevel;
	public int gameBoard;
	public int gameStone;

	public long gameTotalCount;
	public long gameWinCount;

	/// <summary>
	/// Settings are loaded before the counters. The settings read goes through GiboListManager's
	/// database, and that database is assigned only inside its OpenDB coroutine, which LoadData
	/// starts.
	/// </summary>
	public override void Init()
	{
		LoadSetting() ;
		LoadGameCount();
	}

	public void SaveSetting()
	{
		Singleton<GiboListManager>.Instance.UpdateSetting();
	}

	public void LoadSetting()
	{
		Singleton<GiboListManager>.Instance.LoadSetting();

		DebugLog.Log( "gameSound : " + gameSound);
		DebugLog.Log( "gameLevel : " + gameLevel);
		DebugLog.Log( "gameBoard : " + gameBoard);
		DebugLog.Log( "gameStone : " + gameStone);
	}

	public void SaveGameCount()
	{
		PlayerPrefsX.SetLong("gameTotalCount",gameTotalCount);
		PlayerPrefsX.SetLong("gameWinCount",gameWinCount );
	}
	public void LoadGameCount()
	{
		gameTotalCount =  PlayerPrefsX.GetLong("gameTotalCount");
		gameWinCount =  PlayerPrefsX.GetLong("gameWinCount" ) ;
	}
	/// <summary>
	/// Only a SINGLE game is written; for any other type nothing is saved and an older gibo file is
	/// left in place.
	/// </summary>
	public void SaveGibo(List<MoveWay> giboList)
	{
		// After a 32-bit count, each record (as LoadGibo reads it back) is five 32-bit ints for
		// the move, then three ints and a one-byte bool for the promotion stone. Three moves thus
		// take 4 + 3 × 33 = 103 bytes. FileMode.Create truncates any earlier file.
		if( gameType == (int)Enums.GameType.SINGLE )
		{
			string fileName = GetFileName( "gibo" );
			FileStream fStream = new FileStream( fileName, FileMode.Create );
			BinaryWriter wr =  new BinaryWriter(fStream);

			wr.Write( giboList.Count );
			for( int i = 0 ; i < giboList.Count; ++i )
			{
				MoveWay mw = giboList[ i ];

				Stone st = mw.promotionStone;
				wr.Write( mw.nType );
				wr.Write( mw.nSrcRow );
				wr.Write( mw.nSrcCols );
				wr.Write( mw.nDesRow );
				wr.Write( mw.nDesCols );
				
				wr.Write( st.nType );
				wr.Write( st.nColor );
				wr.Write( st.bYour );
				wr.Write( st.nStoneIdx );

			}

			wr.Close();
		}
	}

	public List<MoveWay> LoadGibo()
	{
		string fileName = GetFileName( "gibo" );

		List<MoveWay> giboList = new List<MoveWay>();

		// With no file the empty list is returned, so a caller gets the same result for an absent
		// game as for one with no moves.
		if( !CheckGibo() )
		{
			return giboList;	
		}
		FileStream fStream = new FileStream( fileName, FileMode.Open);
		BinaryReader rd =  new BinaryReader(fStream);

		// A file cut short would make these reads throw at its end; the file is closed all the same.
		try
		{
			int count = rd.ReadInt32();
			for( int i = 0 ; i < count; ++i )
			{
				MoveWay mw = new MoveWay();

				mw.nType = rd.ReadInt32();
				mw.nSrcRow = rd.ReadInt32();
				mw.nSrcCols = rd.ReadInt32();
				mw.nDesRow = rd.ReadInt32();
				mw.nDesCols = rd.ReadInt32();

				int stType = rd.ReadInt32();
				int col = rd.ReadInt32();
				bool your = rd.ReadBoolean();
				int idx = rd.ReadInt32();
				mw.promotionStone.SetStoneState( stType, col, your, idx );

				giboList.Add( mw ); 
			}
		}
		finally
		{
			rd.Close();
		}

		return giboList;
	}

	public void DeleteGibo()
	{
		string fileName = GetFileName( "gibo" );
		File.Delete( fileName );
	}

	public bool CheckGibo()
	{
		string fileName = GetFileName( "gibo" );
		return File.Exists( fileName );
	}

	public void SavePlayer( int index, Player player )
	{
		string fileName = GetFileName( "player" + index );
		FileStream fStream = new FileStream( fileName, FileMode.Create );
		BinaryWriter wr =  new BinaryWriter(fStream);

		wr.Write( player.PlayerType );		
		wr.Write( player.StoneColor );

		wr.Close();
	}

	/// <summary>
	/// The file must exist, because FileMode.Open throws otherwise, so call CheckPlayer first. The
	/// two ints are read in the order SavePlayer wrote them and are handed to player.Init only
	/// after the file is closed.
	/// </summary>
	public void LoadPlayer( int index, Player player )
	{
		string fileName = GetFileName( "player" + index );
		FileStream fStream = new FileStream( fileName, FileMode.Open );
		BinaryReader rd =  new BinaryReader(fStream);

		int PlayerType, StoneColor;
		try
		{
			PlayerType = rd.ReadInt32();
			StoneColor = rd.ReadInt32();
		}
		finally
		{
			rd.Close();
		}

		player.Init( PlayerType, StoneColor );
	}
	
	public bool CheckPlayer()
	{
		string fileName0 = GetFileName( "player0" );
		string fileName1 = GetFileName( "player1" );

		if( File.Exists( fileName0 ) && File.Exists( fileName1 ) )
		{
			return true;	
		}

		return false;
	}

	public void DeletePlayer()
	{
		string fileName = GetFileName( "player0" );
		File.Delete( fileName );
		fileName = GetFileName( "player1" );
		File.Delete( fileName );		
	}

	public string GetFileName( string str )
	{
		string filePath = Application.persistentDataPath + "/" + str;
		return filePath;
	}
}
