// Stand-in for the SimpleSQL package: a component that opens the SQLite database named on it,
// handing on to Microsoft.Data.Sqlite. On first use it creates the working copy under
// persistentDataPath by running the game's shipped SQL file (Data/<databaseName>.sql).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace SimpleSQL
{
    [AttributeUsage(AttributeTargets.Property)] public class PrimaryKey : Attribute { }
    [AttributeUsage(AttributeTargets.Property)] public class AutoIncrement : Attribute { }

    public class SimpleSQLManager : MonoBehaviour
    {
        public string databaseName;

        SqliteConnection Open()
        {
            string path = Path.Combine(Application.persistentDataPath, databaseName + ".db");
            bool fresh = !File.Exists(path);
            var connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
            if (fresh) Command(connection, File.ReadAllText(Path.Combine(Application.dataPath, "Data", databaseName + ".sql"))).ExecuteNonQuery();
            return connection;
        }

        // Positional '?' markers are numbered ?1, ?2, ... as Microsoft.Data.Sqlite needs.
        static SqliteCommand Command(SqliteConnection connection, string sql, params object[] args)
        {
            int n = 0;
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = Regex.Replace(sql, @"\?(?!\d)", m => "?" + ++n);
            for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("?" + (i + 1), args[i] ?? DBNull.Value);
            return command;
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            var rows = new List<T>();
            using (SqliteConnection connection = Open())
            using (SqliteDataReader reader = Command(connection, sql, args).ExecuteReader())
                while (reader.Read())
                {
                    object row = new T();
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        PropertyInfo p = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (p != null && !reader.IsDBNull(i)) p.SetValue(row, Convert.ChangeType(reader.GetValue(i), p.PropertyType));
                    }
                    rows.Add((T)row);
                }
            return rows;
        }

        public int Execute(string sql, params object[] args)
        {
            using (SqliteConnection connection = Open()) return Command(connection, sql, args).ExecuteNonQuery();
        }

        // Rows go to the table named as their type; an auto-increment key is left to the database.
        public int Insert(object row)
        {
            // The new auto-increment key is not written back to the row in this stub; SimpleSQL's
            // Insert sets it on the row.
            PropertyInfo[] ps = row.GetType().GetProperties().Where(p => !p.IsDefined(typeof(AutoIncrement))).ToArray();
            return Execute("INSERT INTO " + row.GetType().Name + " (" + string.Join(", ", ps.Select(p => p.Name)) + ") VALUES (" + string.Join(", ", ps.Select(p => "?")) + ")",
                ps.Select(p => p.GetValue(row)).ToArray());
        }

        public int UpdateTable(object row)
        {
            PropertyInfo[] ps = row.GetType().GetProperties();
            PropertyInfo key = ps.First(p => p.IsDefined(typeof(PrimaryKey)));
            PropertyInfo[] rest = ps.Where(p => p != key).ToArray();
            return Execute("UPDATE " + row.GetType().Name + " SET " + string.Join(", ", rest.Select(p => p.Name + " = ?")) + " WHERE " + key.Name + " = ?",
                rest.Select(p => p.GetValue(row)).Append(key.GetValue(row)).ToArray());
        }
    }
}
