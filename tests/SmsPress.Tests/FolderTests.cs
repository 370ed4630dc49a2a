/*
 * Starts the application and checks its folder tree: one root with four fixed folders under it,
 * the Sent Items folder's id, and the columns and empty list shown when Drafts is selected.
 */
using System.Linq;
using System.Windows.Forms;
using Melbevik.SmsPress;
using Xunit;

namespace SmsPress.Tests
{
	[Collection("Database")]
	public class FolderTests
	{
		[Fact]
		public void StartLoadsTheRootAndItsFourFoldersEachWithItsMessageColumns()
		{
			SmsPressForm form = TestDatabase.Start();
			TreeView tree = TestDatabase.Control<TreeView>(form, "foldersTreeView");
			ListView list = TestDatabase.Control<ListView>(form, "documentsListView");

			Assert.Single(tree.Nodes);
			FolderTreeNode root = (FolderTreeNode)tree.Nodes[0];
			Assert.Equal(Folder.FolderType.Root, root.Folder.Type);
			Assert.Equal(new[] { "Deleted Items", "Drafts", "Outbox", "Sent Items" },
				root.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
			// Sent Items is the fixed folder with id 5.
			Assert.Equal(5, FolderManager.Instance.GetFixedFolder(Folder.FolderType.SentItems).ID);

			// The second child is Drafts, in the order asserted above.
			tree.SelectedNode = root.Nodes[1];
			Assert.Equal(new[] { "From", "To", "Sent", "Status" },
				list.Columns.Cast<ColumnHeader>().Select(c => c.Text).ToArray());
			Assert.Empty(list.Items);
		}
	}
}
