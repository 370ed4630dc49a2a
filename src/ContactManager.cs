/*
 * Builds the group tree of an address book window from the T_Group table and routes document moves
 * and deletions to Folder objects, handing them the shared list view. Initialize must run first,
 * because the other members use the window, tree view and list view it stores. LoadAllFolders
 * walks the table recursively from parent id 0. It creates one Folder per row through CreateFolder
 * and hangs that folder's node under its parent's node.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Collections;
using System.Data.OleDb;



namespace Melbevik.SmsPress
{
	public sealed class ContactManager
	{
		/// <summary>
		/// One shared instance; the private constructor keeps callers from making another.
		/// </summary>
		public static ContactManager Instance = new ContactManager();
		
		private frmAddressBook			addressBook;
		private TreeView				foldersTreeView;
		private ListView				documentsListView;

		public frmAddressBook AddressBook
		{
			get{return addressBook;}
		}
		
		
		
		private ContactManager()
		{		
		}
		
		public void Initialize( frmAddressBook addressBook, TreeView foldersTreeView, ListView documentsListView )
		{
			this.addressBook				= addressBook;
			this.foldersTreeView		= foldersTreeView;
			this.documentsListView		= documentsListView;
		}
		
		/// <summary>
		/// Maps a folder type to its Folder subclass: the four message types share MessageMTFolder,
		/// and any type not listed here returns null.
		/// </summary>
		public Folder CreateFolder( int id, Folder.FolderType type, int parentID, string name )
		{
			Folder folder = null;
			
			switch ( type )
			{
				case Folder.FolderType.Drafts:
				case Folder.FolderType.Outbox:
				case Folder.FolderType.SentItems:
				case Folder.FolderType.Custom:
					folder = new MessageMTFolder( id, type, parentID, name );
					break;
				case Folder.FolderType.DeletedItems:
					folder = new DeletedItemsFolder( id, type, parentID, name );
					break;
				case Folder.FolderType.Root:
					folder = new RootFolder( id, type, parentID, name );
					break;
			}
			
			return folder;
		}
		
		

		/// <summary>
		/// Wraps the single document in a one-item list so the list-based path does the work.
		/// </summary>
		public void AddDocumentToFolder( Folder folder, Document doc )
		{
			ArrayList docList = new ArrayList();
			docList.Add( doc );

			AddDocumentsToFolder( folder, docList );
		}



		public void AddDocumentsToFolder( Folder folder, ArrayList docList )
		{
			folder.AddDocuments( documentsListView, docList );
		}

		
		
		private void RemoveDocumentsFromFolder( Folder folder, ArrayList docList )
		{
			folder.RemoveDocuments( documentsListView, docList );
		}
		
		
		
		public void MoveDocumentToFolder( Folder oldFolder, Folder newFolder, Document doc )
		{
			ArrayList docList = new ArrayList();
			docList.Add( doc );
			
			MoveDocumentsToFolder( oldFolder, newFolder, docList );
		}
		


		/// <summary>
		/// Removes the documents from the old folder before adding them to the new one; both calls
		/// receive the same list.
		/// </summary>
		public void MoveDocumentsToFolder( Folder oldFolder, Folder newFolder, ArrayList docList )
		{
			RemoveDocumentsFromFolder( oldFolder, docList );
			AddDocumentsToFolder( newFolder, docList );
		}



		public bool DeleteDocumentsFromFolder( Folder folder, ArrayList docList )
		{
			return folder.DeleteDocuments( documentsListView, docList );
		}
		
		
		
		public bool PermanentlyDeleteDocumentsFromFolder( Folder folder, ArrayList docList )
		{
			return folder.PermanentlyDeleteDocuments( documentsListView, docList );
		}
		


		/// <summary>
		/// Acts on whichever control has keyboard focus: the list deletes the selected documents
		/// and the tree deletes folders. With focus anywhere else, nothing is deleted and the
		/// result is false.
		/// </summary>
		public bool DeleteItems( bool forcePermanent )
		{
			bool deleted;

			if ( documentsListView.Focused )
			{
				deleted = DeleteDocuments( forcePermanent );
			}
			else if ( foldersTreeView.Focused )
			{
				deleted = DeleteFolders( forcePermanent );
			}
			else
			{
				deleted = false;
			}

			return deleted;
		}
		


		public bool DeleteDocuments( bool forcePermanent )
		{
			bool deleted;
			
			// Requires a selected tree node, whose folder is taken as the owner of the selected
			// documents.
			FolderTreeNode node = ( FolderTreeNode ) foldersTreeView.SelectedNode;
			ArrayList docList = new ArrayList();

			// Each selected list item is cast to DocumentListViewItem, so the list must hold only
			// those.
			foreach ( DocumentListViewItem item in documentsListView.SelectedItems )
			{
				docList.Add( item.Document );
			}
			
			if ( forcePermanent )
			{
				deleted = PermanentlyDeleteDocumentsFromFolder( node.Folder, docList );
			}
			else
			{
				deleted = DeleteDocumentsFromFolder( node.Folder, docList );
			}
			
			return deleted;
		}
		


		public bool DeleteFolders( bool forcePermanent )
		{
			bool deleted = false;

			return deleted;
		}



		public void LoadAllFolders()
		{
			// BeginUpdate and EndUpdate hold off repainting while the whole tree is cleared and
			// rebuilt.
			foldersTreeView.BeginUpdate();
			foldersTreeView.Nodes.Clear();
			// Passing null starts at the top level, that is, groups whose parent id is 0.
			LoadFolderTree( null );
			foldersTreeView.EndUpdate();
		}
		
		
		
		/// <summary>
		/// Works depth-first: each child's node is attached before its own children are loaded, so
		/// a group whose parent is 7 ends up under group 7's node.
		/// </summary>
		private void LoadFolderTree( Folder parentFolder )
		{
			ArrayList folderList = null;
			
			if ( parentFolder != null )
			{
				folderList = LoadChildFolders( parentFolder.ID );

				foreach ( Folder childFolder in folderList )
				{
					parentFolder.Node.Nodes.Add( childFolder.Node );

					LoadFolderTree( childFolder );
				}
			}
			else
			{
				folderList = LoadChildFolders( 0 );	// Load top-level folders.

				foreach ( Folder rootFolder in folderList )
				{
					foldersTreeView.Nodes.Add( rootFolder.Node );

					LoadFolderTree( rootFolder );
				}
			}
		}

		
		
		private ArrayList LoadChildFolders( int parentFolderID )
		{
			ArrayList childList = new ArrayList();

			OleDbConnection localConnection = DatabaseManager.Instance.CreateOleDbConnection();
			localConnection.Open();

			// OleDb binds ? placeholders by position, so the parameter name added below serves
			// only as a label.
			string SQL = "SELECT * FROM T_Group WHERE ParentGroup_ID=? ORDER BY GroupName ASC";
			OleDbCommand command = new OleDbCommand( SQL, localConnection );
			command.CommandType = System.Data.CommandType.Text;
			command.Parameters.AddWithValue( "ParentGroup_ID", parentFolderID );
			OleDbDataReader reader = command.ExecuteReader();

			while ( reader.Read() )
			{
				// Columns are read by position, matching the T_Group layout Group_Id,
				// ParentGroup_Id, GroupName; reordering the table's columns would change what
				// these reads return.
				int id = reader.GetInt32( 0 );
				int parentid = reader.GetInt32( 1 );
				string groupName = reader.GetString( 2 );
				// A group with parent id 0 is a root; every other group is a custom folder.
				childList.Add( CreateFolder( id, parentid == 0 ? Folder.FolderType.Root : Folder.FolderType.Custom, parentid, groupName ) );
			}
			
			//Clean up.
			reader.Close();
			localConnection.Close();

			return childList;
		}
		
		

		private FolderTreeNode GetRootFolderNode()
		{
			// Takes the first top-level node as the root, so the tree must hold at least one node.
			FolderTreeNode rootFolderNode = ( FolderTreeNode ) foldersTreeView.Nodes[ 0 ];
			return rootFolderNode;
		}



		/// <summary>
		/// Searches only the root's direct children and returns the first folder of the given type,
		/// or null when none matches.
		/// </summary>
		public Folder GetFixedFolder( Folder.FolderType folderType )
		{
			Folder folder = null;

			FolderTreeNode rootFolderNode = GetRootFolderNode();

			foreach ( FolderTreeNode childNode in rootFolderNode.Nodes )
			{
				if ( childNode.Folder.Type == folderType )
				{
					folder = childNode.Folder;
					break;
				}
			}
			
			
			return folder;
		}
	}
}
