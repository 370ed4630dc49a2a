/*
 * The main window ties the folder tree, document list and preview panel together. Selecting a tree
 * node loads that folder's documents into the list, and selecting a list item previews the first
 * selected document. Folder and document code call back through OnShowErrorPanel,
 * OnFolderDocumentCountChanged and OnFolderDocumentCountNotApplicable to update the error strip
 * and status bar. LoadFolderDocuments and UpdatePreviewPanel may be called off the UI thread, so
 * they re-enter themselves through Invoke. Load sets up the application, folders and sender in a
 * fixed order, and Closed terminates the sender.
 */
namespace Melbevik.SmsPress
{
	#region	Using Directives

	using System;
	using System.Windows.Forms;

	using Melbevik.SmsPress.Rpc;

	#endregion

	/// <summary>
	/// The main window: the folder tree, the documents of the selected folder and a preview of the
	/// selected document.
	/// </summary>
	public class SmsPressForm : System.Windows.Forms.Form, IInternetConnectionClient
	{
		#region Controls

		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem fileMenuItem;
		private System.Windows.Forms.MenuItem newMessageMenuItem;
		private System.Windows.Forms.MenuItem openMenuItem;
		private System.Windows.Forms.MenuItem sendReceiveMenuItem;
		private System.Windows.Forms.MenuItem fileSeparatorMenuItem1;
		private System.Windows.Forms.MenuItem deleteMenuItem;
		private System.Windows.Forms.MenuItem permanentlyDeleteMenuItem;
		private System.Windows.Forms.MenuItem emptyDeletedItemsMenuItem;
		private System.Windows.Forms.MenuItem fileSeparatorMenuItem2;
		private System.Windows.Forms.MenuItem exitMenuItem;
		private System.Windows.Forms.MenuItem toolsMenuItem;
		private System.Windows.Forms.MenuItem addressBookMenuItem;
		private System.Windows.Forms.MenuItem messageTemplatesMenuItem;
		private System.Windows.Forms.MenuItem signatureMenuItem;
		private System.Windows.Forms.MenuItem toolsSeparatorMenuItem;
		private System.Windows.Forms.MenuItem checkMessageCreditsMenuItem;
		private System.Windows.Forms.MenuItem buyMessageCreditsMenuItem;
		private System.Windows.Forms.MenuItem productActivationMenuItem;
		private System.Windows.Forms.MenuItem helpMenuItem;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.TreeView foldersTreeView;
		private System.Windows.Forms.Splitter foldersSplitter;
		private System.Windows.Forms.ListView documentsListView;
		private System.Windows.Forms.Splitter previewSplitter;
		private System.Windows.Forms.Panel previewPanel;
		private System.Windows.Forms.Panel previewHeaderPanel;
		private System.Windows.Forms.Label fromCaptionLabel;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.Label toCaptionLabel;
		private System.Windows.Forms.Label toLabel;
		private System.Windows.Forms.Panel errorPanel;
		private System.Windows.Forms.Label errorLabel;
		private System.Windows.Forms.RichTextBox previewRichTextBox;
		private System.Windows.Forms.ImageList foldersImageList;
		private System.Windows.Forms.ImageList documentsImageList;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel documentCountStatusBarPanel;
		/// <summary>
		/// Owns the two image lists, which are created with it, so Dispose releases them through
		/// this container.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructors

		public SmsPressForm()
		{
			InitializeComponent();
		}

		#endregion

		#region Main

		/// <summary>
		/// Windows Forms needs the UI thread to run in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new SmsPressForm());
		}

		#endregion

		#region Dispose

		/// <summary>
		/// The container is disposed only when disposing is true; the base class disposes the child
		/// controls and the menu.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileMenuItem = new System.Windows.Forms.MenuItem();
			this.newMessageMenuItem = new System.Windows.Forms.MenuItem();
			this.openMenuItem = new System.Windows.Forms.MenuItem();
			this.sendReceiveMenuItem = new System.Windows.Forms.MenuItem();
			this.fileSeparatorMenuItem1 = new System.Windows.Forms.MenuItem();
			this.deleteMenuItem = new System.Windows.Forms.MenuItem();
			this.permanentlyDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.emptyDeletedItemsMenuItem = new System.Windows.Forms.MenuItem();
			this.fileSeparatorMenuItem2 = new System.Windows.Forms.MenuItem();
			this.exitMenuItem = new System.Windows.Forms.MenuItem();
			this.toolsMenuItem = new System.Windows.Forms.MenuItem();
			this.addressBookMenuItem = new System.Windows.Forms.MenuItem();
			this.messageTemplatesMenuItem = new System.Windows.Forms.MenuItem();
			this.signatureMenuItem = new System.Windows.Forms.MenuItem();
			this.toolsSeparatorMenuItem = new System.Windows.Forms.MenuItem();
			this.checkMessageCreditsMenuItem = new System.Windows.Forms.MenuItem();
			this.buyMessageCreditsMenuItem = new System.Windows.Forms.MenuItem();
			this.productActivationMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuItem = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.foldersTreeView = new System.Windows.Forms.TreeView();
			this.foldersSplitter = new System.Windows.Forms.Splitter();
			this.documentsListView = new System.Windows.Forms.ListView();
			this.previewSplitter = new System.Windows.Forms.Splitter();
			this.previewPanel = new System.Windows.Forms.Panel();
			this.previewHeaderPanel = new System.Windows.Forms.Panel();
			this.fromCaptionLabel = new System.Windows.Forms.Label();
			this.fromLabel = new System.Windows.Forms.Label();
			this.toCaptionLabel = new System.Windows.Forms.Label();
			this.toLabel = new System.Windows.Forms.Label();
			this.errorPanel = new System.Windows.Forms.Panel();
			this.errorLabel = new System.Windows.Forms.Label();
			this.previewRichTextBox = new System.Windows.Forms.RichTextBox();
			this.foldersImageList = new System.Windows.Forms.ImageList(this.components);
			this.documentsImageList = new System.Windows.Forms.ImageList(this.components);
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.documentCountStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.documentCountStatusBarPanel)).BeginInit();
			this.previewPanel.SuspendLayout();
			this.previewHeaderPanel.SuspendLayout();
			this.errorPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu
			//
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.fileMenuItem,
				this.toolsMenuItem,
				this.helpMenuItem});
			//
			// fileMenuItem
			//
			this.fileMenuItem.Index = 0;
			this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.newMessageMenuItem,
				this.openMenuItem,
				this.sendReceiveMenuItem,
				this.fileSeparatorMenuItem1,
				this.deleteMenuItem,
				this.permanentlyDeleteMenuItem,
				this.emptyDeletedItemsMenuItem,
				this.fileSeparatorMenuItem2,
				this.exitMenuItem});
			this.fileMenuItem.Text = "&File";
			//
			// newMessageMenuItem
			//
			this.newMessageMenuItem.Index = 0;
			this.newMessageMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.newMessageMenuItem.Text = "&New Message";
			this.newMessageMenuItem.Click += new System.EventHandler(this.newMessageMenuItem_Click);
			//
			// openMenuItem
			//
			this.openMenuItem.Index = 1;
			this.openMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.openMenuItem.Text = "&Open";
			this.openMenuItem.Click += new System.EventHandler(this.openMenuItem_Click);
			//
			// sendReceiveMenuItem
			//
			this.sendReceiveMenuItem.Index = 2;
			this.sendReceiveMenuItem.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.sendReceiveMenuItem.Text = "Send/&Receive";
			this.sendReceiveMenuItem.Click += new System.EventHandler(this.sendReceiveMenuItem_Click);
			//
			// fileSeparatorMenuItem1
			//
			this.fileSeparatorMenuItem1.Index = 3;
			this.fileSeparatorMenuItem1.Text = "-";
			//
			// deleteMenuItem
			//
			this.deleteMenuItem.Index = 4;
			this.deleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.deleteMenuItem.Text = "&Delete";
			this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
			//
			// permanentlyDeleteMenuItem
			//
			this.permanentlyDeleteMenuItem.Index = 5;
			this.permanentlyDeleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.ShiftDel;
			this.permanentlyDeleteMenuItem.Text = "&Permanently Delete";
			this.permanentlyDeleteMenuItem.Click += new System.EventHandler(this.permanentlyDeleteMenuItem_Click);
			//
			// emptyDeletedItemsMenuItem
			//
			this.emptyDeletedItemsMenuItem.Index = 6;
			this.emptyDeletedItemsMenuItem.Text = "Empty Deleted &Items";
			this.emptyDeletedItemsMenuItem.Click += new System.EventHandler(this.emptyDeletedItemsMenuItem_Click);
			//
			// fileSeparatorMenuItem2
			//
			this.fileSeparatorMenuItem2.Index = 7;
			this.fileSeparatorMenuItem2.Text = "-";
			//
			// exitMenuItem
			//
			this.exitMenuItem.Index = 8;
			this.exitMenuItem.Text = "E&xit";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			//
			// toolsMenuItem
			//
			this.toolsMenuItem.Index = 1;
			this.toolsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.addressBookMenuItem,
				this.messageTemplatesMenuItem,
				this.signatureMenuItem,
				this.toolsSeparatorMenuItem,
				this.checkMessageCreditsMenuItem,
				this.buyMessageCreditsMenuItem,
				this.productActivationMenuItem});
			this.toolsMenuItem.Text = "&Tools";
			//
			// addressBookMenuItem
			//
			this.addressBookMenuItem.Index = 0;
			this.addressBookMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftB;
			this.addressBookMenuItem.Text = "&Address Book";
			this.addressBookMenuItem.Click += new System.EventHandler(this.addressBookMenuItem_Click);
			//
			// messageTemplatesMenuItem
			//
			this.messageTemplatesMenuItem.Index = 1;
			this.messageTemplatesMenuItem.Text = "Message &Templates";
			this.messageTemplatesMenuItem.Click += new System.EventHandler(this.messageTemplatesMenuItem_Click);
			//
			// signatureMenuItem
			//
			this.signatureMenuItem.Index = 2;
			this.signatureMenuItem.Text = "&Signature...";
			this.signatureMenuItem.Click += new System.EventHandler(this.signatureMenuItem_Click);
			//
			// toolsSeparatorMenuItem
			//
			this.toolsSeparatorMenuItem.Index = 3;
			this.toolsSeparatorMenuItem.Text = "-";
			//
			// checkMessageCreditsMenuItem
			//
			this.checkMessageCreditsMenuItem.Index = 4;
			this.checkMessageCreditsMenuItem.Text = "&Check Message Credits";
			this.checkMessageCreditsMenuItem.Click += new System.EventHandler(this.checkMessageCreditsMenuItem_Click);
			//
			// buyMessageCreditsMenuItem
			//
			this.buyMessageCreditsMenuItem.Index = 5;
			this.buyMessageCreditsMenuItem.Text = "&Buy Message Credits...";
			this.buyMessageCreditsMenuItem.Click += new System.EventHandler(this.buyMessageCreditsMenuItem_Click);
			//
			// productActivationMenuItem
			//
			this.productActivationMenuItem.Index = 6;
			this.productActivationMenuItem.Text = "Product &Activation...";
			this.productActivationMenuItem.Click += new System.EventHandler(this.productActivationMenuItem_Click);
			//
			// helpMenuItem
			//
			this.helpMenuItem.Index = 2;
			this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.aboutMenuItem});
			this.helpMenuItem.Text = "&Help";
			//
			// aboutMenuItem
			//
			this.aboutMenuItem.Index = 0;
			this.aboutMenuItem.Text = "&About " + App.Name;
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			//
			// foldersImageList
			//
			this.foldersImageList.ImageSize = new System.Drawing.Size(16, 16);
			//
			// documentsImageList
			//
			this.documentsImageList.ImageSize = new System.Drawing.Size(16, 16);
			//
			// foldersTreeView
			//
			this.foldersTreeView.Dock = System.Windows.Forms.DockStyle.Left;
			this.foldersTreeView.HideSelection = false;
			this.foldersTreeView.ImageList = this.foldersImageList;
			this.foldersTreeView.Name = "foldersTreeView";
			this.foldersTreeView.Size = new System.Drawing.Size(180, 451);
			this.foldersTreeView.TabIndex = 0;
			this.foldersTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.foldersTreeView_AfterSelect);
			//
			// foldersSplitter
			//
			this.foldersSplitter.Location = new System.Drawing.Point(180, 0);
			this.foldersSplitter.Name = "foldersSplitter";
			this.foldersSplitter.Size = new System.Drawing.Size(3, 451);
			this.foldersSplitter.TabIndex = 1;
			//
			// documentsListView
			//
			this.documentsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.documentsListView.FullRowSelect = true;
			this.documentsListView.HideSelection = false;
			this.documentsListView.MultiSelect = true;
			this.documentsListView.Name = "documentsListView";
			this.documentsListView.SmallImageList = this.documentsImageList;
			this.documentsListView.TabIndex = 2;
			this.documentsListView.View = System.Windows.Forms.View.Details;
			this.documentsListView.SelectedIndexChanged += new System.EventHandler(this.documentsListView_SelectedIndexChanged);
			this.documentsListView.DoubleClick += new System.EventHandler(this.openMenuItem_Click);
			//
			// previewSplitter
			//
			this.previewSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.previewSplitter.Name = "previewSplitter";
			this.previewSplitter.Size = new System.Drawing.Size(617, 3);
			this.previewSplitter.TabIndex = 3;
			//
			// previewPanel
			//
			this.previewPanel.Controls.Add(this.previewRichTextBox);
			this.previewPanel.Controls.Add(this.errorPanel);
			this.previewPanel.Controls.Add(this.previewHeaderPanel);
			this.previewPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.previewPanel.Name = "previewPanel";
			this.previewPanel.Size = new System.Drawing.Size(617, 200);
			this.previewPanel.TabIndex = 4;
			//
			// previewHeaderPanel
			//
			this.previewHeaderPanel.Controls.Add(this.fromCaptionLabel);
			this.previewHeaderPanel.Controls.Add(this.fromLabel);
			this.previewHeaderPanel.Controls.Add(this.toCaptionLabel);
			this.previewHeaderPanel.Controls.Add(this.toLabel);
			this.previewHeaderPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.previewHeaderPanel.Name = "previewHeaderPanel";
			this.previewHeaderPanel.Size = new System.Drawing.Size(617, 44);
			this.previewHeaderPanel.TabIndex = 0;
			//
			// fromCaptionLabel
			//
			this.fromCaptionLabel.Location = new System.Drawing.Point(4, 4);
			this.fromCaptionLabel.Name = "fromCaptionLabel";
			this.fromCaptionLabel.Size = new System.Drawing.Size(40, 16);
			this.fromCaptionLabel.TabIndex = 0;
			this.fromCaptionLabel.Text = "From:";
			//
			// fromLabel
			//
			this.fromLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.fromLabel.Location = new System.Drawing.Point(48, 4);
			this.fromLabel.Name = "fromLabel";
			this.fromLabel.Size = new System.Drawing.Size(560, 16);
			this.fromLabel.TabIndex = 1;
			//
			// toCaptionLabel
			//
			this.toCaptionLabel.Location = new System.Drawing.Point(4, 24);
			this.toCaptionLabel.Name = "toCaptionLabel";
			this.toCaptionLabel.Size = new System.Drawing.Size(40, 16);
			this.toCaptionLabel.TabIndex = 2;
			this.toCaptionLabel.Text = "To:";
			//
			// toLabel
			//
			this.toLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.toLabel.Location = new System.Drawing.Point(48, 24);
			this.toLabel.Name = "toLabel";
			this.toLabel.Size = new System.Drawing.Size(560, 16);
			this.toLabel.TabIndex = 3;
			//
			// errorPanel
			//
			this.errorPanel.BackColor = System.Drawing.SystemColors.Info;
			this.errorPanel.Controls.Add(this.errorLabel);
			this.errorPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.errorPanel.Name = "errorPanel";
			this.errorPanel.Size = new System.Drawing.Size(617, 24);
			this.errorPanel.TabIndex = 1;
			this.errorPanel.Visible = false;
			//
			// errorLabel
			//
			this.errorLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.errorLabel.ForeColor = System.Drawing.Color.DarkRed;
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.TabIndex = 0;
			this.errorLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// previewRichTextBox
			//
			this.previewRichTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.previewRichTextBox.Name = "previewRichTextBox";
			this.previewRichTextBox.ReadOnly = true;
			this.previewRichTextBox.TabIndex = 2;
			//
			// statusBar
			//
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.documentCountStatusBarPanel});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(800, 22);
			this.statusBar.TabIndex = 5;
			//
			// documentCountStatusBarPanel
			//
			this.documentCountStatusBarPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			//
			// SmsPressForm
			//
			this.ClientSize = new System.Drawing.Size(800, 473);
			this.Controls.Add(this.documentsListView);
			this.Controls.Add(this.previewSplitter);
			this.Controls.Add(this.previewPanel);
			this.Controls.Add(this.foldersSplitter);
			this.Controls.Add(this.foldersTreeView);
			this.Controls.Add(this.statusBar);
			this.Menu = this.mainMenu;
			this.Name = "SmsPressForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = App.Name;
			this.Load += new System.EventHandler(this.SmsPressForm_Load);
			this.Closed += new System.EventHandler(this.SmsPressForm_Closed);
			((System.ComponentModel.ISupportInitialize)(this.documentCountStatusBarPanel)).EndInit();
			this.errorPanel.ResumeLayout(false);
			this.previewHeaderPanel.ResumeLayout(false);
			this.previewPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region IInternetConnectionClient interface implementation

		/// <summary>
		/// Hands this form to the interface as its owner window; the form is also passed to each
		/// InternetConnection it creates.
		/// </summary>
		public IWin32Window IInternetConnectionClient_Owner
		{
			get { return this; }
		}

		#endregion

		#region Folder and document display

		/// <summary>
		/// Has the same signature as LoadFolderDocuments, so Invoke can call it again with the
		/// folder argument.
		/// </summary>
		private delegate void LoadFolderDocumentsDelegate(Folder folder);

		/// <summary>
		/// Shows the folder's documents; the sender's worker thread calls it too.
		/// </summary>
		public void LoadFolderDocuments(Folder folder)
		{
			if (InvokeRequired)
			{
				// Invoke blocks until the UI thread has run the call, and the return stops the
				// body from running a second time on the calling thread.
				Invoke(new LoadFolderDocumentsDelegate(LoadFolderDocuments), new object[] { folder });
				return;
			}
			// Columns are cleared as well as items, so LoadDocuments starts from a bare list and
			// no columns from the previous folder remain.
			documentsListView.Items.Clear();
			documentsListView.Columns.Clear();
			folder.LoadDocuments(documentsListView);
			// Sorts with the ListViewItemSorter installed in SmsPressForm_Load, then refreshes the
			// preview for the newly loaded items.
			documentsListView.Sort();
			UpdatePreviewPanel();
		}

		/// <summary>
		/// Previews the selected document, or clears the preview when none is selected.
		/// </summary>
		public void UpdatePreviewPanel()
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(UpdatePreviewPanel));
				return;
			}
			// MultiSelect is on, but only the first selected item is previewed.
			if (documentsListView.SelectedItems.Count > 0)
			{
				// The cast assumes every list item is a DocumentListViewItem; any other item type
				// throws InvalidCastException.
				DocumentListViewItem item = (DocumentListViewItem)documentsListView.SelectedItems[0];
				item.Document.Preview(this, fromLabel, toLabel, previewRichTextBox);
			}
			else
			{
				// Hides any error that an earlier Preview left showing, so an empty selection
				// never keeps stale error text.
				OnShowErrorPanel(false, null);
				fromLabel.Text = "";
				toLabel.Text = "";
				previewRichTextBox.Text = "";
			}
		}

		public void OnShowErrorPanel(bool show, string text)
		{
			errorLabel.Text = text;
			errorPanel.Visible = show;
		}

		public void OnFolderDocumentCountChanged(int count)
		{
			// For example, a count of 3 shows "3 Item(s)".
			documentCountStatusBarPanel.Text = count.ToString() + " Item(s)";
		}

		public void OnFolderDocumentCountNotApplicable()
		{
			documentCountStatusBarPanel.Text = "";
		}

		#endregion

		#region Event handlers

		private void SmsPressForm_Load(object sender, System.EventArgs e)
		{
			// FolderManager receives the tree and list before LoadAllFolders fills them. The
			// sorter is set before SelectedNode is assigned, because that assignment raises
			// AfterSelect, which loads and sorts the first folder. Nodes[0] needs at least one
			// loaded folder, otherwise it throws ArgumentOutOfRangeException.
			App.Instance.Initialize(this);
			App.Instance.UpdateDatabase();
			MergeFieldManager.Instance.Initialize();

			FolderManager.Instance.Initialize(this, foldersTreeView, documentsListView);
			FolderManager.Instance.LoadAllFolders();
			documentsListView.ListViewItemSorter = new MessageMTListViewSorter();
			foldersTreeView.ExpandAll();
			foldersTreeView.SelectedNode = foldersTreeView.Nodes[0];

			MessageMTSender.Instance.Initialize();

			// The activation prompt comes last, after the window, folders and sender are ready.
			if (!App.Instance.User.IsProductActivated)
			{
				App.Instance.DoProductActivation(this, true);
			}
		}

		private void SmsPressForm_Closed(object sender, System.EventArgs e)
		{
			// Runs after the window has closed, so the sender is terminated on every exit path,
			// including Exit, which calls Close.
			MessageMTSender.Instance.Terminate();
		}

		private void foldersTreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Assumes every tree node is a FolderTreeNode.
			LoadFolderDocuments(((FolderTreeNode)e.Node).Folder);
		}

		private void documentsListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdatePreviewPanel();
		}

		private void newMessageMenuItem_Click(object sender, System.EventArgs e)
		{
			new EditMessageForm().ShowDialog(this);
		}

		private void openMenuItem_Click(object sender, System.EventArgs e)
		{
			OpenSelectedMessage();
		}

		private void sendReceiveMenuItem_Click(object sender, System.EventArgs e)
		{
			// Sending starts only when the activation check returns true.
			if (App.Instance.CheckAndDoProductActivation(this))
			{
				MessageMTSender.Instance.Send();
			}
		}

		private void deleteMenuItem_Click(object sender, System.EventArgs e)
		{
			// The flag is the only difference from permanentlyDeleteMenuItem_Click, which passes
			// true.
			FolderManager.Instance.DeleteItems(false);
		}

		private void permanentlyDeleteMenuItem_Click(object sender, System.EventArgs e)
		{
			FolderManager.Instance.DeleteItems(true);
		}

		private void emptyDeletedItemsMenuItem_Click(object sender, System.EventArgs e)
		{
			// The cast requires the fixed folder of type DeletedItems to be a DeletedItemsFolder.
			DeletedItemsFolder deletedItemsFolder = (DeletedItemsFolder)FolderManager.Instance.GetFixedFolder(Folder.FolderType.DeletedItems);
			deletedItemsFolder.Empty(documentsListView);
		}

		private void exitMenuItem_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void addressBookMenuItem_Click(object sender, System.EventArgs e)
		{
			// The address book opens modeless, unlike the other tools, which open as modal
			// dialogs.
			new frmAddressBook().Show(this);
		}

		private void messageTemplatesMenuItem_Click(object sender, System.EventArgs e)
		{
			EditMessageMTTemplateDialog templateDialog = new EditMessageMTTemplateDialog();
			templateDialog.EditMode = EditMessageMTTemplateDialog.EditModeType.Organise;
			templateDialog.ShowDialog(this);
		}

		private void signatureMenuItem_Click(object sender, System.EventArgs e)
		{
			// The signature is read into the dialog and saved only when the user clicks OK; Cancel
			// discards the edits.
			Signature signature = new Signature();
			SignatureDialog signatureDialog = new SignatureDialog();
			signatureDialog.SignatureText = signature.SignatureText;
			signatureDialog.Append = signature.Append;
			if (signatureDialog.ShowDialog(this) == DialogResult.OK)
			{
				signature.SignatureText = signatureDialog.SignatureText;
				signature.Append = signatureDialog.Append;
				signature.Save();
			}
		}

		private void checkMessageCreditsMenuItem_Click(object sender, System.EventArgs e)
		{
			if (!App.Instance.CheckAndDoProductActivation(this))
			{
				return;
			}
			// The connection is created outside the try block so that finally can close it whether
			// the call succeeds or throws. Any exception, including one from Invoke, is shown as
			// its message.
			InternetConnection internetConnection = new InternetConnection(this);
			try
			{
				RpcUserSmsMTCreditsGet call = new RpcUserSmsMTCreditsGet(this, internetConnection);
				call.SetInputParameters(App.Instance.User.UserName, App.Instance.User.Password);
				// Invoke must come after SetInputParameters and before GetOutputParameters reads
				// the remaining credit count.
				call.Invoke();

				int smsMTCreditsRemaining;
				call.GetOutputParameters(out smsMTCreditsRemaining);
				App.Instance.UserInfo(this, "You have " + smsMTCreditsRemaining.ToString() + " message credits left.");
			}
			catch (Exception exception)
			{
				App.Instance.UserError(this, exception.Message);
			}
			finally
			{
				internetConnection.Close();
			}
		}

		private void buyMessageCreditsMenuItem_Click(object sender, System.EventArgs e)
		{
			if (App.Instance.CheckAndDoProductActivation(this))
			{
				new BuyMessageCreditsDialog().ShowDialog(this);
			}
		}

		private void productActivationMenuItem_Click(object sender, System.EventArgs e)
		{
			App.Instance.DoProductActivation(this, false);
		}

		private void aboutMenuItem_Click(object sender, System.EventArgs e)
		{
			new AboutDialog().ShowDialog(this);
		}

		#endregion

		#region Commands

		/// <summary>
		/// Opens the selected message in the editor when it is a draft, waiting to be sent or
		/// failed, then shows its folder again.
		/// </summary>
		private void OpenSelectedMessage()
		{
			// With nothing selected, the Open command and a double-click do nothing.
			if (documentsListView.SelectedItems.Count == 0)
			{
				return;
			}
			// Only the first selected item is used; the cast assumes the list holds
			// MessageMTDocument items.
			MessageMTDocument messageDoc = (MessageMTDocument)((DocumentListViewItem)documentsListView.SelectedItems[0]).Document;
			// Only these three statuses open the editor; any other status does nothing.
			switch (messageDoc.Status)
			{
				case MessageMTStatus.StatusType.Draft:
				case MessageMTStatus.StatusType.SendPending:
				case MessageMTStatus.StatusType.SendFailed:
					EditMessageForm editMessageForm = new EditMessageForm();
					editMessageForm.MessageDoc = messageDoc;
					editMessageForm.ShowDialog(this);
					// Reloads the folder that is selected in the tree after the modal editor
					// closes, so the list reflects any edits.
					LoadFolderDocuments(((FolderTreeNode)foldersTreeView.SelectedNode).Folder);
					break;
			}
		}

		#endregion
	}
}
