// Stand-in for the Jet OLE DB provider (Provider=Microsoft.Jet.OLEDB.4.0), which exists only on Windows.
// It keeps the members the program calls and hands the work on to SQLite through Mono.Data.Sqlite:
// the connection string's Data Source names an SQLite database file under its .mdb name.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            // Like Jet, a database file that is not there is an error, not a new empty database.
            string file = Regex.Match(connectionString, "Data Source=([^;]*)").Groups[1].Value;
            sqlite = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
        }

        public void Open()
        {
            sqlite.Open();
        }

        public void Close()
        {
            sqlite.Close();
        }
    }

    public class OleDbCommand
    {
        SqliteCommand command;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            command = new SqliteCommand(sql, connection.sqlite);
            Parameters = new OleDbParameterCollection(command);
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(command.ExecuteReader());
        }

        public object ExecuteScalar()
        {
            // Jet's COUNT and Long Integer are 32-bit; SQLite's integers are 64-bit.
            object value = command.ExecuteScalar();
            return value is long ? (object)Convert.ToInt32(value) : value;
        }
    }

    public class OleDbParameterCollection
    {
        SqliteCommand command;

        internal OleDbParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        // "?" parameters bind by position, in the order they are added: SQLite takes unnamed ones so.
        public void AddWithValue(string name, object value)
        {
            command.Parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public class OleDbDataReader
    {
        SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read()
        {
            return reader.Read();
        }

        public object this[int index]
        {
            get { return reader[index]; }
        }

        public void Close()
        {
            reader.Close();
        }
    }
}
