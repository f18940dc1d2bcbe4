/*
 * Stores string values in an SQLite table named OtherInfo, keyed by the triple of key, type and
 * id, through a single instance that is created on first use. The table is created in the
 * constructor, so it exists before any read or write. GetOtherInfo returns defaultValue when no
 * row matches, and SetOtherInfo inserts or overwrites the row for that triple. Execute runs every
 * statement and binds all four parameters, including those the SQL does not use.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// Saved values in an SQLite database under Application.persistentDataPath, keyed by a name and two
/// numbers.
/// </summary>
public class SQLManager
{
    private static SQLManager instance;
    private SqliteConnection connection;

    public static SQLManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SQLManager();
        }
        return instance;
    }

    private SQLManager()
    {
        connection = new SqliteConnection("Data Source=" + Path.Combine(Application.persistentDataPath, "save.db"));
        connection.Open();
        Execute("CREATE TABLE IF NOT EXISTS OtherInfo (Key TEXT, Type INTEGER, ID INTEGER, Value TEXT, PRIMARY KEY (Key, Type, ID))", null, 0, 0, null);
    }

    public string GetOtherInfo(string key, string defaultValue, int type, int id)
    {
        // ExecuteScalar gives null when no row matches, and DBNull when the stored Value is NULL.
        // The "as string" cast turns both into null, so the ?? returns defaultValue in either
        // case.
        return Execute("SELECT Value FROM OtherInfo WHERE Key = $key AND Type = $type AND ID = $id", key, type, id, null) as string ?? defaultValue;
    }

    public void SetOtherInfo(string key, string value, int type, int id)
    {
        Execute("INSERT OR REPLACE INTO OtherInfo (Key, Type, ID, Value) VALUES ($key, $type, $id, $value)", key, type, id, value);
    }

    private object Execute(string sql, string key, int type, int id, string value)
    {
        using (var command = connection.CreateCommand())
        {
            command.CommandText = sql;
            // A null key or value is bound as DBNull.Value, which SQLite stores as NULL.
            command.Parameters.AddWithValue("$key", (object)key ?? System.DBNull.Value);
            command.Parameters.AddWithValue("$type", type);
            command.Parameters.AddWithValue("$id", id);
            command.Parameters.AddWithValue("$value", (object)value ?? System.DBNull.Value);
            return command.ExecuteScalar();
        }
    }
}
