/*
 * Folder whose documents are rows of T_MESSAGE_MT; FolderManager uses it for drafts, outbox, sent
 * and custom folders, and it is the base of the deleted-items folder. LoadDocuments clears the
 * list view and adds four columns, then reads the folder's messages by creation date. For each
 * message it runs two more queries on the same open connection to attach contact and group
 * recipients, then adds the message to the view.
 */
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections;

namespace Melbevik.SmsPress
{
	public class MessageMTFolder : Folder
	{
		public MessageMTFolder(int id, Folder.FolderType type, int parentID, string name)
			: base(id, type, parentID, name)
		{
		}

		public override void LoadDocuments(ListView listView)
		{
			// clear listView resources
			listView.BeginUpdate();
			// Clear removes the columns as well as the items, which is why the headers are added
			// again straight after.
			listView.Clear();

			AddListViewColumnHeaders(listView);

			// get MessageMT data
			OleDbConnection	dbConnection = DatabaseManager.Instance.CreateOleDbConnection();
			dbConnection.Open();

            string strQuery = @"";
            strQuery = strQuery + @"SELECT * FROM T_MESSAGE_MT WHERE F_FOLDER_ID=? ";
            strQuery = strQuery + @"ORDER BY CREATED ASC";

			OleDbCommand dbCommand = new OleDbCommand(strQuery, dbConnection);
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add(new OleDbParameter("@FolderID", OleDbType.Integer));
			dbCommand.Parameters["@FolderID"].Value = this.ID;
			OleDbDataReader dataReader = dbCommand.ExecuteReader();

			// All messages are read and the reader closed before recipients are fetched, because
			// the recipient queries reuse this connection and need the first reader closed.
			ArrayList docList = new ArrayList();
			while (dataReader.Read())
			{
				MessageMTDocument doc = new MessageMTDocument(this, dataReader);
				docList.Add(doc);
			}
			dataReader.Close();

			// update document with recipients
			foreach (MessageMTDocument doc in docList)
			{
				string query = "";

				// core contacts
				query = query + "SELECT * FROM T_CONTACT c ";
				query = query + "INNER JOIN T_MESSAGE_MT_RECIPIENT mr " +
                    "ON mr.F_RECIPIENT_ID = c.ID ";
				query = query + "WHERE mr.F_MESSAGE_MT_ID = ? ";
                // Type 1 recipient rows point at T_CONTACT IDs and type 2 rows below point at
                // T_Group IDs, so the same F_RECIPIENT_ID column is joined to two tables.
                query = query + " and mr.F_Recipient_Type_iD=1 ORDER BY c.FIRST_NAME ASC";


				dbCommand = new OleDbCommand(query, dbConnection);
				dbCommand.CommandType = CommandType.Text;
				dbCommand.Parameters.Add(new OleDbParameter("@MessageMTID", OleDbType.Integer));
				dbCommand.Parameters["@MessageMTID"].Value = doc.ID;
				dataReader = dbCommand.ExecuteReader();

				while (dataReader.Read())
				{
					ContactRecipient recipient = new ContactRecipient(dataReader);
					doc.Recipients.Add(recipient);
				}
				dataReader.Close();

                // Only the three group columns are selected; group recipients are appended after
                // all contact recipients, so they follow them in doc.Recipients.
                query = "SELECT c.Group_id,c.ParentGroup_Id,c.GroupName FROM T_Group c ";
				query = query + "INNER JOIN T_MESSAGE_MT_RECIPIENT mr " +
                    "ON mr.F_RECIPIENT_ID = c.Group_ID ";
				query = query + "WHERE mr.F_MESSAGE_MT_ID = ? ";
                query = query + "and mr.F_Recipient_Type_iD=2 ORDER BY c.GroupName ASC";

				dbCommand = new OleDbCommand(query, dbConnection);
				dbCommand.CommandType = CommandType.Text;
				dbCommand.Parameters.Add(new OleDbParameter("@MessageMTID", OleDbType.Integer));
				dbCommand.Parameters["@MessageMTID"].Value = doc.ID;
				dataReader = dbCommand.ExecuteReader();

				while (dataReader.Read())
				{
					DistributionRecipient recipient = new DistributionRecipient(dataReader);
					doc.Recipients.Add(recipient);
				}
				dataReader.Close();

				// add to listView to show
				doc.AddToListView(listView);
			}

			// cleanup
			dbConnection.Close();

			// end update
			listView.EndUpdate();

			// update document count
            OnFolderDocumentCountChanged(listView);
		}

		/// <summary>
		/// Factory hook from Folder; LoadDocuments calls the same constructor directly rather than
		/// going through this method.
		/// </summary>
		protected override Document CreateDocument(OleDbDataReader dataReader)
		{
			return new MessageMTDocument(this, dataReader);
		}

		protected override void AddListViewColumnHeaders(ListView listView)
		{
			listView.Columns.Add("From", 100, HorizontalAlignment.Left);
			listView.Columns.Add("To", 100, HorizontalAlignment.Left);
			listView.Columns.Add("Sent", 132, HorizontalAlignment.Left);
			listView.Columns.Add("Status", 100, HorizontalAlignment.Left);
		}
	}
}
