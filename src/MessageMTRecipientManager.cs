/*
 * Keeps a recipients ListView in step with lists of Recipient objects. Each Recipient adds or
 * removes its own row, and every bulk change is wrapped in BeginUpdate/EndUpdate so the control
 * repaints once. Loading replaces all rows, adding skips IDs already shown, and each change tries
 * to leave a row selected.
 */
namespace Melbevik.SmsPress
{
	using System.Collections;
	using System.Windows.Forms;

	public class MessageMTRecipientManager
	{
		private Form ownerForm;
		private ListView recipientsListView;

		public MessageMTRecipientManager(Form parentForm, ListView recipientsListView)
		{
			ownerForm = parentForm;
			this.recipientsListView = recipientsListView;
		}
		
		public void AddRecipientsToListView(ArrayList recipientsList)
		{
			// An empty list leaves the view untouched. Otherwise Items[0] exists afterwards,
			// because either a recipient was added or every one matched a row already present.
			if(recipientsList.Count > 0)
			{
				recipientsListView.BeginUpdate();

				foreach(Recipient recipient in recipientsList)
				{
					if(!IsRecipientInListView(recipient))
					{
						recipient.AddToListView(recipientsListView);
					}
				}
				
				if(recipientsListView.SelectedItems.Count == 0)
				{
					recipientsListView.Items[0].Selected = true;
				}
				
				recipientsListView.EndUpdate();
			}
		}

		public bool IsRecipientInListView(Recipient recipient)
		{
			// Linear scan by ID. Every row must be a RecipientListViewItem, or the cast in the
			// foreach throws.
			foreach(RecipientListViewItem lvi in recipientsListView.Items)
			{
				Recipient listViewRecipient = lvi.Recipient;
				
				if (recipient.ID == listViewRecipient.ID) 
				{
					return true;
				}
			}
			return false;
		}

		public void RemoveRecipientsFromListView(ArrayList recipientsList)
		{
			if(recipientsList.Count > 0)
			{
				// The row to select next is looked up from the last recipient's index before
				// anything is removed. A null result leaves nothing selected.
				int listViewIndex = ((Recipient)recipientsList[recipientsList.Count - 1]).ListViewItemIndex;
				ListViewItem newItem = ListViewUtils.Instance.GetResetSelectedItem(recipientsListView, listViewIndex);
				recipientsListView.BeginUpdate();
				
				foreach(Recipient recipient in recipientsList)
				{
					recipient.RemoveFromListView(recipientsListView);
				}
				
				if(newItem != null)
				{
					newItem.Selected = true;
				}
				
				recipientsListView.EndUpdate();
			}
		}

		public void LoadRecipients(ArrayList recipientsList)
		{
			recipientsListView.BeginUpdate();
			// ListView.Clear drops columns as well as items.
			recipientsListView.Clear();

			if(recipientsList.Count > 0)
			{
				foreach(Recipient recipient in recipientsList)
				{
					recipient.AddToListView(recipientsListView);
				}
				
				recipientsListView.Items[0].Selected = true;
			}
			
			recipientsListView.EndUpdate();
		}
	}
}
