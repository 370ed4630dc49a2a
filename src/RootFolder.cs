/*
 * Top of the folder tree, holding no messages. Loading documents and adding headers only tell the
 * form that a count doesn't apply, and it never creates documents.
 */
using System.Windows.Forms;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for RootFolder.
	/// </summary>
	public class RootFolder : Folder
	{
        public RootFolder(int id, FolderType type, int parentID, string name)
            : base(id, type, parentID, name)
        {
        }

        /// <summary>
        /// Replaces the count report so that the form shows no count at all while the root is
        /// selected.
        /// </summary>
        protected override void OnFolderDocumentCountChanged(ListView listView)
		{
			if (Node.IsSelected)
			{
				FolderManager.Instance.SmsPressForm.OnFolderDocumentCountNotApplicable();
			}
		}

		public override void LoadDocuments(ListView listView)
		{
			OnFolderDocumentCountChanged(listView);
		}

		protected override Document CreateDocument(OleDbDataReader dataReader)
		{
			return null;
		}

		protected override void AddListViewColumnHeaders(ListView listView)
		{
			OnFolderDocumentCountChanged(listView);
		}
	}
}
