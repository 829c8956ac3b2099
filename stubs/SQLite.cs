// Stand-in for the SQLite kit the game's saved-game list uses (SQLiteDB, SQLiteQuery), not the kit
// itself: it hands the work on to SQLite through the served package SQLitePCLRaw.bundle_e_sqlite3.
using System;
using System.Collections.Generic;
using SQLitePCL;

public class SQLiteDB
{
	internal sqlite3 handle;

	static SQLiteDB() { Batteries_V2.Init(); }

	public void Open(string filename)
	{
		if (raw.sqlite3_open(filename, out handle) != raw.SQLITE_OK)
			throw new Exception("could not open " + filename + ": " + raw.sqlite3_errmsg(handle).utf8_to_string());
	}

	public void Close()
	{
		if (handle != null) raw.sqlite3_close_v2(handle);
		handle = null;
	}
}

/// <summary>One statement: Bind fills the ? places in order, and Step runs it or moves to its next row.</summary>
public class SQLiteQuery
{
	readonly SQLiteDB db;
	sqlite3_stmt statement;
	int bound;
	Dictionary<string, int> columns;

	public SQLiteQuery(SQLiteDB db, string sql)
	{
		this.db = db;
		if (db.handle == null) throw new Exception("the database is not open");
		if (raw.sqlite3_prepare_v2(db.handle, sql, out statement) != raw.SQLITE_OK)
			throw new Exception(raw.sqlite3_errmsg(db.handle).utf8_to_string() + ": " + sql);
	}

	public void Bind(string value) { Check(raw.sqlite3_bind_text(statement, ++bound, value)); }
	public void Bind(int value) { Check(raw.sqlite3_bind_int(statement, ++bound, value)); }

	/// <summary>True while there is a row to read; a statement that returns no rows runs and gives false.</summary>
	public bool Step()
	{
		int rc = raw.sqlite3_step(statement);
		if (rc == raw.SQLITE_ROW) return true;
		if (rc != raw.SQLITE_DONE) Check(rc);
		return false;
	}

	int Column(string name)
	{
		if (columns == null)
		{
			columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < raw.sqlite3_column_count(statement); i++)
				columns[raw.sqlite3_column_name(statement, i).utf8_to_string()] = i;
		}
		int index;
		if (!columns.TryGetValue(name, out index)) throw new Exception("no column " + name);
		return index;
	}

	public string GetString(string column) { return raw.sqlite3_column_text(statement, Column(column)).utf8_to_string(); }
	public int GetInteger(string column) { return raw.sqlite3_column_int(statement, Column(column)); }

	public void Release()
	{
		if (statement != null) raw.sqlite3_finalize(statement);
		statement = null;
	}

	void Check(int rc)
	{
		if (rc != raw.SQLITE_OK) throw new Exception("SQLite error " + rc + ": " + raw.sqlite3_errmsg(db.handle).utf8_to_string());
	}
}
