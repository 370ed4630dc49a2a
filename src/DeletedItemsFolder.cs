/*
 * Deleted-items folder, where a delete removes messages for good instead of moving them again.
 * DeleteDocuments passes selected documents to the base class's confirmed permanent delete. Empty
 * asks the user, then reads every message ID in this folder, deletes each message's recipient
 * rows, and then deletes the messages. It clears the list view only if this folder's node is
 * selected. Both methods report the new document count to the form when this folder is the one
 * shown.
 */
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for DeletedItemsFolder.
	/// </summary>
	public class DeletedItemsFolder : MessageMTFolder
	{
		#region constructor
		public DeletedItemsFolder(int id, FolderType type, int parentID, string name)
			: base(id, type, parentID, name)
		{
		}
		#endregion

		#region database methods
		// override that sends documents to folders
		public override bool DeleteDocuments(ListView listView, ArrayList docList)
		{
			// The check is on the list view's selection rather than on docList, so with nothing
			// selected it returns true without asking and deletes nothing.
			bool success;

			// permanent delete confirmed in permanent delete of folder
			if (listView.SelectedItems.Count > 0)
			{
				success = PermanentlyDeleteDocuments(listView, docList);
			}
			else
			{
				success = true;
			}

            OnFolderDocumentCountChanged(listView);
            return success;
		}

		/// <summary>
		/// Recipient rows are deleted first, keyed by message IDs gathered up front, because once
		/// the T_MESSAGE_MT rows are gone their IDs can no longer be found by folder.
		/// </summary>
		public void Empty(ListView listView)
		{
            DialogResult result;
            result = App.Instance.UserYesNo(App.Instance.SmsPressForm, "Are you sure you want to permanently delete\nall items in the Deleted Items folder?");

            if (result == DialogResult.Yes)
            {
				OleDbConnection dbConnection;
				OleDbCommand dbCommand;
				string query;
				OleDbDataReader dataReader;
				ArrayList msgMTIds;

				dbConnection = DatabaseManager.Instance.CreateOleDbConnection();
				dbCommand = new OleDbCommand();
				dbCommand.Connection = dbConnection;

				dbConnection.Open();

				query = @"SELECT ID FROM T_MESSAGE_MT WHERE F_FOLDER_ID = @FolderID";
				dbCommand.CommandText = query;
				dbCommand.CommandType = CommandType.Text;
				dbCommand.Parameters.Add(new OleDbParameter(
					"@FolderID", OleDbType.Integer));
				dbCommand.Parameters["@FolderID"].Value = ID;
				// IDs are copied into a list and the reader is closed before any delete runs,
				// since the same command and connection are reused for every delete that follows.
				dataReader = dbCommand.ExecuteReader();
				msgMTIds = new ArrayList();
				while (dataReader.Read())
				{
					msgMTIds.Add(dataReader.GetValue(0));
				}
				dataReader.Close();

				// remove all recipients.. heap of queries but it's the type we've been given
				foreach (int id in msgMTIds)
				{
					// Parameters are cleared on each pass so only one @MessageMTID is bound; a
					// folder holding three messages runs three separate DELETE statements here.
					dbCommand.Parameters.Clear();
					dbCommand.CommandText = @"DELETE FROM T_MESSAGE_MT_RECIPIENT WHERE F_MESSAGE_MT_ID = @MessageMTID";
					dbCommand.Parameters.Add(new OleDbParameter(
						"@MessageMTID", OleDbType.Integer));
					dbCommand.Parameters["@MessageMTID"].Value = id;
					dbCommand.ExecuteNonQuery();
				}

				// remove from deleted list
				dbCommand.Parameters.Clear();
				dbCommand.CommandText = @"DELETE FROM T_MESSAGE_MT WHERE F_FOLDER_ID = @FolderID";
				dbCommand.Parameters.Add(new OleDbParameter(
					"@FolderID", OleDbType.Integer));
				dbCommand.Parameters["@FolderID"].Value = ID;
				dbCommand.ExecuteNonQuery();

				dbConnection.Close();

				// remove from listView
				if (Node.IsSelected)
				{
					// The list view is touched only when it is showing this folder; otherwise it
					// holds another folder's items and is left as is.
					listView.BeginUpdate();
					listView.Items.Clear();
					listView.EndUpdate();
                    OnFolderDocumentCountChanged(listView);
				}
			}

		}
		#endregion

	}
}
