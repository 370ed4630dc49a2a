// Stand-in for System.Data.OleDb and the Jet engine, which do not exist here: the classes and
// members the program calls, handing the work to SQLite (Mono.Data.Sqlite). It translates the
// Jet dialect of the program's SQL: "..." string literals, ? and @Name markers bound by position,
// SELECT TOP n, SELECT @@IDENTITY, RIGHT JOIN and the Jet DDL of App.UpdateDatabase; integers
// read back as Int32 and Yes/No columns as Boolean. A reader and a writer share the file (WAL).
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	/// <summary>
	/// Only five members, while System.Data.OleDb's OleDbType has many more.
	/// </summary>
	public enum OleDbType
	{
		Integer,
		VarWChar,
		LongVarWChar,
		Date,
		UnsignedTinyInt
	}

	public sealed class OleDbSchemaGuid
	{
		public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
	}

	/// <summary>
	/// Not IDisposable, unlike the real OleDbConnection, so it cannot stand in a using statement.
	/// </summary>
	public sealed class OleDbConnection
	{
		private readonly SqliteConnection connection;

		public OleDbConnection(string connectionString)
		{
			// Only the Data Source keyword is read; Provider and every other keyword are ignored.
			Match match = Regex.Match(connectionString, @"data source\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
			string path = match.Groups[1].Value.Trim().Replace('\\', '/');
			connection = new SqliteConnection("Data Source=" + path + ";Version=3;Journal Mode=Wal");
		}

		internal SqliteConnection Sqlite
		{
			get { return connection; }
		}

		public ConnectionState State
		{
			get { return connection.State; }
		}

		public void Open()
		{
			connection.Open();
		}

		public void Close()
		{
			connection.Close();
		}

		/// <summary>
		/// Only the user tables are known: one row per table with its name in TABLE_NAME.
		/// </summary>
		public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
		{
			// The schema and restrictions arguments are ignored, unlike OLE DB, which filters the
			// rows by them. TABLE_TYPE is always "TABLE".
			DataTable table = new DataTable("Tables");
			table.Columns.Add("TABLE_NAME", typeof(string));
			table.Columns.Add("TABLE_TYPE", typeof(string));
			using (SqliteCommand command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'", connection))
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					table.Rows.Add(reader.GetString(0), "TABLE");
				}
			}
			return table;
		}
	}

	public sealed class OleDbParameter
	{
		public OleDbParameter(string name, OleDbType type) : this(name, type, 0)
		{
		}

		public OleDbParameter(string name, OleDbType type, int size)
		{
			// The OleDbType argument is dropped and never stored, unlike the real OleDbParameter,
			// whose OleDbType property keeps it.
			ParameterName = name;
			Size = size;
		}

		public string ParameterName { get; set; }
		public int Size { get; set; }
		public object Value { get; set; }
	}

	public sealed class OleDbParameterCollection
	{
		private readonly List<OleDbParameter> parameters = new List<OleDbParameter>();

		public int Count
		{
			get { return parameters.Count; }
		}

		public OleDbParameter this[int index]
		{
			get { return parameters[index]; }
		}

		public OleDbParameter this[string name]
		{
			get { return parameters.Find(p => string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase)); }
		}

		public OleDbParameter Add(OleDbParameter parameter)
		{
			parameters.Add(parameter);
			return parameter;
		}

		public OleDbParameter AddWithValue(string name, object value)
		{
			OleDbParameter parameter = new OleDbParameter(name, OleDbType.VarWChar);
			parameter.Value = value;
			return Add(parameter);
		}

		public void Clear()
		{
			parameters.Clear();
		}
	}

	public sealed class OleDbCommand
	{
		private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand()
		{
			CommandType = CommandType.Text;
		}

		public OleDbCommand(string commandText, OleDbConnection connection) : this()
		{
			CommandText = commandText;
			Connection = connection;
		}

		public OleDbConnection Connection { get; set; }
		public string CommandText { get; set; }
		public CommandType CommandType { get; set; }

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		public OleDbDataReader ExecuteReader()
		{
			return ExecuteReader(false);
		}

		/// <summary>
		/// With closeConnection the reader's Close also closes the command's connection.
		/// </summary>
		internal OleDbDataReader ExecuteReader(bool closeConnection)
		{
			return new OleDbDataReader(CreateSqliteCommand().ExecuteReader(), closeConnection ? Connection : null);
		}

		public int ExecuteNonQuery()
		{
			SqliteCommand command = CreateSqliteCommand();
			return command == null ? 0 : command.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return OleDbDataReader.FromSqlite(CreateSqliteCommand().ExecuteScalar(), null);
		}

		/// <summary>
		/// Null for a statement that SQLite has no counterpart of and needs none (DROP CONSTRAINT).
		/// </summary>
		private SqliteCommand CreateSqliteCommand()
		{
			int markers;
			string sql = JetSql.Translate(CommandText, out markers);
			if (sql == null)
			{
				return null;
			}
			SqliteCommand command = new SqliteCommand(sql, Connection.Sqlite);
			for (int i = 0; i < markers && i < parameters.Count; i++)
			{
				command.Parameters.Add(new SqliteParameter { Value = ToSqlite(parameters[i]) });
			}
			return command;
		}

		private static object ToSqlite(OleDbParameter parameter)
		{
			object value = parameter.Value ?? DBNull.Value;
			string text = value as string;
			if (text != null && parameter.Size > 0 && text.Length > parameter.Size)
			{
				value = text.Substring(0, parameter.Size);
			}
			if (value is bool)
			{
				value = (bool)value ? 1 : 0;
			}
			return value;
		}
	}

	/// <summary>
	/// Rewrites Jet SQL into SQLite SQL and counts its parameter markers.
	/// </summary>
	internal static class JetSql
	{
		public static string Translate(string jet, out int markers)
		{
			markers = 0;
			StringBuilder sql = new StringBuilder();
			for (int i = 0; i < jet.Length; i++)
			{
				char c = jet[i];
				if (c == '\'' || c == '"')
				{
					// A doubled quote inside a literal stands for one quote.
					StringBuilder literal = new StringBuilder();
					for (i++; i < jet.Length; i++)
					{
						if (jet[i] == c)
						{
							if (i + 1 == jet.Length || jet[i + 1] != c)
							{
								break;
							}
							i++;
						}
						literal.Append(jet[i]);
					}
					sql.Append('\'').Append(literal.Replace("'", "''")).Append('\'');
				}
				else if (c == '?')
				{
					markers++;
					sql.Append('?');
				}
				else if (c == '@' && i + 1 < jet.Length && jet[i + 1] == '@')
				{
					sql.Append("@@");
					i++;
				}
				else if (c == '@' && i + 1 < jet.Length && (char.IsLetter(jet[i + 1]) || jet[i + 1] == '_'))
				{
					while (i + 1 < jet.Length && (char.IsLetterOrDigit(jet[i + 1]) || jet[i + 1] == '_'))
					{
						i++;
					}
					markers++;
					sql.Append('?');
				}
				else
				{
					sql.Append(c);
				}
			}
			return TranslateStatement(sql.ToString().Trim());
		}

		private static string TranslateStatement(string sql)
		{
			const RegexOptions Options = RegexOptions.IgnoreCase;
			sql = Regex.Replace(sql, @"@@IDENTITY", "last_insert_rowid()", Options);
			// Jet gives a RIGHT JOIN's rows in the order of its preserved side: it becomes that
			// side's LEFT JOIN.
			sql = Regex.Replace(sql, @"\bFROM\s+(?<left>\w+)\s+RIGHT\s+(?:OUTER\s+)?JOIN\s+(?<right>\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)|\w+)\s+ON\s+(?<on>.+?)(?=\s+(?:WHERE|GROUP|ORDER)\b|$)",
				"FROM ${right} LEFT JOIN ${left} ON ${on}", Options | RegexOptions.Singleline);
			Match top = Regex.Match(sql, @"^SELECT\s+TOP\s+(\d+)\s+", Options);
			if (top.Success)
			{
				return "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
			}
			if (Regex.IsMatch(sql, @"^ALTER\s+TABLE\s+\S+\s+DROP\s+CONSTRAINT\s", Options))
			{
				return null;
			}
			Match add = Regex.Match(sql, @"^ALTER\s+TABLE\s+(\S+)\s+ADD\s+(?:COLUMN\s+)?(.*)$", Options | RegexOptions.Singleline);
			if (add.Success)
			{
				StringBuilder statements = new StringBuilder();
				foreach (string column in add.Groups[2].Value.Split(','))
				{
					statements.Append("ALTER TABLE " + add.Groups[1].Value + " ADD COLUMN " + ColumnTypes(column.Trim()) + ";");
				}
				return statements.ToString();
			}
			if (Regex.IsMatch(sql, @"^CREATE\s+TABLE\s", Options))
			{
				return ColumnTypes(sql);
			}
			return Regex.Replace(sql, @"^(DROP\s+INDEX\s+\S+)\s+ON\s+\S+$", "$1", Options);
		}

		private static string ColumnTypes(string ddl)
		{
			const RegexOptions Options = RegexOptions.IgnoreCase;
			ddl = Regex.Replace(ddl, @"\bAutoIncrement\s+Primary\s+Key\b", "INTEGER PRIMARY KEY AUTOINCREMENT", Options);
			ddl = Regex.Replace(ddl, @"\btext\s*\(\s*(\d+)\s*\)", "TEXT($1) COLLATE NOCASE", Options);
			ddl = Regex.Replace(ddl, @"\bmemo\b", "TEXT COLLATE NOCASE", Options);
			return Regex.Replace(ddl, @"\bbit\b", "BIT NOT NULL DEFAULT 0", Options);
		}
	}

	public sealed class OleDbDataReader
	{
		private readonly SqliteDataReader reader;
		private readonly OleDbConnection closeWith;

		internal OleDbDataReader(SqliteDataReader reader, OleDbConnection closeWith)
		{
			this.reader = reader;
			this.closeWith = closeWith;
		}

		public int FieldCount
		{
			get { return reader.FieldCount; }
		}

		public object this[int index]
		{
			get { return GetValue(index); }
		}

		public object this[string name]
		{
			get { return GetValue(GetOrdinal(name)); }
		}

		public bool Read()
		{
			return reader.Read();
		}

		public void Close()
		{
			reader.Close();
			if (closeWith != null)
			{
				closeWith.Close();
			}
		}

		public string GetName(int index)
		{
			return reader.GetName(index);
		}

		public int GetOrdinal(string name)
		{
			for (int i = 0; i < reader.FieldCount; i++)
			{
				if (string.Equals(reader.GetName(i), name, StringComparison.OrdinalIgnoreCase))
				{
					return i;
				}
			}
			throw new IndexOutOfRangeException(name);
		}

		public object GetValue(int index)
		{
			return FromSqlite(reader.IsDBNull(index) ? DBNull.Value : reader.GetValue(index), reader.GetDataTypeName(index));
		}

		public bool IsDBNull(int index)
		{
			return reader.IsDBNull(index);
		}

		/// <summary>
		/// These getters convert whatever value the column holds, where the real OleDbDataReader
		/// throws InvalidCastException for a column of another type.
		/// </summary>
		public int GetInt32(int index)
		{
			return Convert.ToInt32(GetValue(index));
		}

		public string GetString(int index)
		{
			return (string)GetValue(index);
		}

		public DateTime GetDateTime(int index)
		{
			return Convert.ToDateTime(GetValue(index));
		}

		public byte GetByte(int index)
		{
			return Convert.ToByte(GetValue(index));
		}

		public bool GetBoolean(int index)
		{
			return Convert.ToBoolean(GetValue(index));
		}

		/// <summary>
		/// Jet gives integers as Int32 and Yes/No columns as Boolean; SQLite gives Int64.
		/// </summary>
		internal static object FromSqlite(object value, string declaredType)
		{
			string type = (declaredType ?? "").ToUpperInvariant();
			if (value is long || value is int || value is short || value is byte || value is bool)
			{
				if (type.StartsWith("BIT") || type.StartsWith("BOOL") || type.StartsWith("YESNO"))
				{
					return Convert.ToBoolean(value);
				}
				if (type.StartsWith("TINYINT") || type.StartsWith("BYTE"))
				{
					return Convert.ToByte(value);
				}
				long number = Convert.ToInt64(value);
				if (number >= int.MinValue && number <= int.MaxValue)
				{
					return (int)number;
				}
			}
			return value;
		}
	}

	public sealed class OleDbDataAdapter
	{
		public OleDbDataAdapter(OleDbCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}

		public OleDbCommand SelectCommand { get; set; }

		/// <summary>
		/// Opens a closed connection for the read and closes it again; rows are added to an
		/// existing table of that name. Repeated column names get a number, as ADO.NET does.
		/// </summary>
		public int Fill(DataSet dataSet, string tableName)
		{
			bool wasClosed = SelectCommand.Connection.State != ConnectionState.Open;
			if (wasClosed)
			{
				SelectCommand.Connection.Open();
			}
			try
			{
				OleDbDataReader reader = SelectCommand.ExecuteReader();
				List<object[]> rows = new List<object[]>();
				while (reader.Read())
				{
					object[] row = new object[reader.FieldCount];
					for (int i = 0; i < row.Length; i++)
					{
						row[i] = reader.GetValue(i);
					}
					rows.Add(row);
				}
				DataTable table = dataSet.Tables[tableName] ?? dataSet.Tables.Add(tableName);
				string[] names = new string[reader.FieldCount];
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = reader.GetName(i);
					for (int n = 1; Array.FindIndex(names, 0, i, name => string.Equals(name, names[i], StringComparison.OrdinalIgnoreCase)) >= 0; n++)
					{
						names[i] = reader.GetName(i) + n;
					}
					if (!table.Columns.Contains(names[i]))
					{
						// A new column takes its type from its first non-null value, and a column
						// with only nulls becomes string, where the real adapter takes the
						// provider's field type.
						object sample = rows.Find(r => r[i] != DBNull.Value)?[i];
						table.Columns.Add(names[i], sample == null ? typeof(string) : sample.GetType());
					}
				}
				reader.Close();
				foreach (object[] values in rows)
				{
					DataRow row = table.NewRow();
					for (int i = 0; i < names.Length; i++)
					{
						row[names[i]] = values[i];
					}
					table.Rows.Add(row);
				}
				table.AcceptChanges();
				return rows.Count;
			}
			finally
			{
				if (wasClosed)
				{
					SelectCommand.Connection.Close();
				}
			}
		}
	}

	public sealed class OleDbRowUpdatedEventArgs : EventArgs
	{
		public OleDbCommand Command { get; set; }
		public DataRow Row { get; set; }
	}
}
