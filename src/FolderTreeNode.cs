using System;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// SmsPress TreeNode which binds to a specific SmsPress Folder.
	/// </summary>
	public class FolderTreeNode : TreeNode
	{
		#region Private Members

		private Folder folder;
		
		#endregion

		#region Accessors

		public Folder Folder
		{
			get { return folder; }
		}
		#endregion


		#region Constructor

		/// <summary>
		/// Node text and image come from the folder at construction; later renames do not update
		/// the node.
		/// </summary>
		public FolderTreeNode(Folder folder)
		{
			this.folder = folder;

			Text		= folder.Name;
			// Image index is the folder type minus one, e.g. Root (1) uses image 0 and Custom (6)
			// uses image 5.
			ImageIndex	= (int)(folder.Type) - 1;
			SelectedImageIndex = ImageIndex;
		}
		#endregion

	}
}
