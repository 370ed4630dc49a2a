/*
 * Abstract base for an item shown in a folder's list view. It holds the database ID, the owning
 * folder and the one list view item that displays it. Subclasses build that item, render previews,
 * save and delete, while the base only adds, refreshes or removes the item.
 */
using System;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{    
    public abstract class Document
    {
        private int id = 0;
        private DocumentListViewItem listViewItem;
        private Folder folder;

        protected Document()
        {
        }

        public int ListViewItemIndex
        {
            // Needs the item to have been created first; the value is its current position, or -1
            // once it has been removed from the list view.
            get { return listViewItem.Index; }
        }

        protected DocumentListViewItem ListViewItem
        {
            get { return listViewItem; }
            set { listViewItem = value; }
        }

        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        public Folder Folder
        {
            get { return folder; }
            set { folder = value; }
        }

        /// <summary>
        /// A fresh item is built only when none exists or the current one isn't in this list view,
        /// so a second call on the same view adds no duplicate.
        /// </summary>
        public void AddToListView(ListView listView)
        {
            if (ListViewItem == null ||
                !listView.Items.Contains(ListViewItem))
            {
                CreateListViewItem();
                listView.Items.Add(ListViewItem);
            }
        }

        protected abstract void CreateListViewItem();

        public void UpdateListView()
        {
            if (ListViewItem != null)
            {
                listViewItem.Update();
            }
        }

        public void RemoveFromListView(ListView listView)
        {
            if (ListViewItem != null &&
                listView.Items.Contains(ListViewItem))
            {
                listView.Items.Remove(ListViewItem);
            }
        }

        public abstract void Preview(SmsPressForm smsPressForm, Label fromLabel, Label toLabel, RichTextBox textBox);

        public abstract void Save();

        public abstract void PermanentlyDelete();

    }
}
