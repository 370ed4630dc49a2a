/*
 * Abstract base for a folder in the tree, tying a folder record to its tree node and to the
 * documents in the shared list view. Adding, removing, moving to deleted items and permanent
 * deletion change the list view only when this folder's node is selected. They then report the
 * count to the main form. Subclasses supply document loading, document creation and column
 * headers.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	public abstract class Folder
	{
		/// <summary>
		/// Values match the type column read from T_FOLDER; FolderTreeNode uses the value minus one
		/// as its image index, so Root uses image 0.
		/// </summary>
		public enum FolderType
		{
			Invalid =           0,
			Root =              1,
			DeletedItems =      2,
			Drafts =            3,
			Outbox =            4,
			SentItems =         5,
			Custom =            6
		};

        FolderTreeNode node;
		int id;
		FolderType type;
		int parentFolderID;
		string name;

		public Folder(int id, FolderType type, int parentID, string name)
		{
			this.id = id;
			this.type = type;
			this.parentFolderID = parentID;
			this.name = name;

			// The node takes its text and image from the name and type at construction; later
			// changes through Name or Type are not copied to it.
			node = new FolderTreeNode(this);
		}

		public FolderTreeNode Node
		{
			get { return node; }
		}

		public int ID
		{
			get { return id; }
			set { this.id = value; }
		}

		public FolderType Type
		{
			get { return type; }
			set { this.type = value; }
		}

		public int ParentFolderID
		{
			get { return parentFolderID; }
			set { this.parentFolderID = value; }
		}

		public string Name
		{
			get { return name; }
			set { this.name = value; }
		}

		public abstract void LoadDocuments(ListView listView);

		// factory creation of folders
		protected abstract Document CreateDocument(OleDbDataReader dataReader);

		protected abstract void AddListViewColumnHeaders(ListView listView);

		
		/// <summary>
		/// List view changes happen only when this folder is displayed, but each document's Folder
		/// is set and saved regardless, so the database move happens even for a hidden folder.
		/// </summary>
		public void AddDocuments(ListView listView, ArrayList docList)
		{
			if (Node.IsSelected)
			{
				listView.BeginUpdate();

				foreach (Document doc in docList)
				{
					doc.AddToListView(listView);
				}

				if (listView.Items.Count > 0 &&
					listView.SelectedItems.Count == 0)
				{
					// listView will brick otherwise
					listView.Items[0].Selected = true;
				}

				listView.EndUpdate();
			}
			foreach (Document doc in docList)
			{
				// update folder parent
				doc.Folder = this;

				// save to database
				doc.Save();
			}

            OnFolderDocumentCountChanged(listView);
		}

		public void RemoveDocuments(ListView listView, ArrayList docList)
		{
			if (docList.Count > 0 &&
				Node.IsSelected)
			{
				// see where to reset selection after deleting
				int lastDeleteIndex = ((Document)docList[docList.Count - 1]).ListViewItemIndex;
				// The replacement selection is worked out before anything is removed, while the
				// last document's index still points at its place in the view.
				ListViewItem newSelectedItem = ListViewUtils.Instance.GetResetSelectedItem(listView, lastDeleteIndex);

				listView.BeginUpdate();

				foreach (Document doc in docList)
				{
					doc.RemoveFromListView(listView);
				}

				if (newSelectedItem != null)
				{
					// hightlight new item
					newSelectedItem.Selected = true;
				}

				listView.EndUpdate();
			}

            OnFolderDocumentCountChanged(listView);
		}

		/// <summary>
		/// The default delete moves documents to the deleted-items folder found among the root's
		/// children and always returns true.
		/// </summary>
		public virtual bool DeleteDocuments(ListView listView, ArrayList docList)
		{
			bool success = true;

			if (docList.Count > 0)
			{
				// move to deleted items folder
				Folder deletedItemsFolder = FolderManager.Instance.GetFixedFolder(
					FolderType.DeletedItems);
				FolderManager.Instance.MoveDocumentsToFolder(this, deletedItemsFolder, docList);

                OnFolderDocumentCountChanged(listView);
			}

			return success;
		}

		/// <summary>
		/// Returns false only when the user answers No; an empty list returns true without asking.
		/// Items leave the view before each document's own PermanentlyDelete runs.
		/// </summary>
		public bool PermanentlyDeleteDocuments(ListView listView, ArrayList docList)
		{
			bool success;

			if (docList.Count > 0)
			{
				// confirm
				string message = "Are you sure you want to permanently delete the selected item(s)?";
				string caption = "SMS Press";
				if (DialogResult.Yes == MessageBox.Show(message, caption,
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
				{
					RemoveDocuments(listView, docList);

					foreach (Document doc in docList)
					{
						doc.PermanentlyDelete();
					}

					success = true;
				}
				else
				{
					success = false;
				}
			}
            else
            {
                success = true;
            }

            OnFolderDocumentCountChanged(listView);

            return success;
		}

        /// <summary>
        /// Skipped when this folder isn't selected, because the list view then holds another
        /// folder's items and its count would be wrong for this one.
        /// </summary>
        protected virtual void OnFolderDocumentCountChanged(ListView listView)
        {
            if (Node.IsSelected)
            {
                FolderManager.Instance.SmsPressForm.OnFolderDocumentCountChanged(listView.Items.Count);
            }
        }
	}
}
