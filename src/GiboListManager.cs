/*
 * Owns the SQLite database of saved game records and the per-game move files beside it. LoadData
 * starts a coroutine that opens the database, copying a bundled copy from streaming assets on
 * first run, and then calls back; db is assigned only inside that coroutine, so the list, setting
 * and save methods depend on it having run. SaveList adds a row keyed by the current Unix second
 * and writes the moves to a file named gibo plus that key. DeletList removes both, and LoadGibo
 * reads a file back. It also fills GameDataManager's settings from the Setting table and stores
 * them there.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class GiboListManager : Singleton<GiboListManager>
{
	public delegate void CompleteLoadData();
	public CompleteLoadData completeLoadData;

	SQLiteDB db;
	public string giboIndex;
	void Start () {

	}
	
	void Update () {
		
	}
	public override void Init() 
	{
	}

	/// <summary>
	/// The delegate is added to a multicast field. When OpenDB finishes, it calls and removes the
	/// handler that is last in the invocation list.
	/// </summary>
	public void LoadData( CompleteLoadData _delegate )
	{
		completeLoadData += _delegate;
		StartCoroutine( OpenDB() );
	}

	/// <summary>
	/// Every row is copied into a Hashtable of three strings, in whatever order the select returns
	/// them.
	/// </summary>
	public List< Hashtable > LoadList()
	{
		string SQL = "select * from GiboList";
		SQLiteQuery qr = new SQLiteQuery(db, SQL);

		List<Hashtable> retList = new List<Hashtable>();
		while( qr.Step() )
		{
			Hashtable hash = new Hashtable();

			hash.Add( "Date", qr.GetString( "Date" ) );
			hash.Add( "Count", qr.GetString( "Count" ) );
			hash.Add( "GiboIndex", qr.GetString( "GiboIndex" ) );

			retList.Add( hash );
		}

		qr.Release();

		return retList;		
	}

	public List<MoveWay> LoadGibo( string index )
	{
		// Reads the same layout that SaveList writes: a count, then for each move five ints, three
		// ints and a bool.
		string gibo = "gibo" + index;
		string fileName = GetFileName( gibo );

		List<MoveWay> giboList = new List<MoveWay>();

		if( !CheckGibo( gibo ))
		{
			return giboList;	
		}
		FileStream fStream = new FileStream( fileName, FileMode.Open);
		BinaryReader rd =  new BinaryReader(fStream);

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

	public void CheckList()
	{
		List<Hashtable> ret = LoadList();

		// At 100 or more rows, the first row the select returns is removed, along with its move
		// file, before SaveList inserts another.
		if( ret.Count >= 100 )
		{
			Hashtable ht = ret[0];
			DeletList( (string)ht[ "GiboIndex" ]);
		}
	}

	public void SaveList(List<MoveWay> giboList)
	{
		CheckList();

		string date = System.DateTime.Now.ToString("MM/dd/yyyy");
		string count = giboList.Count.ToString();
		string index = GetCurrentTime();

		string SQL = "insert into GiboList( Date, Count, GiboIndex ) Values( ?, ?, ? )";

		SQLiteQuery qr = new SQLiteQuery(db, SQL);
		qr.Bind( date );
		qr.Bind( count );
		qr.Bind( index );
		qr.Step();
		qr.Release();

		// The file name uses the same index as the row just inserted, so index 1500 gives the file
		// gibo1500.
		string gibo = "gibo" + index;
		string fileName = GetFileName( gibo );
		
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

	public void DeletList( string index )
	{
		string SQL = "delete from GiboList where GiboIndex=?";
		
		SQLiteQuery qr = new SQLiteQuery(db, SQL);
		qr.Bind( index );
		qr.Step();
		qr.Release();
		
		string gibo = "gibo" + index;
		string fileName = GetFileName( gibo );
				
		if( CheckGibo( gibo ) )
		{
			File.Delete( fileName );
		}
	}

	string GetFileName( string str )
	{
		string filePath = Application.persistentDataPath + "/" + str;
		return filePath;
	}

	bool CheckGibo( string str )
	{
		string fileName = GetFileName( str );
		return File.Exists( fileName );
	}

	string GetCurrentTime()
	{
		DateTime epochStart = new System.DateTime(1970, 1, 1);
		// Counts whole seconds since 1970 UTC; for example, 1500.9 elapsed seconds truncate to the
		// string 1500.
		double timestamp = (System.DateTime.UtcNow - epochStart).TotalMilliseconds / 1000d;

		long t = (long)timestamp;
		string ret = t.ToString();

		return ret;
	}

	public void LoadSetting()
	{
		string SQL = "select * from Setting";
		SQLiteQuery qr = new SQLiteQuery(db, SQL);

		// Each row overwrites the four fields, so the last row's values stand; with no rows, the
		// fields keep what they had.
		while( qr.Step() )
		{
			Singleton<GameDataManager>.Instance.gameSound = qr.GetInteger( "GameSound" );
			Singleton<GameDataManager>.Instance.gameLevel = qr.GetInteger( "GameLevel" );
			Singleton<GameDataManager>.Instance.gameBoard = qr.GetInteger( "GameBoard" );	
			Singleton<GameDataManager>.Instance.gameStone = qr.GetInteger( "GameStone" );	
		}

		qr.Release();
	}

	public void UpdateSetting()
	{
		// Writes the four current values into the row whose No is 1, each as a quoted literal.
		string SQL = "update Setting set "
				+ "GameSound='" + Singleton<GameDataManager>.Instance.gameSound 
				+ "', GameLevel='" + Singleton<GameDataManager>.Instance.gameLevel 
				+ "', GameBoard='" + Singleton<GameDataManager>.Instance.gameBoard 
				+ "', GameStone='" + Singleton<GameDataManager>.Instance.gameStone 
				+ "' where No=1";

		DebugLog.Log ( "=====sql : " + SQL );


		SQLiteQuery qr = new SQLiteQuery(db, SQL);
		qr.Step();
		qr.Release();
	}

	IEnumerator OpenDB() 
	{
		db = new SQLiteDB();
		string filename = Application.persistentDataPath + "/GiboList.sqlite";

		DebugLog.Log( "1. finename : " + filename );
		// The bundled database is read through WWW, which also reaches streaming assets packed
		// inside the app archive. It is then copied to persistentDataPath so later runs open the
		// copy.
		if (!File.Exists(filename))
		{

			string dbfilename = "GiboList.sqlite";
			byte[] bytes = null;
			string dbpath = Application.streamingAssetsPath + "/" + dbfilename;
			
			WWW www = new WWW( dbpath );
			yield return www;
			bytes = www.bytes;

			DebugLog.Log( "2. dbpath : " + dbpath );
			
			// A failed load sets www.error and leaves no database to copy; an empty file written
			// here would be kept and opened on every later run.
			if(bytes != null && string.IsNullOrEmpty(www.error))
			{  
				DebugLog.Log( "copy database to real file into cache folder");
				try
				{    
					using (FileStream stream = new FileStream(filename, FileMode.Create, System.IO.FileAccess.Write))
					{
						stream .Write(bytes, 0, bytes.Length);
					}   
					
					db.Open(filename); 
				}
				catch(Exception e)
				{
					DebugLog.Log( "Exception1 : " + e.ToString());
				}
			}
		}
		else
		{
			DebugLog.Log( "already download prebuild data base and store into persistantPath");
			try      
			{
				db.Open(filename); 
			}
			catch(Exception e)
			{
				DebugLog.Log( "Exception2 : " + e.ToString());
			}
		}

		// The callback runs even if opening failed, since the exceptions above are only logged.
		// The handler invoked is the last one in the invocation list, and it is removed afterwards
		// so a later LoadData does not call it again.
		Delegate[] ep = completeLoadData.GetInvocationList();
		CompleteLoadData hendler = ep.GetValue(ep.Length - 1) as CompleteLoadData;
		hendler();	
		completeLoadData -= hendler;
	}
}
