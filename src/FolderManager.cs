/*
 * Single shared manager that ties the folder tree and document list views to the Folder classes.
 * Initialize must run first, since the other methods use the form and views it stores. It creates
 * folders by type and loads the tree recursively from T_FOLDER. It passes add, move and delete
 * requests to folders along with the shared list view, and finds fixed folders among the root's
 * children.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
    /// <summary>
    /// Interact with the Folders and Document Classes to update
    /// the user interface (UI) appropriately.
    /// </summary>
	public sealed class FolderManager
	{
		#region Private Members

		private SmsPressForm smsPressForm;

		private TreeView foldersTreeView;

		private ListView documentsListView;

		#endregion 


		#region Accessors

		public SmsPressForm SmsPressForm
		{
			get { return smsPressForm; }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Built at type load with the private constructor; its form and view fields stay null
		/// until Initialize is called.
		/// </summary>
		public static FolderManager Instance = new FolderManager();

	    #endregion


		#region Constructor

		private FolderManager()
		{
		}

		#endregion 


		#region Initialization

		public void Initialize(SmsPressForm smsPressForm,
			TreeView foldersTreeView, ListView documentsListView)
		{
			this.smsPressForm = smsPressForm;
			this.foldersTreeView = foldersTreeView;
			this.documentsListView = documentsListView;
		}

		#endregion 


		#region Folder Functions

		/// <summary>
		/// Maps a folder type to its class: deleted items and root have their own classes, and the
		/// four message types share MessageMTFolder. Invalid, or any value outside the enum, yields
		/// null.
		/// </summary>
		public Folder CreateFolder(int id, Folder.FolderType type, int parentID, string name)
		{
            Folder folder = null;
			
			switch (type)
			{
				case Folder.FolderType.Drafts:
				case Folder.FolderType.Outbox:
				case Folder.FolderType.SentItems:
				case Folder.FolderType.Custom:
				{
                    folder = new MessageMTFolder(id, type, parentID, name);

					break;
				}

				case Folder.FolderType.DeletedItems:
				{
                    folder = new DeletedItemsFolder(id, type, parentID, name);

					break;
				}

				case Folder.FolderType.Root:
				{
                    folder = new RootFolder(id, type, parentID, name);
					break;
				}
			}

			return folder;
		}

		#endregion 


		#region Document Functions
		
		public void AddDocumentToFolder(Folder folder, Document doc)
		{
			ArrayList docList = new ArrayList();
			docList.Add(doc);
			AddDocumentsToFolder(folder, docList);
		}

		public void AddDocumentsToFolder(Folder folder, ArrayList docList)
		{
			folder.AddDocuments(documentsListView, docList);
		}

		private void RemoveDocumentsFromFolder(Folder folder, ArrayList docList)
		{
			folder.RemoveDocuments(documentsListView, docList);
		}

		public void MoveDocumentToFolder(Folder oldFolder, Folder newFolder, Document doc)
		{
			ArrayList docList = new ArrayList();
			docList.Add(doc);
			MoveDocumentsToFolder(oldFolder, newFolder, docList);
		}

		/// <summary>
		/// Example: moving from Drafts to Deleted Items while Drafts is shown takes the items out
		/// of the view and resets selection; Deleted Items isn't selected, so its part only sets
		/// Folder and saves.
		/// </summary>
		public void MoveDocumentsToFolder(Folder oldFolder, Folder newFolder, ArrayList docList)
		{
			RemoveDocumentsFromFolder(oldFolder, docList);
			AddDocumentsToFolder(newFolder, docList);
		}

		public bool DeleteDocumentsFromFolder(Folder folder, ArrayList docList)
		{
			return folder.DeleteDocuments(documentsListView, docList);
		}

		public bool PermanentlyDeleteDocumentsFromFolder(Folder folder, ArrayList docList)
		{
			return folder.PermanentlyDeleteDocuments(documentsListView, docList);
		}

		/// <summary>
		/// The keyboard focus picks what is deleted: the document list first, then the folder tree;
		/// with neither focused nothing happens and false is returned.
		/// </summary>
		public bool DeleteItems(bool forcePermanent)
		{
			bool success;

			if (documentsListView.Focused)
			{
				// deleting document
				success = DeleteDocuments(forcePermanent);
			}
			else if (foldersTreeView.Focused)
			{
				// deleting folder
				success = DeleteFolders(forcePermanent);
			}
			else
			{
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Collects the documents behind the selected list items and hands them to the folder
		/// selected in the tree. With forcePermanent set, the move to deleted items is skipped and
		/// confirmation is asked instead.
		/// </summary>
		public bool DeleteDocuments(bool forcePermanent)
		{
			bool success;
			FolderTreeNode selectedNode;
			ArrayList docList;

			// get selected info
			selectedNode = (FolderTreeNode)foldersTreeView.SelectedNode;
			docList = new ArrayList();
			foreach (DocumentListViewItem item in documentsListView.SelectedItems)
			{
				docList.Add(item.Document);
			}

			if (forcePermanent)
			{
				success = PermanentlyDeleteDocumentsFromFolder(selectedNode.Folder, docList);
			}
			else
			{
				success = DeleteDocumentsFromFolder(selectedNode.Folder, docList);
			}

			return success;
		}

		public bool DeleteFolders(bool forcePermanent)
		{
			bool success = false;

			return success;
		}

		#endregion 


		#region Folder Handling

		/// <summary>
		/// The tree is rebuilt from scratch between BeginUpdate and EndUpdate so the control
		/// redraws once rather than once per added node.
		/// </summary>
		public void LoadAllFolders()
		{
			// clear everything out
			foldersTreeView.BeginUpdate();
			foldersTreeView.Nodes.Clear();

			// begin recursive loading with null parent
			LoadFolderTree(null);

			// finish up
			foldersTreeView.EndUpdate();
		}

		/// <summary>
		/// Depth-first load. A null parent means the top level, where only the first folder with
		/// parent ID 0 is used as the root. Each child node is attached before its own children are
		/// loaded.
		/// </summary>
		private void LoadFolderTree(Folder parentFolder)
		{
			ArrayList childFolderList = null;

			if (parentFolder != null)
			{
				// not root, add children to now
				childFolderList = LoadChildFolders(parentFolder.ID);

				foreach (Folder childFolder in childFolderList)
				{
					// add to tree
                    parentFolder.Node.Nodes.Add(childFolder.Node);

					// set up child folder and keep looping
					LoadFolderTree(childFolder);
				}
			}
			else
			{
				// root so set up base of tree
				childFolderList = LoadChildFolders(0);

				Folder rootFolder = (Folder)childFolderList[0];
				foldersTreeView.Nodes.Add(rootFolder.Node);
				LoadFolderTree(rootFolder);
			}
		}

		private ArrayList LoadChildFolders(int parentFolderID)
		{
			ArrayList childFolderList = new ArrayList();

			// get folders from database with child organisations
			OleDbConnection	dbConnection = DatabaseManager.Instance.CreateOleDbConnection();
			dbConnection.Open();

			// OleDb binds parameters to ? by position, so the @ParentID name only labels the
			// single value supplied.
			string strQuery = @"SELECT * FROM T_FOLDER WHERE PE_PARENT_ID=? ORDER BY NAME ASC";

			OleDbCommand dbCommand = new OleDbCommand(strQuery, dbConnection);
			dbCommand.CommandType = CommandType.Text;
			dbCommand.Parameters.Add(new OleDbParameter("@ParentID", OleDbType.Integer));
			dbCommand.Parameters["@ParentID"].Value = parentFolderID;
			OleDbDataReader dataReader = dbCommand.ExecuteReader();

			while (dataReader.Read())
			{
				// Columns are read by ordinal, so T_FOLDER's first four columns must be ID, type,
				// parent ID and name, in that order and with those types.
				int id = dataReader.GetInt32(0);
				Folder.FolderType type = (Folder.FolderType)dataReader.GetInt32(1);
				int parentID = dataReader.GetInt32(2);
				string name = dataReader.GetString(3);

				// The query orders by name, so sibling folders appear alphabetically in the tree.
				childFolderList.Add(CreateFolder(id, type, parentID, name));
			}
			
			dataReader.Close();
			dbConnection.Close();

			return childFolderList;
		}
		#endregion 


		#region GetFolderNode Function

		private FolderTreeNode GetRootFolderNode()
		{
			// Relies on LoadAllFolders having run, so that node 0 is the root folder's node.
			FolderTreeNode rootNode = (FolderTreeNode)foldersTreeView.Nodes[0];
			return rootNode;
		}

		/// <summary>
		/// Looks only at the root's direct children and returns the first whose type matches, or
		/// null if there is none.
		/// </summary>
		public Folder GetFixedFolder(Folder.FolderType folderType)
		{
			Folder fixedFolder = null;

			FolderTreeNode rootNode = GetRootFolderNode();
			foreach (FolderTreeNode node in rootNode.Nodes)
			{
				if (node.Folder.Type == folderType)
				{
					fixedFolder = node.Folder;
					break;
				}
			}

			return fixedFolder;
		}

        #endregion 
	}
}
