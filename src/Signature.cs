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
		private string SignatureNote;
		private bool IsAppend;

		public string SignatureText
		{
			get{return SignatureNote;}
			set{SignatureNote=value;}
		}

		public bool Append
		{
			get{return IsAppend;}
			set{IsAppend=value;}
		}

		public Signature()
		{
			DBHandler Dbh = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			DataSet myDataSet = new DataSet();
			try
			{
				OleDbDataAdapter myadapter=(OleDbDataAdapter)Dbh.getSQLDataAdapter("Select * from T_Signature");

				myadapter.Fill(myDataSet,"Signature");

				if(myDataSet.Tables[0].Rows.Count>=1)
				{
					SignatureNote=myDataSet.Tables[0].Rows[0]["SignatureNote"].ToString();
					Append=Convert.ToBoolean(myDataSet.Tables[0].Rows[0]["isAppend"]);
				}
			}
			catch(Exception)
			{
				return;
			}
			finally
			{
				Dbh=null;
				myDataSet=null;
			}
		}

		public void Save()
		{
			string sql="";
			DBHandler Dbh = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			if(SignatureNote.Length>50)
				SignatureNote=SignatureNote.Substring(0,50);
			try
			{
				
				sql="Select * from T_Signature";	
				OleDbDataReader myReader=(OleDbDataReader)Dbh.ExecSQL(sql);
				if(myReader.Read())
				{
					sql="Update  T_Signature Set SignatureNote=?,";

					if(IsAppend)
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

					if(IsAppend)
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

				Dbh=null;
			}
		}

		private void ExecSQLWithNote(string sql)
		{
			OleDbConnection connection = new OleDbConnection(DatabaseManager.Instance.ConnectionString);
			connection.Open();
			try
			{
				OleDbCommand cmd = new OleDbCommand(sql, connection);
				cmd.Parameters.AddWithValue("@SignatureNote", SignatureNote);
				cmd.ExecuteNonQuery();
			}
			finally
			{
				connection.Close();
			}
		}
	}
}
