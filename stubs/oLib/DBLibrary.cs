// Stand-in for the oLib.DBLibrary data-access library, which cannot be had here: the three
// members the program calls, over the OleDb stand-in (stubs/OleDb).
using System.Data.OleDb;

namespace oLib.DBLibrary
{
	public abstract class DBHandler
	{
		/// <summary>
		/// Returns an open OleDbDataReader; closing it closes its connection too.
		/// </summary>
		public abstract object ExecSQL(string sql);

		/// <summary>
		/// Opens a connection, runs the statement and closes it; a failure is thrown.
		/// </summary>
		public abstract void ExecSQLNoRec(string sql);

		/// <summary>
		/// Returns an OleDbDataAdapter on a connection that Fill opens.
		/// </summary>
		public abstract object getSQLDataAdapter(string sql);
	}

	public class OLEDBHandler : DBHandler
	{
		private readonly string connectionString;

		public OLEDBHandler(string connectionString)
		{
			this.connectionString = connectionString;
		}

		public override object ExecSQL(string sql)
		{
			OleDbConnection connection = new OleDbConnection(connectionString);
			connection.Open();
			try
			{
				return new OleDbCommand(sql, connection).ExecuteReader(true);
			}
			catch
			{
				connection.Close();
				throw;
			}
		}

		public override void ExecSQLNoRec(string sql)
		{
			OleDbConnection connection = new OleDbConnection(connectionString);
			connection.Open();
			try
			{
				new OleDbCommand(sql, connection).ExecuteNonQuery();
			}
			finally
			{
				connection.Close();
			}
		}

		public override object getSQLDataAdapter(string sql)
		{
			return new OleDbDataAdapter(new OleDbCommand(sql, new OleDbConnection(connectionString)));
		}
	}
}
