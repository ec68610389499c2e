using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ElroLin;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace EvroRo
{
    /// <summary>
    /// Reads and writes model rows in an SQLite file under persistentDataPath. A model's table is
    /// made from its fields the first time it is used, when the file does not have it yet.
    /// </summary>
    public class Query
    {
        private Sqlite sqlite;
        private HashSet<Type> ready = new HashSet<Type>();

        public Query(string dbFile, string password)
        {
            sqlite = new Sqlite(Path.Combine(Application.persistentDataPath, dbFile), password);
        }

        public Sqlite Sqlite { get { return sqlite; } }

        public void OpenDB()
        {
            SqliteConnection c = sqlite.Connection;
        }

        public void CloseDB()
        {
            sqlite.Close();
            ready.Clear();
        }

        public static string TableName(Type type)
        {
            TableAttribute table = type.GetCustomAttribute<TableAttribute>();
            return table != null ? table.Name : type.Name;
        }

        private SqliteCommand command(string sql, params object[] values)
        {
            SqliteCommand cmd = sqlite.Connection.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("$p" + i, values[i] ?? DBNull.Value);
            return cmd;
        }

        /// <summary>
        /// Creates the model's table from its fields when the file lacks it.
        /// </summary>
        private string table<T>()
        {
            string name = TableName(typeof(T));
            if (ready.Add(typeof(T)))
            {
                List<string> columns = new List<string>();
                foreach (FieldInfo f in ModelFields.Of(typeof(T)))
                {
                    bool number = f.FieldType != typeof(string);
                    columns.Add("\"" + f.Name + "\" " + (ModelFields.IsAutoIncrement(f) ? "INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL"
                        : number ? "INTEGER NOT NULL DEFAULT 0" : "TEXT NOT NULL DEFAULT ''"));
                }
                command("CREATE TABLE IF NOT EXISTS \"" + name + "\" (" + string.Join(", ", columns) + ")").ExecuteNonQuery();
            }
            return name;
        }

        private List<string> columnsOf(string table)
        {
            List<string> columns = new List<string>();
            using (SqliteDataReader r = command("SELECT name FROM pragma_table_info($p0)", table).ExecuteReader())
            {
                while (r.Read()) columns.Add(r.GetString(0));
            }
            return columns;
        }

        private T[] read<T>(SqliteCommand cmd) where T : new()
        {
            List<T> rows = new List<T>();
            using (SqliteDataReader r = cmd.ExecuteReader())
            {
                while (r.Read())
                {
                    T row = new T();
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        FieldInfo f = ModelFields.Find(typeof(T), r.GetName(i));
                        if (f != null) ModelFields.Set(row, f, r.GetValue(i));
                    }
                    rows.Add(row);
                }
            }
            return rows.Count == 0 ? null : rows.ToArray();
        }

        /// <summary>
        /// The rows that the clause picks ("WHERE …", "ORDER BY …" or empty), or null when none.
        /// </summary>
        public T[] SELECT<T>(string addQuery) where T : new()
        {
            return read<T>(command("SELECT * FROM \"" + table<T>() + "\" " + addQuery));
        }

        /// <summary>
        /// The rows whose key (a column, may be table-qualified) equals the value, or null when none.
        /// </summary>
        public T[] SELECT<T>(string key, object value) where T : new()
        {
            return read<T>(command("SELECT * FROM \"" + table<T>() + "\" WHERE " + key + " = $p0", value));
        }

        /// <summary>
        /// The rows that the clause picks, its values given as the parameters $p0, $p1, ...
        /// </summary>
        public T[] SELECT<T>(string addQuery, object[] values) where T : new()
        {
            return read<T>(command("SELECT * FROM \"" + table<T>() + "\" " + addQuery, values));
        }

        public void INSERT(string table, string[] columns, string[] values)
        {
            string names = string.Join(", ", columns.Select(c => "\"" + c + "\""));
            string marks = string.Join(", ", columns.Select((c, i) => "$p" + i));
            command("INSERT INTO \"" + table + "\" (" + names + ") VALUES (" + marks + ")", values.Cast<object>().ToArray()).ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts a model row; the database gives it its auto-increment id, which is set on the row.
        /// </summary>
        public void INSERT<T>(T row) where T : new()
        {
            string name = table<T>();
            List<string> existing = columnsOf(name);
            FieldInfo[] fields = ModelFields.Of(typeof(T)).Where(f => !ModelFields.IsAutoIncrement(f) && existing.Contains(f.Name)).ToArray();
            INSERT(name, fields.Select(f => f.Name).ToArray(), fields.Select(f => Convert.ToString(f.GetValue(row))).ToArray());
            FieldInfo id = ModelFields.Of(typeof(T)).FirstOrDefault(ModelFields.IsAutoIncrement);
            if (id != null) ModelFields.Set(row, id, command("SELECT last_insert_rowid()").ExecuteScalar());
        }

        public void DELETE<T>(string addQuery) where T : new()
        {
            command("DELETE FROM \"" + table<T>() + "\" " + addQuery).ExecuteNonQuery();
        }

        public void DELETE<T>(string key, object value) where T : new()
        {
            command("DELETE FROM \"" + table<T>() + "\" WHERE " + key + " = $p0", value).ExecuteNonQuery();
        }

        /// <summary>
        /// Writes every column of the row but the auto-increment id where key equals value.
        /// </summary>
        public void UPDATE<T>(T row, string key, object value) where T : new()
        {
            string name = table<T>();
            List<string> existing = columnsOf(name);
            FieldInfo[] fields = ModelFields.Of(typeof(T)).Where(f => !ModelFields.IsAutoIncrement(f) && existing.Contains(f.Name)).ToArray();
            List<object> values = fields.Select(f => f.GetValue(row)).ToList();
            values.Add(value);
            string sets = string.Join(", ", fields.Select((f, i) => "\"" + f.Name + "\" = $p" + i));
            command("UPDATE \"" + name + "\" SET " + sets + " WHERE " + key + " = $p" + fields.Length, values.ToArray()).ExecuteNonQuery();
        }

        public void ExecuteQuery(string sql)
        {
            command(sql).ExecuteNonQuery();
        }

        public int ExecuteNonQuery(string sql)
        {
            return command(sql).ExecuteNonQuery();
        }

        /// <summary>
        /// Runs the statement with the values as its parameters $p0, $p1, ...
        /// </summary>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            return command(sql, values).ExecuteNonQuery();
        }
    }
}
