/*
 * Loads and saves a signature stored as the first row of the T_Signature table: the note text and
 * its isAppend flag. The constructor reads that row. Save updates the row, or inserts one when the
 * table is empty, and passes the note as a query parameter through ExecSQLWithNote.
 */
using System;
using oLib.DBLibrary;
using System.Data;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for Signature.
	/// </summary>
	public class Signature
	{
		private string signatureNote;
		private bool isAppend;

		public string SignatureText
		{
			get{return signatureNote;}
			set{signatureNote=value;}
		}

		public bool Append
		{
			get{return isAppend;}
			set{isAppend=value;}
		}

		public Signature()
		{
			DBHandler dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			DataSet myDataSet = new DataSet();
			try
			{
				OleDbDataAdapter adapter=(OleDbDataAdapter)dbHandler.getSQLDataAdapter("Select * from T_Signature");

				adapter.Fill(myDataSet,"Signature");

				if(myDataSet.Tables[0].Rows.Count>=1)
				{
					signatureNote=myDataSet.Tables[0].Rows[0]["SignatureNote"].ToString();
					Append=Convert.ToBoolean(myDataSet.Tables[0].Rows[0]["isAppend"]);
				}
			}
			catch(Exception)
			{
				return;
			}
			finally
			{
				dbHandler=null;
				myDataSet=null;
			}
		}

		public void Save()
		{
			string sql="";
			DBHandler dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			// Notes longer than 50 characters are cut, so a 60-character note is stored as its
			// first 50.
			if(signatureNote.Length>50)
				signatureNote=signatureNote.Substring(0,50);
			try
			{
				
				sql="Select * from T_Signature";	
				OleDbDataReader myReader=(OleDbDataReader)dbHandler.ExecSQL(sql);
				// If any row exists, an UPDATE with no WHERE clause rewrites every row. An empty
				// table gets an INSERT instead.
				if(myReader.Read())
				{
					sql="Update  T_Signature Set SignatureNote=?,";

					if(isAppend)
						sql+=" isAppend=1";
					else
						sql+=" isAppend=0";
					myReader.Close();
					ExecSQLWithNote(sql);
				}
				else
				{

					sql="Insert Into T_Signature(SignatureNote,IsAppend) values(";
					sql=sql+"?,";

					if(isAppend)
						sql+="1)";
					else
						sql+="0)";
					myReader.Close();
					ExecSQLWithNote(sql);
				}
			}
			catch(Exception)
			{
				return;
			}
			finally
			{

				dbHandler=null;
			}
		}

		private void ExecSQLWithNote(string sql)
		{
			OleDbConnection connection = new OleDbConnection(DatabaseManager.Instance.ConnectionString);
			connection.Open();
			try
			{
				OleDbCommand cmd = new OleDbCommand(sql, connection);
				// OleDb binds parameters by position, so this value fills the single ? placeholder
				// whatever its name.
				cmd.Parameters.AddWithValue("@SignatureNote", signatureNote);
				cmd.ExecuteNonQuery();
			}
			finally
			{
				connection.Close();
			}
		}
	}
}
