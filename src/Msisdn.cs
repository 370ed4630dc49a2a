/*
 * Validates mobile numbers as international digit strings and checks whether a non-deleted contact
 * already uses a number.
 */
namespace Melbevik.SmsPress
{
	using System;
	using System.Data.OleDb;
	using System.Text.RegularExpressions;

	public class Msisdn
	{
		public static readonly int MinLength = 7;
		public static readonly int MaxLength = 15;
		private const string MatchRegEx = "^[0-9]+$";
  
		private string text;

		public string Text
		{
			get
			{			
				return text;
			}
			set
			{
				// Stored trimmed, with any leading plus kept. A validation failure throws and
				// leaves the old value.
				value = value.Trim();
				Validate(value);
				text = value;
			}
		}

		public Msisdn(string text)
		{
			Text = text;
		}

		/// <summary>
		/// Format is checked before length. "+447700900123" passes with 12 digits, "0770 090" fails
		/// on the space, and an empty string fails format as well.
		/// </summary>
		public static void Validate(string text)
		{
			string Reg=@"^\+";
			// Strips one leading plus so a number like +447700900123 is checked as digits only.
			text = Regex.Replace(text, Reg, "");
			// Match regular expression
			Match m = Regex.Match(text, MatchRegEx);
			// Format is invalid
			if (! m.Success)
			{
				throw new MsisdnFormatException();
			}
			// Length is invalid
			if(text.Length < MinLength || text.Length > MaxLength)
			{
				throw new MsisdnLengthException();
			}
		}
       public static bool IsExist(string Msisdn,int ContactID)
		{
			string strSQL = "";
			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand dbCmd = new OleDbCommand();
			dbCmd.Connection = dbConn;
			dbConn.Open();

			
			strSQL = "Select * From T_Contact Where Deleted=0 and MSISDN=@Msisdn";
			// A non-zero ContactID leaves that contact out of the search; 0 searches every
			// non-deleted contact.
			if(ContactID!=0)
			{
				strSQL = strSQL +" and Id <>"+ContactID.ToString();
			}

			dbCmd.CommandText= strSQL;
			dbCmd.Parameters.Add(new OleDbParameter("@Msisdn", OleDbType.VarWChar));
			dbCmd.Parameters["@Msisdn"].Value = Msisdn.Trim();
            OleDbDataReader dbReader= dbCmd.ExecuteReader();
			
			// The match is on the exact stored string, so "+44…" and "44…" count as different
			// numbers.
			bool exists = dbReader.Read();
			dbReader.Close();
			dbConn.Close();
			return exists;
		}
	}
}
