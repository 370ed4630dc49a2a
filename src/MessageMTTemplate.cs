/*
 * Stores reusable message templates (name, sender and text) in T_MESSAGE_MT_TEMPLATE.
 * LoadAllForSelection fills only ID and name for pick lists, while LoadByID fills a template
 * completely. Save inserts when ID is 0 and updates otherwise, and Delete removes the row by ID.
 * Every method opens and closes its own OleDb connection.
 */
namespace Melbevik.SmsPress
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.OleDb;

	public class MessageMTTemplate
	{
		/// <summary>
		/// 0 means not yet stored; Save replaces it with the new row's identity after inserting.
		/// </summary>
		private int id;
		private string name;
		private Originator originator;
		private Content content;

		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				// A null value throws from Trim. A blank name throws
				// MessageMTTemplateNameZeroLengthException and keeps the old name.
				value = value.Trim();
				// Validate
				if(value.Length == 0)
				{
					throw new MessageMTTemplateNameZeroLengthException();
				}

				name = value;
			}
		}

		public Originator Originator
		{
			get
			{
				return originator;
			}
			set
			{
				originator = value;
			}
		}

		public Content Content
		{
			get
			{
				return content;
			}
			set
			{
				content = value;
			}
		}
		
		public static bool MessageTemplatesExist
		{
			get
			{
				// Each read runs a COUNT query.
				return (GetMessageTemplateCount() > 0) ? true : false;
			}
		}

		public MessageMTTemplate()
		{
		}

		/// <summary>
		/// Needs Originator and Content set. Templates from LoadAllForSelection have neither, so
		/// Save on them fails into the catch below.
		/// </summary>
		public void Save()
		{
			try
			{
				OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
				OleDbCommand dbCmd = new OleDbCommand();
				dbCmd.Connection = dbConn;
				dbConn.Open();
				string strSQL;
				
				if(ID != 0)
				{
					//UPDATE
					strSQL = "";
					strSQL += "UPDATE T_MESSAGE_MT_TEMPLATE SET ";
					strSQL += "NAME = @Name, ";
					strSQL += "ORIGINATOR = @Originator, ";
					strSQL += "CONTENT = @Content, ";
					strSQL += "MODIFIED = @Modified ";
					strSQL += "WHERE ID = @ID";

					dbCmd.CommandText = strSQL;
					dbCmd.CommandType = CommandType.Text;

					// OleDb binds parameters by position, not by name, so they are added in the
					// same order as the placeholders in the SQL. The declared sizes are 15 for the
					// name and 16 for the sender.
					dbCmd.Parameters.Add(new OleDbParameter("@Name", OleDbType.VarWChar, 15));
					dbCmd.Parameters["@Name"].Value = Name;
	
					dbCmd.Parameters.Add(new OleDbParameter("@Originator", OleDbType.VarWChar, 16));
					dbCmd.Parameters["@Originator"].Value = this.Originator.Text;

					dbCmd.Parameters.Add(new OleDbParameter("@Content", OleDbType.LongVarWChar));
					// Empty content is saved as a single space instead.
					if(this.Content.Text.Length > 0)
					{
						dbCmd.Parameters["@Content"].Value = this.Content.Text;
					}
					else
					{
						dbCmd.Parameters["@Content"].Value = " ";
					}

					// Only updates stamp MODIFIED; the insert does not set it.
					dbCmd.Parameters.Add(new OleDbParameter("@Modified", OleDbType.Date));
					dbCmd.Parameters["@Modified"].Value = DateTime.Now;
					
					dbCmd.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer, 4));
					dbCmd.Parameters["@ID"].Value = ID;
					
					dbCmd.ExecuteNonQuery();
				}
				else
				{
					//INSERT
					strSQL = "";
					strSQL += "INSERT INTO T_MESSAGE_MT_TEMPLATE ";
					strSQL += "(NAME, ORIGINATOR, CONTENT) ";
					strSQL += "VALUES ";
					strSQL += "(@Name, @Originator, @Content)";

					dbCmd.CommandText = strSQL;
					dbCmd.CommandType = CommandType.Text;

					// Same positional order as the update, without MODIFIED and ID.
					dbCmd.Parameters.Add(new OleDbParameter("@Name", OleDbType.VarWChar, 15));
					dbCmd.Parameters["@Name"].Value = Name;
	
					dbCmd.Parameters.Add(new OleDbParameter("@Originator", OleDbType.VarWChar, 16));
					dbCmd.Parameters["@Originator"].Value = this.Originator.Text;

					dbCmd.Parameters.Add(new OleDbParameter("@Content", OleDbType.LongVarWChar));
					if(this.Content.Text.Length > 0)
					{
						dbCmd.Parameters["@Content"].Value = this.Content.Text;
					}
					else
					{
						dbCmd.Parameters["@Content"].Value = " ";
					}
					
					dbCmd.ExecuteNonQuery();

					// Retrieve the ID of the newly created row
					strSQL = "SELECT @@IDENTITY";             
					dbCmd.CommandText = strSQL;
					dbCmd.Parameters.Clear();            
					// @@IDENTITY is read on the same open connection right after the insert, so it
					// yields the ID just generated. The parameters are cleared first because this
					// query takes none, and the cast needs the value to be an Int32.
					ID = (int)dbCmd.ExecuteScalar();
				}
				
				dbConn.Close();
			}
			catch(Exception exception)
			{
				// Any error is shown through App.Instance.UserError and not rethrown.
				string message = "Template save error.";
				if(exception.Message.Length > 0)
				{
					message += "Details: " + exception.Message;
				}
				App.Instance.UserError(null, message);
			}
		}

		/// <summary>
		/// Deleting an ID with no matching row, including 0, removes nothing and raises no error.
		/// </summary>
		public void Delete()
		{
			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand dbCmd = new OleDbCommand();
			dbCmd.Connection = dbConn;
			dbConn.Open();
			string strSQL;
			
			strSQL = "DELETE FROM T_MESSAGE_MT_TEMPLATE WHERE ID = @ID";
			
			dbCmd.CommandText = strSQL;
			dbCmd.CommandType = CommandType.Text;

			dbCmd.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer, 4));
			dbCmd.Parameters["@ID"].Value = ID;

			dbCmd.ExecuteNonQuery();
			dbConn.Close();
		}

		private static int GetMessageTemplateCount()
		{
			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand dbCmd = new OleDbCommand();
			dbCmd.Connection = dbConn;
			dbConn.Open();
			string strSQL;
			
			strSQL = "SELECT COUNT(*) FROM T_MESSAGE_MT_TEMPLATE";
			
			dbCmd.CommandText = strSQL;
			dbCmd.CommandType = CommandType.Text;

			// Unboxing requires COUNT(*) to come back as an Int32.
			int count = (int)dbCmd.ExecuteScalar();

			dbConn.Close();

			return count;
		}

		/// <summary>
		/// Fills only ID and Name, ordered by name; Originator and Content stay null. Name goes
		/// through its setter, so a blank stored name throws here.
		/// </summary>
		public static ArrayList LoadAllForSelection()
		{
			ArrayList messageMTTemplateList = new ArrayList();
			string strSQL = "";
			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand dbCmd = new OleDbCommand();
			dbCmd.Connection = dbConn;
			dbConn.Open();
			
			strSQL += "SELECT ID, NAME FROM T_MESSAGE_MT_TEMPLATE ";
			strSQL += "ORDER BY NAME ASC";
			
			dbCmd.CommandText = strSQL;
			dbCmd.CommandType = CommandType.Text;

			OleDbDataReader dbReader = dbCmd.ExecuteReader();
			
			while(dbReader.Read())
			{
				MessageMTTemplate messageMTTemplate = new MessageMTTemplate();
				messageMTTemplate.ID = dbReader.GetInt32(0);
				messageMTTemplate.Name = dbReader.GetString(1);
				messageMTTemplateList.Add(messageMTTemplate);
			}

			dbReader.Close();
			dbConn.Close();
			
			return messageMTTemplateList;
		}

		public static MessageMTTemplate LoadByID(int id)
		{
			// Stays null when no row has this ID.
			MessageMTTemplate messageMTTemplate = null;
			string strSQL = "";
			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand dbCmd = new OleDbCommand();
			dbCmd.Connection = dbConn;
			dbConn.Open();
			string strWHERE = "";
			 
			
			strSQL += "SELECT ID, NAME, ORIGINATOR, CONTENT FROM T_MESSAGE_MT_TEMPLATE ";

			strWHERE += "WHERE ID = @ID";
			strSQL += strWHERE;

			dbCmd.CommandText = strSQL;
			dbCmd.CommandType = CommandType.Text;

			dbCmd.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer, 4));
			dbCmd.Parameters["@ID"].Value = id;
			
			OleDbDataReader dbReader = dbCmd.ExecuteReader();
			
			if(dbReader.Read())
			{
				messageMTTemplate = new MessageMTTemplate();
				messageMTTemplate.ID = dbReader.GetInt32(0);
				messageMTTemplate.Name = dbReader.GetString(1);
				messageMTTemplate.Originator = new Originator(dbReader.GetString(2));
				messageMTTemplate.Content = new Content(dbReader.GetString(3));
			}

			dbReader.Close();
			dbConn.Close();
			
			return messageMTTemplate;
		}
	}
}
