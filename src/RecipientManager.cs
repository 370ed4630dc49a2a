/*
 * Drives the recipients ListView: it builds the column headers, loads contacts from the database
 * with a generated SELECT, and adds, updates, removes or deletes recipients while keeping an item
 * selected. Each Recipient draws and removes its own list item and persists itself through Save
 * and Delete. This class only orders those calls and wraps them in BeginUpdate/EndUpdate so the
 * list is not repainted once per item. Use the two-argument constructor for list work, because
 * every list method dereferences recipientsListView.
 */
using System;
using System.Windows.Forms;
using oLib.DBLibrary;
using System.Data;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for RecipientManager.
	/// </summary>
	public class RecipientManager
	{
		private Form ownerForm;
		private ListView recipientsListView;

		#region Public Methods

		public RecipientManager(Form parentForm)
		{
			this.ownerForm = parentForm;
		}

		public RecipientManager(Form parentForm, ListView recipientsListView)
		{
			this.ownerForm = parentForm;
			this.recipientsListView = recipientsListView;
		}

		/// <summary>
		/// Adds the column headers for the fields: Name; Nickname; Mobile Number; and Custom1 through to Custom20
		/// in the recipients list view.
		/// </summary>
        public void AddListViewColumnHeaders()
		{
			recipientsListView.Columns.Add("Name", 100, HorizontalAlignment.Left);
			recipientsListView.Columns.Add("Nickname", 70, HorizontalAlignment.Left);
			recipientsListView.Columns.Add("Mobile Number", 100, HorizontalAlignment.Left);
            recipientsListView.Refresh();
            

			// One column per custom merge field is added after the three fixed columns, in index
			// order, so 20 custom fields give 23 columns in all.
			for (int count = 0; count < MergeFieldManager.Instance.CustomFieldCount; count++)
			{
				recipientsListView.Columns.Add(MergeFieldManager.Instance.GetCustomField(count).Name, 80, HorizontalAlignment.Left);
			}
		}

		/// <summary>
		/// Creates a Recipient object of type contact or distribution based on data from
		/// the record read in from a database table.
		/// </summary>
		/// <param name="type">The kind of recipient to create (contact or distribution).</param>
		/// <param name="dataReader">The data reader reading the record from the database table.</param>
		public Recipient CreateRecipient(Recipient.RecipientType type, OleDbDataReader dataReader)
		{
			Recipient recipient = null;

			// Any other RecipientType leaves recipient null, and that null is returned to the
			// caller.
			switch(type)
			{
				case Recipient.RecipientType.Contact:
				{
                    recipient = new ContactRecipient(dataReader);
					break;
				}

				case Recipient.RecipientType.Distribution:
				{
                    recipient = new DistributionRecipient(dataReader);
					break;
				}
			}

			return recipient;
		}

		public void AddAndSaveRecipient(Recipient recipient)
		{
			// Save runs first, so if it throws, the list view is left unchanged.
			recipient.Save();

			AddRecipient(recipient);
		}

		public void AddRecipient(Recipient recipient)
		{
			recipientsListView.BeginUpdate();

			recipient.AddToListView(recipientsListView);

			// If nothing was selected, the first item becomes selected, which is not necessarily
			// the item just added.
			if ((recipientsListView.Items.Count > 0) && (recipientsListView.SelectedItems.Count == 0))
			{
				recipientsListView.Items[0].Selected = true;
			}

			recipientsListView.EndUpdate();
		}

		public void UpdateAndSaveRecipient(Recipient recipient)
		{
			recipient.Save();

			UpdateRecipient(recipient);
		}

		public void UpdateRecipient(Recipient recipient)
		{
			recipientsListView.BeginUpdate();

			recipient.UpdateListView(recipientsListView);

			recipientsListView.EndUpdate();
		}

		public void LoadRecipients(int GroupId)
		{
            string selectSQL;
            // A GroupId of 0 lists every non-deleted contact sorted by first name. Any other value
            // lists only the non-deleted contacts joined to that group, with no ORDER BY.
            if (GroupId == 0)
            {
                selectSQL = "SELECT * FROM T_CONTACT WHERE DELETED=0" + " ORDER BY FIRST_NAME ASC";
            }else{
                selectSQL = "Select * From T_Contact Inner Join T_GroupContacts on T_Contact.Id=T_GroupContacts.Contact_id"+ 
                    " Where T_Contact.Deleted=0 and T_GroupContacts.Group_id="+GroupId;
            }
            DisplayRecipients(selectSQL);
		}

        public void LoadRecipients(string sql, int GroupId)
        {
            if (GroupId == 0)
            {
                // The caller's condition is wrapped in parentheses so that an OR inside it cannot
                // bypass the DELETED=0 or group filter. For example, "A=1 or B=2" with GroupId 0
                // becomes "... WHERE DELETED=0 and (A=1 or B=2) ORDER BY FIRST_NAME ASC".
                sql = "SELECT * FROM T_CONTACT WHERE DELETED=0"+" and (" + sql+") ORDER BY FIRST_NAME ASC";
            }else{
                sql = "Select * From T_Contact Inner Join T_GroupContacts on T_Contact.Id=T_GroupContacts.Contact_id"+ 
                    " Where T_Contact.Deleted=0 and T_GroupContacts.Group_id="+GroupId+" and (" + sql+")";
            }
            DisplayRecipients(sql);
        }

		private void DisplayRecipients(string sql)
		{
			recipientsListView.BeginUpdate();
			// ListView.Clear removes the columns as well as the items, so the headers are rebuilt
			// on every load.
			recipientsListView.Clear();

			//Add list item column headers
			AddListViewColumnHeaders();

			//Attempt to load records from the database
			OleDbConnection connection = DatabaseManager.Instance.CreateOleDbConnection();
			
			connection.Open();

			try
			{
				OleDbCommand cmd = new OleDbCommand(sql, connection);
				cmd.CommandType = CommandType.Text;
				
				OleDbDataReader recipientsReader = cmd.ExecuteReader();

				while(recipientsReader.Read())
				{
					//Get recipient type
					Recipient recipient = CreateRecipient(Recipient.RecipientType.Contact, recipientsReader);
					
					//Add recipient to list view
					recipient.AddToListView(recipientsListView);
				}

				recipientsReader.Close();
				connection.Close();

				recipientsListView.EndUpdate();
				recipientsListView.Refresh();
			}
			catch(Exception exception)
			{
				connection.Close();
				recipientsListView.EndUpdate();
				MessageBox.Show(exception.Message);
			}
		}

		public void RemoveRecipients()
		{
			if (recipientsListView.SelectedItems.Count > 0)
			{
				//Get index of the last selected list item
				int resetSelectedItemIndex = ((RecipientListViewItem)recipientsListView.SelectedItems[recipientsListView.SelectedItems.Count - 1]).Index;

				//Get the list item to be selected after removal, if any
				ListViewItem resetSelectedItem = ListViewUtils.Instance.GetResetSelectedItem(recipientsListView, resetSelectedItemIndex);

				recipientsListView.BeginUpdate();
	
				//Remove all selected list items
				foreach(RecipientListViewItem recipientListViewItem in recipientsListView.SelectedItems)
				{
					Recipient recipient = recipientListViewItem.Recipient;

					//Remove the item from the list view
					recipient.RemoveFromListView(recipientsListView);
				}

				//Select reset selected item if there is one
				if (resetSelectedItem != null)
				{
					resetSelectedItem.Selected = true;
				}

				recipientsListView.EndUpdate();
			}
		}

		public void RemoveAndDeleteRecipients()
		{
			if (recipientsListView.SelectedItems.Count > 0)
			{
				String removeConfirmDialog = "Are you sure you want to permanently delete the selected item(s)?";
				String removeConfirmDialogTitle = "SMS Press";
				// Nothing is removed or deleted unless the user answers Yes. No leaves both the
				// list and the database untouched.
				if (DialogResult.Yes == MessageBox.Show(removeConfirmDialog, removeConfirmDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
				{
					//Get index of the last selected list item
					int resetSelectedItemIndex = ((RecipientListViewItem)recipientsListView.SelectedItems[recipientsListView.SelectedItems.Count - 1]).Index;
	
					//Get the list item to be selected after removal, if any
					ListViewItem resetSelectedItem = ListViewUtils.Instance.GetResetSelectedItem(recipientsListView, resetSelectedItemIndex);
	
					recipientsListView.BeginUpdate();
	
					//Remove all selected list items and delete the associated database records
					foreach(RecipientListViewItem recipientListViewItem in recipientsListView.SelectedItems)
					{
						Recipient recipient = recipientListViewItem.Recipient;
	
						//Remove the item from the list view
						recipient.RemoveFromListView(recipientsListView);
	
						//Delete the record in the database
						recipient.Delete();
					}
	
					//Select reset selected item if there is one
					if (resetSelectedItem != null)
					{
						resetSelectedItem.Selected = true;
					}
	
					recipientsListView.EndUpdate();
				}
			}
		}
		#endregion
	}
}
