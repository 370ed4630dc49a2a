/*
 * Represents one T_CONTACT row as a recipient: it loads from a data reader, shows itself by name
 * or number, and writes itself back. Save updates the row when ID is non-zero. Otherwise it
 * inserts a row and reads the new identity on the same open connection. Delete flags the row as
 * deleted and removes the contact's rows in T_GroupContacts. Text values pass through
 * AddTextFieldParamToCommand, so blank fields are stored as NULL.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for ContactRecipient.
	/// </summary>
	public class ContactRecipient : Recipient
	{
		#region Fields

		private string firstName;
		private string lastName;
		private string nickName;
		private Msisdn msisdn;
		private string email;
		private string notes;
		private string company;
		private string customField1;
		private string customField2;
		private string customField3;
		private string customField4;
		private string customField5;

        private Boolean isManual = false;

        public Boolean IsManual
        {
            get { return isManual; }
            set { isManual = value; }
        }
		public string FirstName
		{
			get {return firstName;}
			set {firstName = value;}
		}

		public string LastName
		{
			get {return lastName;}
			set {lastName = value;}
		}

		public string NickName
		{
			get {return nickName;}
			set {nickName = value;}
		}

		public Msisdn Msisdn
		{
			get {return msisdn;}
			set {msisdn = value;}
		}

		public string Email
		{
			get {return email;}
			set {email = value;}
		}
		public string Company
		{
			get {return company;}
			set {company = value;}
		}

		public string Notes
		{
			get {return notes;}
			set {notes = value;}
		}

		public string CustomField1
		{
			get {return customField1;}
			set {customField1 = value;}
		}

		public string CustomField2
		{
			get {return customField2;}
			set {customField2 = value;}
		}

		public string CustomField3
		{
			get {return customField3;}
			set {customField3 = value;}
		}

		public string CustomField4
		{
			get {return customField4;}
			set {customField4 = value;}
		}

		public string CustomField5
		{
			get {return customField5;}
			set {customField5 = value;}
		}

		#endregion
		
		#region Constructors
		
		public ContactRecipient() : base()
		{

		}

		/// <summary>
		/// Takes the ID from column 0, so the query's first column must be the contact id. The
		/// other columns are looked up by name, and GetOrdinal throws if a named column is missing
		/// from the result.
		/// </summary>
		public ContactRecipient(OleDbDataReader dataReader) : base()
		{
			this.ID = dataReader.GetInt32(0);
			this.firstName = GetTextFieldFromDataReader(dataReader, "First_name");
			this.lastName = GetTextFieldFromDataReader(dataReader, "last_name");
			this.nickName = GetTextFieldFromDataReader(dataReader, "nick_name");
			// The number is wrapped in a Msisdn object. GetDisplayText, Save and the list row read
			// it back through Msisdn.Text.
			this.msisdn = new Msisdn(GetTextFieldFromDataReader(dataReader, "msisdn"));
			this.email = GetTextFieldFromDataReader(dataReader, "email");
			this.notes = GetTextFieldFromDataReader(dataReader, "notes");
			this.company = GetTextFieldFromDataReader(dataReader, "company");
			this.customField1 = GetTextFieldFromDataReader(dataReader, "CUSTOM_FIELD_1");
			this.customField2 = GetTextFieldFromDataReader(dataReader, "CUSTOM_FIELD_2");
			this.customField3 = GetTextFieldFromDataReader(dataReader, "CUSTOM_FIELD_3");
			this.customField4 = GetTextFieldFromDataReader(dataReader, "CUSTOM_FIELD_4");
			this.customField5 = GetTextFieldFromDataReader(dataReader, "CUSTOM_FIELD_5");
            this.isManual = (bool)dataReader.GetValue(dataReader.GetOrdinal("Deleted"));
		}
		#endregion

		public override Recipient.RecipientType GetRecipientType() 
		{
			return Recipient.RecipientType.Contact;
		}

		/// <summary>
		/// Joins the first and last names with a space. When both are null or blank the result
		/// trims to empty, so the Msisdn text is used instead. Example: FirstName "Ann" and
		/// LastName null give "Ann ".
		/// </summary>
		public override string GetDisplayText()
		{
			string retVal = this.FirstName + " " + this.LastName;
			if (retVal.Trim().Length == 0)
			{
				retVal = this.Msisdn.Text;
			}
			return retVal;
		}

		protected override void CreateListViewItem()
		{
			// Supplies the list row type that shows the contact's name, nickname, number and
			// custom fields.
			base.ListViewItem = new ContactRecipientListViewItem(this);
		}

		/// <summary>
		/// OLE DB binds these placeholders by position, not by name, so the parameters are added in
		/// the order their placeholders appear in each statement. The update lists Msisdn seventh
		/// and the insert lists it fourth, and each parameter sequence follows its own statement.
		/// Reordering either SQL text without its parameter calls puts values in the wrong columns.
		/// </summary>
		public override void Save()
		{
			string strSql;
			OleDbConnection cn;
			OleDbCommand cmd;
			
			cn = DatabaseManager.Instance.CreateOleDbConnection();
			cmd = new OleDbCommand();
			cmd.Connection = cn;
			cn.Open();
            // A zero ID means the contact has not been stored yet.
            if(ID!=0)
            {
				strSql = "";
				strSql += "UPDATE T_CONTACT SET ";
				strSql += "FIRST_NAME = @FirstName, ";
				strSql += "LAST_NAME = @LastName, ";
				strSql += "NICK_NAME = @NickName, ";
				strSql += "Email = @Email, ";
				strSql += "Company= @Company, ";
				strSql += "Notes = @Notes, ";
				strSql += "MSISDN = @Msisdn, ";
				strSql += "CUSTOM_FIELD_1 = @CustomField1, ";
				strSql += "CUSTOM_FIELD_2 = @CustomField2, ";
				strSql += "CUSTOM_FIELD_3 = @CustomField3, ";
				strSql += "CUSTOM_FIELD_4 = @CustomField4, ";
				strSql += "CUSTOM_FIELD_5 = @CustomField5 ";
				strSql += "WHERE ID = " + ID;				
				
				cmd.CommandText = strSql;
				cmd.CommandType = System.Data.CommandType.Text;
				AddTextFieldParamToCommand(cmd, "@FirstName", this.FirstName);
				AddTextFieldParamToCommand(cmd, "@LastName", this.LastName);
				AddTextFieldParamToCommand(cmd, "@NickName", this.NickName);
				AddTextFieldParamToCommand(cmd, "@Email", this.email);
				AddTextFieldParamToCommand(cmd, "@Company", this.company);
				AddTextFieldParamToCommand(cmd, "@Notes", this.notes);
				AddTextFieldParamToCommand(cmd, "@Msisdn", this.Msisdn.Text);
				AddTextFieldParamToCommand(cmd, "@CustomField1", this.CustomField1);
				AddTextFieldParamToCommand(cmd, "@CustomField2", this.CustomField2);
				AddTextFieldParamToCommand(cmd, "@CustomField3", this.CustomField3);
				AddTextFieldParamToCommand(cmd, "@CustomField4", this.CustomField4);
				AddTextFieldParamToCommand(cmd, "@CustomField5", this.CustomField5);			
				cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@ID",System.Data.OleDb.OleDbType.Integer));
                cmd.Parameters["@ID"].Value = this.ID;
				cmd.ExecuteNonQuery();
			}
			else
			{
				strSql = "";
				strSql += "INSERT INTO T_CONTACT ";
				strSql += "(";
				strSql += "FIRST_NAME, LAST_NAME, NICK_NAME, MSISDN, Email,Company,Notes,";
				strSql += "CUSTOM_FIELD_1, CUSTOM_FIELD_2, CUSTOM_FIELD_3, CUSTOM_FIELD_4, CUSTOM_FIELD_5";
				strSql += ") ";
				strSql += "VALUES ";
				strSql += "(";
				strSql += "@FirstName, ";
				strSql += "@LastName, ";
				strSql += "@NickName, ";
				strSql += "@Msisdn, ";
				strSql += "@Email, ";
				strSql += "@Company, ";
				strSql += "@Notes, ";
				strSql += "@CustomField1, ";
				strSql += "@CustomField2, ";
				strSql += "@CustomField3, ";
				strSql += "@CustomField4, ";
				strSql += "@CustomField5";
				strSql += ")";

				cmd.CommandText = strSql;
				cmd.CommandType = System.Data.CommandType.Text;
				AddTextFieldParamToCommand(cmd, "@FirstName", this.FirstName);
				AddTextFieldParamToCommand(cmd, "@LastName", this.LastName);
				AddTextFieldParamToCommand(cmd, "@NickName", this.NickName);
				AddTextFieldParamToCommand(cmd, "@Msisdn", this.Msisdn.Text);
				AddTextFieldParamToCommand(cmd, "@Email", this.email);
				AddTextFieldParamToCommand(cmd, "@Company", this.company);
				AddTextFieldParamToCommand(cmd, "@Notes", this.notes);				
				AddTextFieldParamToCommand(cmd, "@CustomField1", this.CustomField1);
				AddTextFieldParamToCommand(cmd, "@CustomField2", this.CustomField2);
				AddTextFieldParamToCommand(cmd, "@CustomField3", this.CustomField3);
				AddTextFieldParamToCommand(cmd, "@CustomField4", this.CustomField4);
				AddTextFieldParamToCommand(cmd, "@CustomField5", this.CustomField5);			
				cmd.ExecuteNonQuery();
				// @@IDENTITY is read on the same connection right after the insert, so it returns
				// this row's new id. The object takes that id, so a later Save updates the row
				// instead of inserting another.
				cmd.CommandText = "SELECT @@IDENTITY";
				OleDbDataReader dr = cmd.ExecuteReader();
				if(dr.Read())
				{
					this.ID = dr.GetInt32(0);
				}
			}
		   cn.Close();
		}

		/// <summary>
		/// Does nothing for an unsaved contact (ID 0 or less). The contact row is only flagged
		/// DELETED=1 and stays in T_CONTACT. Its links in T_GroupContacts are removed outright, so
		/// it drops out of every group.
		/// </summary>
		public override void Delete()
		{
			if(this.ID > 0)
			{
				OleDbConnection cn = DatabaseManager.Instance.CreateOleDbConnection();
				cn.Open();
				
				string strPrepSql = "UPDATE T_CONTACT SET DELETED=1 WHERE ID = @ID";
				OleDbCommand cmd = new OleDbCommand(strPrepSql,cn);
				cmd.CommandType = System.Data.CommandType.Text;
				cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@ID",System.Data.OleDb.OleDbType.Integer));
				cmd.Parameters["@ID"].Value = this.ID;
				cmd.ExecuteNonQuery();

                strPrepSql = "delete from T_GroupContacts Where Contact_ID = @ID";
                cmd = new OleDbCommand(strPrepSql, cn);
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@ID", System.Data.OleDb.OleDbType.Integer));
                cmd.Parameters["@ID"].Value = this.ID;
                cmd.ExecuteNonQuery();
                cn.Close();
			}
		}

		#region Protected Methods

		/// <summary>
		/// Each text parameter is declared as VarWChar. Null, empty or whitespace-only text is
		/// stored as NULL, not as an empty string.
		/// </summary>
		private void AddTextFieldParamToCommand(OleDbCommand command, string paramName, string textField)
		{
			command.Parameters.Add(new System.Data.OleDb.OleDbParameter(paramName, System.Data.OleDb.OleDbType.VarWChar));
			if(textField != null && textField.Trim().Length > 0)
			{
				command.Parameters[paramName].Value = textField;
				return;
			}
			command.Parameters[paramName].Value = System.DBNull.Value;
		}

		private string GetTextFieldFromDataReader(OleDbDataReader dataReader, string fieldname)
		{
            
			if (!System.Convert.IsDBNull(dataReader.GetValue(dataReader.GetOrdinal(fieldname)).ToString()))
			{
				return dataReader.GetValue(dataReader.GetOrdinal(fieldname)).ToString();
			}
			else
			{
				return null;
			}
		}
		#endregion
	}
}
