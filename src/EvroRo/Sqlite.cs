/*
 * Keeps one unpooled connection to a database file, opened by the Connection getter on first use
 * and reused until Close disposes it; the next access then reopens it with the current password.
 */
using System.IO;
using Microsoft.Data.Sqlite;

namespace EvroRo
{
    /// <summary>
    /// One SQLite file and its connection, opened on first use. A password encrypts the file
    /// (SQLite3 Multiple Ciphers).
    /// </summary>
    public class Sqlite
    {
        private string path;
        private string password;
        private SqliteConnection connection;

        public Sqlite(string path, string password)
        {
            this.path = path;
            this.password = password;
        }

        public SqliteConnection Connection
        {
            get
            {
                if (connection == null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
                    builder.DataSource = path;
                    // Unpooled, so Close really releases the file rather than parking the
                    // connection in a pool.
                    builder.Pooling = false;
                    // A null or empty password leaves out the keyword and opens the file
                    // unencrypted.
                    if (!string.IsNullOrEmpty(password)) builder.Password = password;
                    connection = new SqliteConnection(builder.ToString());
                    connection.Open();
                }
                return connection;
            }
        }

        /// <summary>
        /// Encrypts the file with the key from now on.
        /// </summary>
        public void Encrypt(string key)
        {
            SqliteCommand cmd = Connection.CreateCommand();
            cmd.CommandText = "SELECT quote($key)";
            cmd.Parameters.AddWithValue("$key", key);
            string quoted = (string)cmd.ExecuteScalar();
            cmd = Connection.CreateCommand();
            cmd.CommandText = "PRAGMA rekey = " + quoted;
            cmd.ExecuteNonQuery();
            // Kept so a reopen after Close uses the new key.
            password = key;
        }

        public void Close()
        {
            if (connection != null) connection.Dispose();
            connection = null;
        }
    }
}
