/*
 * Base for message recipients: each subclass reports its kind and display text, builds its own
 * list view row, and saves or deletes itself. This class keeps track of the row and the id.
 */
using System;
using System.Collections;
using System.Windows.Forms;



namespace  Melbevik.SmsPress
{
	public abstract class Recipient
	{
		public enum RecipientType { Invalid = 0, Contact, Distribution };

		private	int					id = 0;
		private RecipientListViewItem	listViewItem;



		public abstract RecipientType GetRecipientType();
					
					
		public abstract string GetDisplayText();

		
		protected abstract void CreateListViewItem();

		
		public int ListViewItemIndex
		{
			get { return listViewItem.Index; }
		}
		
		
		
		protected RecipientListViewItem ListViewItem
		{
			get { return listViewItem; }
			set { listViewItem = value; }
		}
		
		
		
		public int ID
		{
			get { return id; }
			set { id = value; }
		}



		/// <summary>
		/// CreateListViewItem must set ListViewItem, since the new row is read back through that
		/// property right after.
		/// </summary>
		public void AddToListView( ListView listView )
		{
			if ( !listView.Items.Contains( ListViewItem ) )
			{
				CreateListViewItem();
				listView.Items.Add( ListViewItem );
			}
		}



		public void UpdateListView( ListView listView )
		{
			listViewItem.Update();
		}



		public void RemoveFromListView( ListView listView )
		{
			listView.Items.Remove( ListViewItem );
		}
		
		
		
		public abstract void Save();
		
		
		
		public abstract void Delete();
		
		
		
		/// <summary>
		/// An empty list throws RecipientsNoneException; any non-empty list passes without its
		/// entries being checked.
		/// </summary>
		public static void ValidateRecipients( ArrayList recipientsList )
		{
			if ( recipientsList.Count == 0 )
			{
				throw new RecipientsNoneException();
			}
		}
	}
}
