/*
 * Runs the address-book window: a group tree on the left, a recipient list on the right, a
 * quick-search box, a toolbar, menus and context menus that all lead into a small set of
 * operations. Each tree node's Tag holds a group id as text. Selecting a node has recipientManager
 * load that group's contacts, and ShowGroup then appends the group's sub-groups as extra rows;
 * every ShowGroup call follows a LoadRecipients for the same id. Creating, editing and deleting go
 * through modal dialogs or direct SQL on the group link tables, after which objCTreeView rebuilds
 * the tree or the list is reloaded. Column clicks and the Sort By menu share one comparer,
 * TheColumnSorter. Tree selection and list selection both rewrite which commands are enabled, so
 * whichever event ran last decides.
 */
using System;
using System.Data;
using System.Collections;
using System.Drawing;
using System.Timers;
using System.Configuration;
using System.ComponentModel;
using System.Windows.Forms;
using oLib.DBLibrary;
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	public class frmAddressBook : Form
	{
		private MainMenu mainMenu1;
		private MenuItem menuItem1;
		private MenuItem menuItem2;
		private MenuItem menuItem3;
		private MenuItem menuItem4;
		private MenuItem menuItem5;
		private MenuItem menuItem6;
		private MenuItem menuItem7;
		private MenuItem menuItem9;
		private MenuItem menuItem10;
		private MenuItem menuItem12;
		private MenuItem menuItem13;
		private MenuItem menuItem14;
		private MenuItem menuItem15;
		private MenuItem menuItem18;
		private MenuItem menuItem28;
		private MenuItem menuItem33;
		private MenuItem menuItem35;
		private MenuItem menuItem36;
		private MenuItem menuItem37;
		private MenuItem menuItem39;
		private StatusBar statusBar1;
		private ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		private TreeView treeView1;
		private Splitter splitter1;
		private Panel panel1;
		private ContextMenu contextMenuTree;
		private MenuItem menuItem45;
		private ContextMenu contextMenuList;
		private MenuItem menuItem52;
		private ToolBarButton tbBtnProp;
		private ToolBarButton tbBtnDelete;
		private ToolBarButton tbBtnFind;
		private ToolBarButton tbBtnAction;
		private MenuItem menuItem60;
		private System.Windows.Forms.StatusBarPanel listCountPanel;
		private MenuItem menuItem31;
		private MenuItem menuItemViewToolbar;
		private MenuItem menuItemViewStatusBar;
		private MenuItem menuItemViewGroups;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private MenuItem menuItem19;

		private MenuItem menuItem20;

		private MenuItem menuItem11;

		private MenuItem menuItem21;
        private ToolBarButton tbBtnNewContact;
        private ToolBarButton tbBtnNewGroup;
        private ListView recipientsListView;
        private MenuItem TCMenu_NewContact;
        private MenuItem TCMenu_NewGroup;
        private MenuItem TCMenu_EditGroup;
        private MenuItem TCMenu_GroupDelete;
        private MenuItem TCMenu_GroupProperty;
        private MenuItem LCmenu_NewContact;
        private MenuItem LCMenu_EditContact;
        private MenuItem LCMenu_SendSMS;
        private MenuItem LCMenu_DeleteContact;
        private MenuItem LCMenu_ContactProperty;
		/// <summary>
		/// Fills recipientsListView with the contacts of a group id, where 0 stands for the whole
		/// book, and saves, updates or deletes contacts for this form.
		/// </summary>
		private RecipientManager recipientManager;
        private MenuItem MenuSortName;
        private MenuItem MenuSortNickName;
        private MenuItem MenuSortMobile;
        private MenuItem menuItem8;
        private MenuItem MenuOrderAsc;
        private MenuItem MenuOrderDes;
		/// <summary>
		/// Stays false unless the bool constructor sets it.
		/// </summary>
		private bool forSms = false;
        /// <summary>
        /// Passed to frmGroupDetails as its RecipientsList when a group is created from the File
        /// menu or the toolbar.
        /// </summary>
        ArrayList recipientsList = new ArrayList();
        /// <summary>
        /// Rebuilds the group tree into treeView1 after imports, finds and group edits; deleting a
        /// group removes its node directly instead.
        /// </summary>
        CTreeView objCTreeView;
        private MenuItem menuSortBy;
        private MenuItem MenuSortField1;
        private MenuItem MenuSortField5;
        private MenuItem MenuSortField4;
        private MenuItem MenuSortField3;
        private MenuItem MenuSortField2;
        private MenuItem MenuShowSmall;
        private MenuItem MenuShowLarge;
        private MenuItem MenuShowList;
        private MenuItem MenuShowDetail;
		
        /// <summary>
        /// Comparer attached as the list's ListViewItemSorter on load. CurrentColumn is both the
        /// list column and the Sort By menu position (0 Name, 1 Nick Name, 2 Mobile, 3 to 7 the
        /// custom fields). SortingOrder is 0 for ascending and 1 for descending, and the
        /// Ascending/Descending checks mirror it.
        /// </summary>
        ColumnSorter TheColumnSorter=new ColumnSorter();
        private TextBox tbSearch;
        private System.Windows.Forms.ImageList imageList2;
        private MenuItem menuItem16;
        private MenuItem TCMenu_SendSMS;

		public frmAddressBook() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Building the tree and setting up ContactManager share one try. A failure is shown to
			// the user and the form still opens, with whatever tree was built before the error.
			try
			{
                objCTreeView = new CTreeView();
				objCTreeView.PopulateTree(treeView1);
				ContactManager.Instance.Initialize(this, treeView1, recipientsListView);
			}
			catch(Exception exc)
			{
				App.Instance.UserError(this,"There is some problem while creating group tree.\n"+exc.Message);
			}
			// Created outside the try, so the list can still be filled when building the tree has
			// failed.
			recipientManager = new RecipientManager(this, recipientsListView);
		}



		/// <summary>
		/// Loads the whole book (group 0) and selects the first row. Selecting it raises
		/// SelectedIndexChanged, and CheckRecipient then enables the single-item commands. An empty
		/// list leaves everything unselected.
		/// </summary>
		private void OnLoadRecipients()
		{
			recipientManager.LoadRecipients(0);
			if(recipientsListView.Items.Count>0)
			{
				recipientsListView.Items[0].Selected=true;
			}
		}

		/// <summary>
		/// The parameterless constructor builds the layout, the tree, ContactManager and
		/// recipientManager; forSms is recorded here.
		/// </summary>
		public frmAddressBook(bool sms) : this()
		{
			forSms = sms;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmAddressBook));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem10 = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.menuItem14 = new System.Windows.Forms.MenuItem();
            this.menuItem15 = new System.Windows.Forms.MenuItem();
            this.menuItem18 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem60 = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItemViewToolbar = new System.Windows.Forms.MenuItem();
            this.menuItemViewStatusBar = new System.Windows.Forms.MenuItem();
            this.menuItemViewGroups = new System.Windows.Forms.MenuItem();
            this.menuItem28 = new System.Windows.Forms.MenuItem();
            this.MenuShowSmall = new System.Windows.Forms.MenuItem();
            this.MenuShowLarge = new System.Windows.Forms.MenuItem();
            this.MenuShowList = new System.Windows.Forms.MenuItem();
            this.MenuShowDetail = new System.Windows.Forms.MenuItem();
            this.menuItem33 = new System.Windows.Forms.MenuItem();
            this.menuSortBy = new System.Windows.Forms.MenuItem();
            this.MenuSortName = new System.Windows.Forms.MenuItem();
            this.MenuSortNickName = new System.Windows.Forms.MenuItem();
            this.MenuSortMobile = new System.Windows.Forms.MenuItem();
            this.MenuSortField1 = new System.Windows.Forms.MenuItem();
            this.MenuSortField2 = new System.Windows.Forms.MenuItem();
            this.MenuSortField3 = new System.Windows.Forms.MenuItem();
            this.MenuSortField4 = new System.Windows.Forms.MenuItem();
            this.MenuSortField5 = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.MenuOrderAsc = new System.Windows.Forms.MenuItem();
            this.MenuOrderDes = new System.Windows.Forms.MenuItem();
            this.menuItem35 = new System.Windows.Forms.MenuItem();
            this.menuItem36 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem37 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem39 = new System.Windows.Forms.MenuItem();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.listCountPanel = new System.Windows.Forms.StatusBarPanel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.tbBtnNewContact = new System.Windows.Forms.ToolBarButton();
            this.tbBtnNewGroup = new System.Windows.Forms.ToolBarButton();
            this.tbBtnProp = new System.Windows.Forms.ToolBarButton();
            this.tbBtnDelete = new System.Windows.Forms.ToolBarButton();
            this.tbBtnFind = new System.Windows.Forms.ToolBarButton();
            this.tbBtnAction = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenuTree = new System.Windows.Forms.ContextMenu();
            this.TCMenu_NewContact = new System.Windows.Forms.MenuItem();
            this.TCMenu_NewGroup = new System.Windows.Forms.MenuItem();
            this.menuItem45 = new System.Windows.Forms.MenuItem();
            this.TCMenu_EditGroup = new System.Windows.Forms.MenuItem();
            this.TCMenu_GroupDelete = new System.Windows.Forms.MenuItem();
            this.TCMenu_GroupProperty = new System.Windows.Forms.MenuItem();
            this.menuItem16 = new System.Windows.Forms.MenuItem();
            this.TCMenu_SendSMS = new System.Windows.Forms.MenuItem();
            this.imageList2 = new System.Windows.Forms.ImageList(this.components);
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.recipientsListView = new System.Windows.Forms.ListView();
            this.contextMenuList = new System.Windows.Forms.ContextMenu();
            this.LCmenu_NewContact = new System.Windows.Forms.MenuItem();
            this.menuItem52 = new System.Windows.Forms.MenuItem();
            this.LCMenu_EditContact = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.LCMenu_SendSMS = new System.Windows.Forms.MenuItem();
            this.menuItem31 = new System.Windows.Forms.MenuItem();
            this.LCMenu_DeleteContact = new System.Windows.Forms.MenuItem();
            this.LCMenu_ContactProperty = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.listCountPanel)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem6,
            this.menuItem7,
            this.menuItem9,
            this.menuItem10,
            this.menuItem12,
            this.menuItem13,
            this.menuItem14,
            this.menuItem15,
            this.menuItem18});
            this.menuItem1.Text = "File";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 0;
            this.menuItem6.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.menuItem6.Text = "New Contact...";
            this.menuItem6.Click += new System.EventHandler(this.menuItem6_Click);
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 1;
            this.menuItem7.Shortcut = System.Windows.Forms.Shortcut.CtrlG;
            this.menuItem7.Text = "New Group...";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 2;
            this.menuItem9.Text = "-";
            // 
            // menuItem10
            // 
            this.menuItem10.Index = 3;
            this.menuItem10.Text = "&Properties";
            this.menuItem10.Click += new System.EventHandler(this.menuItem10_Click);
            // 
            // menuItem12
            // 
            this.menuItem12.Index = 4;
            this.menuItem12.Text = "-";
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 5;
            this.menuItem13.Text = "Import...";
            this.menuItem13.Click += new System.EventHandler(this.menuItem13_Click);
            // 
            // menuItem14
            // 
            this.menuItem14.Index = 6;
            this.menuItem14.Text = "Export...";
            this.menuItem14.Click += new System.EventHandler(this.menuItem14_Click);
            // 
            // menuItem15
            // 
            this.menuItem15.Index = 7;
            this.menuItem15.Text = "-";
            // 
            // menuItem18
            // 
            this.menuItem18.Index = 8;
            this.menuItem18.Text = "&Close";
            this.menuItem18.Click += new System.EventHandler(this.menuItem18_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem60,
            this.menuItem11,
            this.menuItem19,
            this.menuItem20});
            this.menuItem2.Text = "Edit";
            // 
            // menuItem60
            // 
            this.menuItem60.Index = 0;
            this.menuItem60.Text = "Edit Contact";
            this.menuItem60.Click += new System.EventHandler(this.menuItem60_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 1;
            this.menuItem11.Text = "Edit Group";
            this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click_1);
            // 
            // menuItem19
            // 
            this.menuItem19.Index = 2;
            this.menuItem19.Text = "-";
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 3;
            this.menuItem20.Text = "Delete";
            this.menuItem20.Click += new System.EventHandler(this.menuItem20_Click_1);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemViewToolbar,
            this.menuItemViewStatusBar,
            this.menuItemViewGroups,
            this.menuItem28,
            this.MenuShowSmall,
            this.MenuShowLarge,
            this.MenuShowList,
            this.MenuShowDetail,
            this.menuItem33,
            this.menuSortBy,
            this.menuItem35,
            this.menuItem36});
            this.menuItem3.Text = "View";
            // 
            // menuItemViewToolbar
            // 
            this.menuItemViewToolbar.Checked = true;
            this.menuItemViewToolbar.Index = 0;
            this.menuItemViewToolbar.Text = "Toolbar";
            this.menuItemViewToolbar.Click += new System.EventHandler(this.menuItemViewToolbar_Click);
            // 
            // menuItemViewStatusBar
            // 
            this.menuItemViewStatusBar.Checked = true;
            this.menuItemViewStatusBar.Index = 1;
            this.menuItemViewStatusBar.Text = "Status Bar";
            this.menuItemViewStatusBar.Click += new System.EventHandler(this.menuItemViewStatusBar_Click);
            // 
            // menuItemViewGroups
            // 
            this.menuItemViewGroups.Checked = true;
            this.menuItemViewGroups.Index = 2;
            this.menuItemViewGroups.Text = "Groups";
            this.menuItemViewGroups.Click += new System.EventHandler(this.menuItemViewGroups_Click);
            // 
            // menuItem28
            // 
            this.menuItem28.Index = 3;
            this.menuItem28.Text = "-";
            // 
            // MenuShowSmall
            // 
            this.MenuShowSmall.Index = 4;
            this.MenuShowSmall.RadioCheck = true;
            this.MenuShowSmall.Text = "Small Icons";
            this.MenuShowSmall.Click += new System.EventHandler(this.menuItemSmallIcon_Click);
            // 
            // MenuShowLarge
            // 
            this.MenuShowLarge.Index = 5;
            this.MenuShowLarge.RadioCheck = true;
            this.MenuShowLarge.Text = "Large Icons";
            this.MenuShowLarge.Click += new System.EventHandler(this.menuItemLargeIcon_Click);
            // 
            // MenuShowList
            // 
            this.MenuShowList.Index = 6;
            this.MenuShowList.RadioCheck = true;
            this.MenuShowList.Text = "List";
            this.MenuShowList.Click += new System.EventHandler(this.menuItemList_Click);
            // 
            // MenuShowDetail
            // 
            this.MenuShowDetail.Checked = true;
            this.MenuShowDetail.Index = 7;
            this.MenuShowDetail.RadioCheck = true;
            this.MenuShowDetail.Text = "Details";
            this.MenuShowDetail.Click += new System.EventHandler(this.menuItemDetail_Click);
            // 
            // menuItem33
            // 
            this.menuItem33.Index = 8;
            this.menuItem33.Text = "-";
            // 
            // menuSortBy
            // 
            this.menuSortBy.Index = 9;
            this.menuSortBy.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.MenuSortName,
            this.MenuSortNickName,
            this.MenuSortMobile,
            this.MenuSortField1,
            this.MenuSortField2,
            this.MenuSortField3,
            this.MenuSortField4,
            this.MenuSortField5,
            this.menuItem8,
            this.MenuOrderAsc,
            this.MenuOrderDes});
            this.menuSortBy.Text = "Sort By";
            // 
            // MenuSortName
            // 
            this.MenuSortName.Checked = true;
            this.MenuSortName.Index = 0;
            this.MenuSortName.RadioCheck = true;
            this.MenuSortName.Text = "Name";
            this.MenuSortName.Click += new System.EventHandler(this.MenuSortName_Click);
            // 
            // MenuSortNickName
            // 
            this.MenuSortNickName.Index = 1;
            this.MenuSortNickName.RadioCheck = true;
            this.MenuSortNickName.Text = "Nick Name";
            this.MenuSortNickName.Click += new System.EventHandler(this.MenuSortNickName_Click);
            // 
            // MenuSortMobile
            // 
            this.MenuSortMobile.Index = 2;
            this.MenuSortMobile.RadioCheck = true;
            this.MenuSortMobile.Text = "Mobile";
            this.MenuSortMobile.Click += new System.EventHandler(this.MenuSortMobile_Click);
            // 
            // MenuSortField1
            // 
            this.MenuSortField1.Index = 3;
            this.MenuSortField1.RadioCheck = true;
            this.MenuSortField1.Text = "CustomField1";
            this.MenuSortField1.Click += new System.EventHandler(this.MenuSortField1_Click);
            // 
            // MenuSortField2
            // 
            this.MenuSortField2.Index = 4;
            this.MenuSortField2.RadioCheck = true;
            this.MenuSortField2.Text = "CustomField2";
            this.MenuSortField2.Click += new System.EventHandler(this.MenuSortField2_Click);
            // 
            // MenuSortField3
            // 
            this.MenuSortField3.Index = 5;
            this.MenuSortField3.RadioCheck = true;
            this.MenuSortField3.Text = "CustomField3";
            this.MenuSortField3.Click += new System.EventHandler(this.MenuSortField3_Click);
            // 
            // MenuSortField4
            // 
            this.MenuSortField4.Index = 6;
            this.MenuSortField4.RadioCheck = true;
            this.MenuSortField4.Text = "CustomField4";
            this.MenuSortField4.Click += new System.EventHandler(this.MenuSortField4_Click);
            // 
            // MenuSortField5
            // 
            this.MenuSortField5.Index = 7;
            this.MenuSortField5.RadioCheck = true;
            this.MenuSortField5.Text = "CustomField5";
            this.MenuSortField5.Click += new System.EventHandler(this.MenuSortField5_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 8;
            this.menuItem8.Text = "-";
            // 
            // MenuOrderAsc
            // 
            this.MenuOrderAsc.Checked = true;
            this.MenuOrderAsc.Index = 9;
            this.MenuOrderAsc.RadioCheck = true;
            this.MenuOrderAsc.Text = "Ascending";
            this.MenuOrderAsc.Click += new System.EventHandler(this.MenuOrderAsc_Click);
            // 
            // MenuOrderDes
            // 
            this.MenuOrderDes.Index = 10;
            this.MenuOrderDes.RadioCheck = true;
            this.MenuOrderDes.Text = "Descending";
            this.MenuOrderDes.Click += new System.EventHandler(this.MenuOrderDes_Click);
            // 
            // menuItem35
            // 
            this.menuItem35.Index = 10;
            this.menuItem35.Text = "-";
            // 
            // menuItem36
            // 
            this.menuItem36.Index = 11;
            this.menuItem36.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuItem36.Text = "Refresh";
            this.menuItem36.Click += new System.EventHandler(this.menuItem36_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 3;
            this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem37});
            this.menuItem4.Text = "Tools";
            // 
            // menuItem37
            // 
            this.menuItem37.Index = 0;
            this.menuItem37.Text = "New SMS Message";
            this.menuItem37.Click += new System.EventHandler(this.menuItem37_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 4;
            this.menuItem5.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem39});
            this.menuItem5.Text = "Help";
            // 
            // menuItem39
            // 
            this.menuItem39.Index = 0;
            this.menuItem39.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.menuItem39.Text = "Contents And Index";
            this.menuItem39.Click += new System.EventHandler(this.menuItem39_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 503);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.listCountPanel});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(767, 22);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 0;
            // 
            // listCountPanel
            // 
            this.listCountPanel.Text = "Address Book";
            this.listCountPanel.Width = 760;
            // 
            // toolBar1
            // 
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbBtnNewContact,
            this.tbBtnNewGroup,
            this.tbBtnProp,
            this.tbBtnDelete,
            this.tbBtnFind,
            this.tbBtnAction});
            this.toolBar1.Divider = false;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(767, 38);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // tbBtnNewContact
            // 
            this.tbBtnNewContact.ImageIndex = 0;
            this.tbBtnNewContact.Text = "New Contact";
            this.tbBtnNewContact.ToolTipText = "New Contact";
            // 
            // tbBtnNewGroup
            // 
            this.tbBtnNewGroup.ImageIndex = 6;
            this.tbBtnNewGroup.Text = "New Group";
            this.tbBtnNewGroup.ToolTipText = "New Group";
            // 
            // tbBtnProp
            // 
            this.tbBtnProp.ImageIndex = 1;
            this.tbBtnProp.Text = "Properties";
            this.tbBtnProp.ToolTipText = "Properties";
            // 
            // tbBtnDelete
            // 
            this.tbBtnDelete.ImageIndex = 2;
            this.tbBtnDelete.Text = "Delete";
            this.tbBtnDelete.ToolTipText = "Delete";
            // 
            // tbBtnFind
            // 
            this.tbBtnFind.ImageIndex = 3;
            this.tbBtnFind.Text = "Find Contacts";
            this.tbBtnFind.ToolTipText = "Find Contacts";
            // 
            // tbBtnAction
            // 
            this.tbBtnAction.ImageIndex = 4;
            this.tbBtnAction.Text = "New SMS Message";
            this.tbBtnAction.ToolTipText = "New SMS Message";
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // treeView1
            // 
            this.treeView1.ContextMenu = this.contextMenuTree;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeView1.HideSelection = false;
            this.treeView1.ImageIndex = 1;
            this.treeView1.ImageList = this.imageList2;
            this.treeView1.Location = new System.Drawing.Point(0, 38);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 1;
            this.treeView1.Size = new System.Drawing.Size(201, 465);
            this.treeView1.TabIndex = 2;
            this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView1_KeyDown);
            this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView1_MouseDown);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // contextMenuTree
            // 
            this.contextMenuTree.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.TCMenu_NewContact,
            this.TCMenu_NewGroup,
            this.menuItem45,
            this.TCMenu_EditGroup,
            this.TCMenu_GroupDelete,
            this.TCMenu_GroupProperty,
            this.menuItem16,
            this.TCMenu_SendSMS});
            // 
            // TCMenu_NewContact
            // 
            this.TCMenu_NewContact.Index = 0;
            this.TCMenu_NewContact.Text = "New Contact";
            this.TCMenu_NewContact.Click += new System.EventHandler(this.menuItem42_Click);
            // 
            // TCMenu_NewGroup
            // 
            this.TCMenu_NewGroup.Index = 1;
            this.TCMenu_NewGroup.Text = "New Group";
            this.TCMenu_NewGroup.Click += new System.EventHandler(this.menuItem8_Click_1);
            // 
            // menuItem45
            // 
            this.menuItem45.Index = 2;
            this.menuItem45.Text = "-";
            // 
            // TCMenu_EditGroup
            // 
            this.TCMenu_EditGroup.Index = 3;
            this.TCMenu_EditGroup.Text = "Edit ";
            this.TCMenu_EditGroup.Click += new System.EventHandler(this.TCMenu_EditGroup_Click);
            // 
            // TCMenu_GroupDelete
            // 
            this.TCMenu_GroupDelete.Index = 4;
            this.TCMenu_GroupDelete.Text = "Delete";
            this.TCMenu_GroupDelete.Click += new System.EventHandler(this.menuItem46_Click);
            // 
            // TCMenu_GroupProperty
            // 
            this.TCMenu_GroupProperty.Index = 5;
            this.TCMenu_GroupProperty.Text = "Properties";
            this.TCMenu_GroupProperty.Click += new System.EventHandler(this.menuItem47_Click);
            // 
            // menuItem16
            // 
            this.menuItem16.Index = 6;
            this.menuItem16.Text = "-";
            // 
            // TCMenu_SendSMS
            // 
            this.TCMenu_SendSMS.Index = 7;
            this.TCMenu_SendSMS.Text = "Send SMS";
            this.TCMenu_SendSMS.Click += new System.EventHandler(this.TCMenu_SendSMS_Click);
            // 
            // imageList2
            // 
            this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
            this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(201, 38);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 465);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label1,
            this.tbSearch});
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.panel1.Location = new System.Drawing.Point(204, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(563, 34);
            this.panel1.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(157, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "Type Name For Quick Search:";
            // 
            // tbSearch
            // 
            this.tbSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.tbSearch.Location = new System.Drawing.Point(168, 4);
            this.tbSearch.MaxLength = 15;
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.Size = new System.Drawing.Size(242, 22);
            this.tbSearch.TabIndex = 4;
            this.tbSearch.Text = "";
            this.tbSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbSearch_KeyUp);
            // 
            // recipientsListView
            // 
            this.recipientsListView.ContextMenu = this.contextMenuList;
            this.recipientsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recipientsListView.FullRowSelect = true;
            this.recipientsListView.HideSelection = false;
            this.recipientsListView.LargeImageList = this.imageList2;
            this.recipientsListView.Location = new System.Drawing.Point(204, 72);
            this.recipientsListView.Name = "recipientsListView";
            this.recipientsListView.Size = new System.Drawing.Size(563, 431);
            this.recipientsListView.SmallImageList = this.imageList2;
            this.recipientsListView.TabIndex = 3;
            this.recipientsListView.View = System.Windows.Forms.View.Details;
            this.recipientsListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.recipientsListView_KeyDown);
            this.recipientsListView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.recipientsListView_MouseDown);
            this.recipientsListView.GotFocus += new System.EventHandler(this.recipientsListView_GotFocus);
            this.recipientsListView.DoubleClick += new System.EventHandler(this.recipientsListView_DoubleClick);
            this.recipientsListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.recipientsListView_ColumnClick);
            this.recipientsListView.SelectedIndexChanged += new System.EventHandler(this.recipientsListView_SelectedIndexChanged);
            // 
            // contextMenuList
            // 
            this.contextMenuList.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.LCmenu_NewContact,
            this.menuItem52,
            this.LCMenu_EditContact,
            this.menuItem21,
            this.LCMenu_SendSMS,
            this.menuItem31,
            this.LCMenu_DeleteContact,
            this.LCMenu_ContactProperty});
            // 
            // LCmenu_NewContact
            // 
            this.LCmenu_NewContact.Index = 0;
            this.LCmenu_NewContact.Text = "New Contact";
            this.LCmenu_NewContact.Click += new System.EventHandler(this.menuItem50_Click);
            // 
            // menuItem52
            // 
            this.menuItem52.Index = 1;
            this.menuItem52.Text = "-";
            // 
            // LCMenu_EditContact
            // 
            this.LCMenu_EditContact.Index = 2;
            this.LCMenu_EditContact.Text = "Edit";
            this.LCMenu_EditContact.Click += new System.EventHandler(this.LCMenu_EditContact_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 3;
            this.menuItem21.Text = "-";
            // 
            // LCMenu_SendSMS
            // 
            this.LCMenu_SendSMS.Index = 4;
            this.LCMenu_SendSMS.Text = "Send SMS";
            this.LCMenu_SendSMS.Click += new System.EventHandler(this.menuItem29_Click);
            // 
            // menuItem31
            // 
            this.menuItem31.Index = 5;
            this.menuItem31.Text = "-";
            // 
            // LCMenu_DeleteContact
            // 
            this.LCMenu_DeleteContact.Index = 6;
            this.LCMenu_DeleteContact.Text = "Delete";
            this.LCMenu_DeleteContact.Click += new System.EventHandler(this.menuItem56_Click);
            // 
            // LCMenu_ContactProperty
            // 
            this.LCMenu_ContactProperty.Index = 7;
            this.LCMenu_ContactProperty.Text = "Properties";
            this.LCMenu_ContactProperty.Click += new System.EventHandler(this.menuItem57_Click);
            // 
            // frmAddressBook
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(767, 525);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.recipientsListView,
            this.panel1,
            this.splitter1,
            this.treeView1,
            this.toolBar1,
            this.statusBar1});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Menu = this.mainMenu1;
            this.Name = "frmAddressBook";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Contacts";
            this.Load += new System.EventHandler(this.frmAddressBook_Load);
            ((System.ComponentModel.ISupportInitialize)(this.listCountPanel)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private void menuItem6_Click(object sender, System.EventArgs e)
		{
			OnNewContact();
		}

		private void menuItem18_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			Common.ShowContactForm();
		}

		/// <summary>
		/// File &gt; New Group goes through OnEditGroup, which opens frmGroupDetails without a
		/// group id.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			OnEditGroup();
		}

		private void menuItem40_Click(object sender, System.EventArgs e)
		{
			Common.ShowGroupForm();
		}
		/// <summary>
		/// When no group or the tag-0 group is selected, the selected recipients are deleted
		/// outright. Otherwise they are only unlinked from the selected group.
		/// </summary>
		private void OnDelete()
		{
			// The empty-selection warning applies only while the list has focus; from elsewhere
			// the method goes on with whatever is selected.
			if(recipientsListView.ContainsFocus)
			{
				if(recipientsListView.SelectedItems.Count<=0)
				{
					App.Instance.UserWarning(this,"Please select group/contact to be deleted.");
					return;
				}

			}
			// Every tree Tag must parse as an int. Tag 0 is treated the same as having no group
			// selected, and no confirmation is asked here.
			if(((treeView1.SelectedNode==null) || (int.Parse(treeView1.SelectedNode.Tag.ToString())==0)))
			{
				recipientManager.RemoveAndDeleteRecipients();
				return;
			}

			// if we are in group here
			if(App.Instance.UserYesNo(this, "Are you sure you want to remove selected items from group?") == DialogResult.Yes)
			{
				// Unlinking touches only the link tables: T_DistributionGroup for sub-group rows
				// and T_GroupContacts for contact rows. The group and contact records themselves
				// are kept.
				DBHandler db = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				int groupId = int.Parse(treeView1.SelectedNode.Tag.ToString());
				// The first pass takes out sub-group rows, unlinking each from the current group
				// as its parent.
				foreach ( RecipientListViewItem item in recipientsListView.SelectedItems )
				{
					if( item.Recipient.GetRecipientType() == Recipient.RecipientType.Distribution )
					{
						string sqlString1 = "Delete From T_DistributionGroup Where parentGroup_id="+groupId+" and Group_id="+item.Recipient.ID;
						db.ExecSQLNoRec(sqlString1);
						item.Remove();
					}
				}
				// Rows removed by the first pass are no longer in the list, so this pass sees only
				// contact rows. For group 5 and contact 12 it runs "Delete From T_GroupContacts
				// Where Group_id=5 and Contact_id= 12".
				foreach ( ListViewItem lvItem in recipientsListView.SelectedItems)
				{
					RecipientListViewItem rcItem = (RecipientListViewItem) lvItem;
					string sqlString = "Delete From T_GroupContacts Where Group_id="+groupId+" and Contact_id= "+rcItem.Recipient.ID;
					db.ExecSQLNoRec(sqlString);
					lvItem.Remove();
				}
			}
		}
		/// <summary>
		/// Opens an empty group dialog seeded with recipientsList. On OK the tree is cleared and
		/// then rebuilt.
		/// </summary>
		private void OnEditGroup()
		{
            frmGroupDetails dlg = new frmGroupDetails();
			dlg.RecipientsList = recipientsList;
            DialogResult result = dlg.ShowDialog(this);
			if(result == DialogResult.OK)
			{
				treeView1.Nodes.Clear();
				objCTreeView.PopulateTree(treeView1);				
			}
		}

		private void OnUpdateRecipients()
		{
			
		}

		/// <summary>
		/// One handler serves all six toolbar buttons, matched by reference. New Group goes through
		/// OnEditGroup, the same path as File &gt; New Group.
		/// </summary>
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == tbBtnNewContact)
			{
				OnNewContact();
			}
			else if(e.Button == tbBtnNewGroup)
			{
				OnEditGroup();
			}
			else if(e.Button == tbBtnFind)
			{
				DoFind();
			}
			else if(e.Button == tbBtnDelete)
			{
				DoDelete();
			}
			else if(e.Button == tbBtnProp)
			{
				Property();
			}
			else if(e.Button == tbBtnAction)
			{
				SendSMS();
			}
		}

		/// <summary>
		/// Opens the find dialog. Only when it reports that the address book changed does it
		/// rebuild the tree and try to restore the previously selected group.
		/// </summary>
		private void DoFind()
		{
			frmFind findForm = new frmFind();
			findForm.ShowDialog();
			if(findForm.IsAddressBookUpdated)
			{
				// 0 stands for "nothing was selected".
				int selectedParentGroup = 0;
				if(treeView1.SelectedNode!= null)
				{
					selectedParentGroup = int.Parse(treeView1.SelectedNode.Tag.ToString());
				}
				objCTreeView.PopulateTree(treeView1);				

				// Only the direct children of the first root node are searched, so a deeper group
				// or the root itself is not reselected. Setting SelectedNode raises AfterSelect,
				// which also loads that group.
				foreach(TreeNode node in treeView1.Nodes[0].Nodes)
				{
					if(int.Parse(node.Tag.ToString())==selectedParentGroup)
					{
						treeView1.SelectedNode = node;
						break;
					}
				}
				if(treeView1.SelectedNode!=null)
				{
					// Ids above 1 load that group and its sub-groups. Ids 0 and 1 both fall back
					// to the whole book; for example, a remembered id 1 shows group 0.
					if(selectedParentGroup>1)
					{
						recipientManager.LoadRecipients(selectedParentGroup);
						ShowGroup(selectedParentGroup);
					}
					else
					{
						recipientManager.LoadRecipients(0);
						ShowGroup(0);
					}
				}
				else
				{
					recipientManager.LoadRecipients(0);
					ShowGroup(0);
				}
			}
		}

		/// <summary>
		/// Gathers the Recipient behind each selected row and opens the message editor with them.
		/// With nothing selected, the editor opens with an empty list.
		/// </summary>
		private void SendSMS()
		{
			ArrayList tempList = new ArrayList();
			foreach(ListViewItem listItem in recipientsListView.SelectedItems)
			{
				RecipientListViewItem recipItem = (RecipientListViewItem) listItem;
				Recipient recipient = recipItem.Recipient;				
				tempList.Add(recipient);
			}
			EditMessageForm editMessageForm = new EditMessageForm();
			// The list is assigned before OnUpdateRecipients is called, and both happen before the
			// modal ShowDialog.
			editMessageForm.recipientsList = tempList;
			editMessageForm.OnUpdateRecipients();
			editMessageForm.ShowDialog();
		}

		private void OnNewContact()
		{
			OnEditContact(null);
		}

		/// <summary>
		/// A null contact means create; the dialog then hands back the new contact in
		/// dlg.ContactRecipient.
		/// </summary>
		private void OnEditContact(ContactRecipient contactRecipient)
		{
			frmContactDetails dlg = new frmContactDetails();			
			dlg.ContactRecipient = contactRecipient;
			DialogResult result = dlg.ShowDialog(this);
			if(result == DialogResult.OK)
			{
				if(contactRecipient == null)
				{
					recipientManager.AddAndSaveRecipient(dlg.ContactRecipient);
					// A new contact is also linked to the selected group unless its Tag is "0".
					// The ID is read only after AddAndSaveRecipient has run; for group 3 and new
					// contact 40, the row (3,40) is inserted.
					if((treeView1.SelectedNode != null) && (treeView1.SelectedNode.Tag.ToString()!="0"))
					{
						DBHandler db = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
						string sqlString = "Insert Into T_GroupContacts(Group_id,Contact_id) Values("+int.Parse(treeView1.SelectedNode.Tag.ToString())+","+dlg.ContactRecipient.ID+")";
						db.ExecSQLNoRec(sqlString);
					}
				}
				else
				{					
					// An edited contact is saved in place, and its group links are left as they
					// are.
					recipientManager.UpdateAndSaveRecipient(dlg.ContactRecipient);
				}
			}
		}

		private void menuItem24_Click(object sender, System.EventArgs e)
		{
			Common.ShowSearchForm();
		}

		private void menuItem13_Click(object sender, System.EventArgs e)
		{
			// On OK the tree is rebuilt and the whole book is reloaded, because an import can add
			// both groups and contacts.
			frmImportWizard importWizard = new frmImportWizard();
			if(importWizard.ShowDialog()==DialogResult.OK)
			{
				objCTreeView.PopulateTree(treeView1);				
				recipientManager.LoadRecipients(0);
			}
		}

		private void menuItem14_Click(object sender, System.EventArgs e)
		{
			frmExportWizard exportWizard = new frmExportWizard();
			exportWizard.ShowDialog();
		}


		private void LoadAllFolders()
		{
			ContactManager.Instance.LoadAllFolders();
		}

		private void frmAddressBook_Load(object sender, System.EventArgs e)
		{
            // Custom fields 0 to 4 label the Sort By items CustomField1 to CustomField5, which
            // sort list columns 3 to 7.
            MenuSortField1.Text = MergeFieldManager.Instance.GetCustomField(0).Name;
            MenuSortField2.Text = MergeFieldManager.Instance.GetCustomField(1).Name;
            MenuSortField3.Text = MergeFieldManager.Instance.GetCustomField(2).Name;
            MenuSortField4.Text = MergeFieldManager.Instance.GetCustomField(3).Name;
            MenuSortField5.Text = MergeFieldManager.Instance.GetCustomField(4).Name;
            // The sorter is attached before the first load, so later Sort calls order the rows by
            // TheColumnSorter.
            recipientsListView.ListViewItemSorter =TheColumnSorter;
			OnLoadRecipients();
		}
	
		private void menuItem43_Click(object sender, System.EventArgs e)
		{
			Common.ShowContactForm();
		}

		private void menuItem44_Click(object sender, System.EventArgs e)
		{
			Common.ShowGroupForm();
		}

		private void menuItem49_Click(object sender, System.EventArgs e)
		{
			Common.ShowSearchForm();
		}

		private void menuItem51_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItem56_Click(object sender, System.EventArgs e)
		{
			OnDelete();
		}

		private void menuItem59_Click(object sender, System.EventArgs e)
		{
			Common.ShowSearchForm();
		}

		private void menuItem53_Click(object sender, System.EventArgs e)
		{
			Common.DoCopy();
		}

		private void menuItem54_Click(object sender, System.EventArgs e)
		{
			Common.DoPaste();
		}

		private void menuItem19_Click(object sender, System.EventArgs e)
		{
			Common.DoCopy();
		}

		private void menuItem20_Click(object sender, System.EventArgs e)
		{
			Common.DoPaste();
		}

		private void menuItem22_Click(object sender, System.EventArgs e)
		{
			MessageBox.Show("All Contacts in the currently active group will be selected.\nYou can either delete the selected contacts or copy them.");
		}

		/// <summary>
		/// Edit &gt; Edit Contact goes through Edit_Contact, which also handles sub-group rows.
		/// </summary>
		private void menuItem60_Click(object sender, System.EventArgs e)
		{
			ShowProperty();
		}

		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			Common.DoDelete();
		}

		private void menuItem46_Click(object sender, System.EventArgs e)
		{
			DeleteGroup();
		}

		/// <summary>
		/// Deletes the selected tree group after confirmation and removes its node without
		/// rebuilding the tree.
		/// </summary>
		private void DeleteGroup()
		{

			// The warning is shown only when the tree has focus. From elsewhere, a missing
			// selection returns silently at the next check.
			if(this.treeView1.ContainsFocus)
			{
				if(treeView1.SelectedNode == null)
				{
					App.Instance.UserWarning(this,"Please select group/contact to be deleted.");
					return;
				}
			}
			if(treeView1.SelectedNode == null){return;}
			// Tag 0 cannot be deleted here.
			if(int.Parse(treeView1.SelectedNode.Tag.ToString())==0)
			{
				App.Instance.UserWarning(this,"Please select group/contact to be deleted.");
				return;
			}
			if(App.Instance.UserYesNo(this, "Are you sure you want to delete selected group?") == DialogResult.Yes)
			{
				// The group is deleted by id through DistributionRecipient; the tree node is then
				// removed to match.
				DistributionRecipient recipient = new DistributionRecipient(int.Parse(treeView1.SelectedNode.Tag.ToString()));
				recipient.Delete();
				// The node is removed from its own parent, at whatever level it is.
				this.treeView1.SelectedNode.Remove();
				this.treeView1.Refresh();
				App.Instance.UserInfo(this, "Group Deleted successfully.");
				recipient = null;
			}
			

		}

		private void recipientsListView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Right:
					// A right-click refreshes which context-menu items are enabled before the menu
					// shows.
					CheckRecipient();
					break;
				default:
					
					break;
			}
		}

		private void treeView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Right:
						// Right-clicking empty space detaches the context menu so that none
						// appears. On a node, the menu is reattached and the node is selected
						// first, so its commands act on the clicked node, which AfterSelect has
						// already loaded.
						if ( this.treeView1.GetNodeAt(e.X,e.Y) == null )
						{
							this.treeView1.ContextMenu = null;
							break;
						}
						else
						{
						  this.treeView1.ContextMenu = this.contextMenuTree;
						}
						this.treeView1.SelectedNode = this.treeView1.GetNodeAt(e.X,e.Y);
						break;
				default:
						if(treeView1.SelectedNode == treeView1.GetNodeAt(e.X,e.Y))
						{
							return;
						}
						break;
			}
		}

		private void menuItemSmallIcon_Click(object sender, System.EventArgs e)
		{
			// RadioCheck only changes how the check mark is drawn, so all four view items are set
			// by hand to keep exactly one checked.
			MenuShowSmall.Checked=true;
			MenuShowLarge.Checked=false;
			MenuShowList.Checked=false;
			MenuShowDetail.Checked=false;
            // The icon and list views support only sorting by Name, so the other sort items are
            // disabled.
            HideSortColumn(0);
			Common.ChangeListView(this.recipientsListView,"small");
		}

        /// <summary>
        /// Mode 0, used by the icon and list views, disables Sort By items 1 to 7 and re-sorts by
        /// Name. Any other mode re-enables them without re-sorting.
        /// </summary>
        private void HideSortColumn(int Mode)
        {
            MenuSortName.Checked = true;
            // The loop stops at 7, so the separator and the Ascending/Descending items at
            // positions 8 to 10 keep their state.
            for (int i = 1; i < 8; i++)
            {
                if (Mode == 0)
                {
                    this.menuSortBy.Checked = false;
                    this.menuSortBy.MenuItems[i].Enabled = false;
                }
                else
                {
                    this.menuSortBy.MenuItems[i].Enabled = true;
                }
            }
            if (Mode == 0)
            {
                SortList(0);
            }
        }

		private void menuItemLargeIcon_Click(object sender, System.EventArgs e)
		{
			MenuShowSmall.Checked=false;
			MenuShowLarge.Checked=true;
			MenuShowList.Checked=false;
			MenuShowDetail.Checked=false;
            HideSortColumn(0);
			Common.ChangeListView(this.recipientsListView,"large");
		}

		private void menuItemList_Click(object sender, System.EventArgs e)
		{
			MenuShowSmall.Checked=false;
			MenuShowLarge.Checked=false;
			MenuShowList.Checked=true;
			MenuShowDetail.Checked=false;
            HideSortColumn(0);
			Common.ChangeListView(this.recipientsListView,"list");
		}

		private void menuItemDetail_Click(object sender, System.EventArgs e)
		{
			MenuShowSmall.Checked=false;
			MenuShowLarge.Checked=false;
			MenuShowList.Checked=false;
			MenuShowDetail.Checked=true;
            // Details is the only view that re-enables the sort items for the other columns.
            HideSortColumn(1);
			Common.ChangeListView(this.recipientsListView,"detail");
		}


		private void menuItem47_Click(object sender, System.EventArgs e)
		{
			Edit_Group();
		}

		private void menuItem57_Click(object sender, System.EventArgs e)
		{
			Edit_Contact();
		}

		private void menuItem41_Click(object sender, System.EventArgs e)
		{
			Common.DoSendSMS();
		}

		private void menuItem30_Click(object sender, System.EventArgs e)
		{
			
		}

		private void menuItemViewToolbar_Click(object sender, System.EventArgs e)
		{
			// Each View toggle flips its check mark and the matching control's visibility
			// together, so the two stay in step.
			if(menuItemViewToolbar.Checked==true)
			{
				menuItemViewToolbar.Checked=false;
				this.toolBar1.Visible=false;
			}
			else
			{
				menuItemViewToolbar.Checked=true;
				this.toolBar1.Visible=true;
			}
		}

		private void menuItemViewStatusBar_Click(object sender, System.EventArgs e)
		{
			if(menuItemViewStatusBar.Checked==true)
			{
				menuItemViewStatusBar.Checked=false;
				this.statusBar1.Visible=false;
			}
			else
			{
				menuItemViewStatusBar.Checked=true;
				this.statusBar1.Visible=true;
			}
		}

		private void menuItemViewGroups_Click(object sender, System.EventArgs e)
		{
			if(menuItemViewGroups.Checked==true)
			{
				menuItemViewGroups.Checked=false;
				this.treeView1.Visible=false;
			}
			else
			{
				menuItemViewGroups.Checked=true;
				this.treeView1.Visible=true;
			}
		}

		private void menuItem38_Click(object sender, System.EventArgs e)
		{
			
		}

		private void menuItem37_Click(object sender, System.EventArgs e)
		{
			SendSMS();
		}

		private void menuItem29_Click(object sender, System.EventArgs e)
		{
			SendSMS();
		}

		private void menuItem50_Click(object sender, System.EventArgs e)
		{
			OnNewContact();
		}

		private void menuItem42_Click(object sender, System.EventArgs e)
		{
			OnNewContact();
		}

		/// <summary>
		/// Tree context New Group: unlike OnEditGroup, it passes no RecipientsList and repopulates
		/// the tree without clearing it first.
		/// </summary>
		private void menuItem8_Click_1(object sender, System.EventArgs e)
		{
			frmGroupDetails dlg = new frmGroupDetails();
			DialogResult result = dlg.ShowDialog(this);
			if(result == DialogResult.OK)
			{
				objCTreeView.PopulateTree(treeView1);				
			}
		}

		/// <summary>
		/// Acts only on the first selected row. Sub-group rows open the group dialog by their ID;
		/// any other row is edited as a contact.
		/// </summary>
		private void Edit_Contact()
		{
			if(recipientsListView.SelectedItems.Count<=0)
			{
				App.Instance.UserWarning(this,"Please select group/contact to be modified");
				return;
			}
			RecipientListViewItem item = (RecipientListViewItem) this.recipientsListView.SelectedItems[0];
			if( item.Recipient.GetRecipientType() == Recipient.RecipientType.Distribution )
			{
				frmGroupDetails dlg = new frmGroupDetails(item.Recipient.ID);
				this.DialogResult = dlg.ShowDialog(this);

				if(this.DialogResult == DialogResult.OK)
				{
					// The current group's rows and sub-groups are reloaded before the tree is
					// cleared, because SelectedNode and its Tag are gone once the tree is cleared.
					if(treeView1.SelectedNode != null)
					{
						recipientManager.LoadRecipients(int.Parse(treeView1.SelectedNode.Tag.ToString()));
						ShowGroup(int.Parse(treeView1.SelectedNode.Tag.ToString()));
						treeView1.Nodes.Clear();
						objCTreeView.PopulateTree(treeView1);				
						this.treeView1.Refresh();
					}
					else
					{
						// With no selected node, the whole book is shown without sub-group rows.
						recipientManager.LoadRecipients(0);
					}
				}

			}
			else
			{
				item = (RecipientListViewItem) this.recipientsListView.SelectedItems[0];
				ContactRecipient recipient = (ContactRecipient) item.Recipient;
		        OnEditContact(recipient);
			}
		}

		private void recipientsListView_DoubleClick(object sender, System.EventArgs e)
		{
			Edit_Contact();
		}

		private void ShowProperty()
		{
			Edit_Contact();
		}

		private void recipientsListView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Delete:
					// The Delete key calls OnDelete directly, so inside a group the selected
					// sub-group rows are unlinked from it rather than deleted as groups.
					OnDelete();
					break;
			}
		}

		private void treeView1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				
				case Keys.Delete :
					// The Delete key on the tree deletes the selected group; tag 0 is refused
					// inside DeleteGroup.
					DeleteGroup();
					break;
				default :
					break;
			}
		}

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// After DeleteGroup removes the right-clicked node, the button's release raises
			// AfterSelect with no node.
			if(e.Node == null)
			{
				return;
			}
			// Only the first root node counts as the top. Commands that need a real group are
			// disabled there. CheckRecipient may later re-enable menuItem10 and tbBtnProp when the
			// list selection changes.
			if(treeView1.SelectedNode==treeView1.Nodes[0])
			{
				this.TCMenu_EditGroup.Enabled = false;
				this.TCMenu_GroupDelete.Enabled = false;
				this.TCMenu_GroupProperty.Enabled = false;

				this.menuItem10.Enabled = false;
				
				this.TCMenu_SendSMS.Enabled = false;
				this.tbBtnProp.Enabled = false;
			}
			else
			{
				this.TCMenu_EditGroup.Enabled = true;
				this.TCMenu_GroupDelete.Enabled = true;
				this.TCMenu_GroupProperty.Enabled = true;

				this.TCMenu_SendSMS.Enabled = true;

				this.menuItem10.Enabled = true;
				this.tbBtnProp.Enabled = true;

			}

			// The node's Tag must parse as an int. The group's contacts load first, and ShowGroup
			// then appends its sub-groups.
			recipientManager.LoadRecipients(int.Parse(e.Node.Tag.ToString()));
			ShowGroup(int.Parse(e.Node.Tag.ToString()));

		}

		private void LCMenu_EditContact_Click(object sender, System.EventArgs e)
		{
			Edit_Contact();
		}

		private void TCMenu_EditGroup_Click(object sender, System.EventArgs e)
		{
			Edit_Group();
		}

		/// <summary>
		/// Works only while the tree has focus. The root group's node, "General Contacts",
		/// cannot be edited; it is matched by display text, so renaming it in the tree lifts the
		/// block.
		/// </summary>
		private void Edit_Group()
		{
			if(!treeView1.ContainsFocus)
			{
				App.Instance.UserWarning(this,"Please select group/contact to be modified");
				return;
			}
			
			if(treeView1.SelectedNode == null)
			{
				App.Instance.UserWarning(this,"Please select group/contact to be modified");
				return;
			}

			if(treeView1.SelectedNode.Text=="General Contacts")
			{
				App.Instance.UserInfo(this,"You are not allowed to modified main contact folder.");
				return;
			}
			// The id is kept because the tree is cleared below, and SelectedNode goes with it.
			int curSelectedNode = 0 ;
			curSelectedNode = int.Parse(treeView1.SelectedNode.Tag.ToString());
			frmGroupDetails dlg = new frmGroupDetails(curSelectedNode);
			this.DialogResult = dlg.ShowDialog(this);

			if(this.DialogResult == DialogResult.OK)
			{
				treeView1.Nodes.Clear();
				objCTreeView.PopulateTree(treeView1);				
				this.treeView1.Refresh();
				// This loads contacts only. If the node is found among the root's direct children,
				// setting SelectedNode raises AfterSelect, which loads again and adds the
				// sub-groups.
				recipientManager.LoadRecipients(curSelectedNode);
				foreach(TreeNode node in treeView1.Nodes[0].Nodes)
				{
					if(int.Parse(node.Tag.ToString())==curSelectedNode)
					{
						treeView1.SelectedNode = node;
						break;
					}
				}

			}
		}

		private void menuItem10_Click(object sender, System.EventArgs e)
		{
			Property();
		}

		private void menuItem20_Click_1(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		/// <summary>
		/// Chooses by focus and by the first selected row. Contact rows go to OnDelete, a sub-group
		/// row deletes that group, and a focused tree deletes its selected group.
		/// </summary>
		private void DoDelete()
		{
			// Tree focus takes precedence over any list selection.
			if((!this.treeView1.ContainsFocus) && (this.recipientsListView.SelectedItems.Count>=1))
			{
				RecipientListViewItem item = (RecipientListViewItem) recipientsListView.SelectedItems[0];
				// Only the first row's type is checked. With a contact first, the whole selection
				// goes to OnDelete, including any sub-group rows in it.
				if ( item.Recipient.GetRecipientType() == Recipient.RecipientType.Contact )
				{
					OnDelete();
				}
				else
				{
					// The sub-group must have a tree node of the same name, and the confirmation is
					// asked only then; the row's own group is the one deleted.
					foreach(TreeNode node in treeView1.Nodes[0].Nodes)
					{
						if((node.Text == recipientsListView.SelectedItems[0].Text) && (App.Instance.UserYesNo(this, "Are you sure you want to delete selected contacts?") == DialogResult.Yes))
						{
							DistributionRecipient recipient = new DistributionRecipient(item.Recipient.ID);
							recipient.Delete();
							// Editing a sub-group rebuilds the tree with no selection; the full
							// list is shown then.
							if(treeView1.SelectedNode != null)
							{
								recipientManager.LoadRecipients(int.Parse(treeView1.SelectedNode.Tag.ToString()));
								ShowGroup(int.Parse(treeView1.SelectedNode.Tag.ToString()));
							}
							else
							{
								recipientManager.LoadRecipients(0);
							}
							recipientsListView.Refresh();
							break;
						}
					}
				}
			}
			else if(this.treeView1.ContainsFocus)
			{
				this.DeleteGroup();
			}
			else
			{
				App.Instance.UserWarning(this,"Please select group/contact to be deleted.");
			}
		}

		private void Property()
		{
			// Properties opens from the list only when its first selected row does not have image
			// index 6. Otherwise tree focus decides.
			if((this.recipientsListView.ContainsFocus) && (this.recipientsListView.SelectedItems.Count>=1) && (this.recipientsListView.SelectedItems[0].ImageIndex != 6))
			{
				ShowProperty();
			}
			else if(this.treeView1.ContainsFocus)
			{
				this.Edit_Group();
			}
			else
			{
				App.Instance.UserWarning(this,"Please select group/contact first.");
			}
		}

        /// <summary>
        /// Clicking the current column flips the order; a new column starts ascending. For example,
        /// clicking column 2 twice sorts ascending by column 2, then descending.
        /// </summary>
        private void recipientsListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            try
            {
                if (TheColumnSorter.CurrentColumn == e.Column)
                {
                    if (TheColumnSorter.SortingOrder == 0)
                    {
                        this.TheColumnSorter.SortingOrder = 1;
                        this.MenuOrderDes.Checked = true;
                        this.MenuOrderAsc.Checked = false;
                    }
                    else
                    {
                        this.TheColumnSorter.SortingOrder = 0;
                        this.MenuOrderAsc.Checked = true;
                        this.MenuOrderDes.Checked = false;
                    }

                }
                else
                {
                    this.TheColumnSorter.CurrentColumn = e.Column;
                    this.TheColumnSorter.SortingOrder = 0;
                    this.MenuOrderAsc.Checked = true;
                    this.MenuOrderDes.Checked = false;
                }
                // SortList sets SortingOrder again from the Descending check, so the checks set
                // above must match the order chosen.
                SortList(e.Column);
            }
            catch (Exception)
            {
                // On any failure, sorting falls back to column 0 without updating the menu checks.
                this.TheColumnSorter.CurrentColumn = 0;
                this.recipientsListView.Sort();
            }
        }

        private void MenuSortName_Click(object sender, System.EventArgs e)
        {
            SortList(0);
        }

        /// <summary>
        /// Checks only the Sort By item at ColumnIndex and points the sorter at that column. Menu
        /// positions 0 to 7 must stay in step with the list columns.
        /// </summary>
        private void SortList(int ColumnIndex)
        {
            for (int i = 0; i < 8; i++)
            {
                if (i == ColumnIndex)
                {
                    TheColumnSorter.CurrentColumn = i;
                    this.menuSortBy.MenuItems[i].Checked = true;
                }
                else
                {
                    this.menuSortBy.MenuItems[i].Checked = false;
                }
            }
            this.recipientsListView.Sorting = SortOrder.None;
            // The order comes from the Descending check, so a column change keeps the current
            // direction.
            if (this.MenuOrderDes.Checked)
            {
                TheColumnSorter.SortingOrder = 1;
            }
            else
            {
                TheColumnSorter.SortingOrder = 0;
            }
            // Sorting errors are swallowed, and the list keeps its previous order.
            try
            {
                this.recipientsListView.Sort();
                this.recipientsListView.Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void MenuSortNickName_Click(object sender, System.EventArgs e)
        {
            SortList(1);
        }

        private void MenuOrderAsc_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Changes only the direction; the sort column stays as it was.
                this.MenuOrderAsc.Checked = true;
                this.MenuOrderDes.Checked = false;
                this.TheColumnSorter.SortingOrder = 0;
                this.recipientsListView.Sort();
                this.recipientsListView.Refresh();
            }
            catch (Exception)
            {
            }
        }
    
        private void MenuOrderDes_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.MenuOrderAsc.Checked = false;
                this.MenuOrderDes.Checked = true;
                this.TheColumnSorter.SortingOrder = 1;
                this.recipientsListView.Sort();
                this.recipientsListView.Refresh();
            }
            catch (Exception)
            {
            }
        }

        private void MenuSortMobile_Click(object sender, System.EventArgs e)
        {
            SortList(2);
        }

        private void menuItem36_Click(object sender, System.EventArgs e)
        {
            // F5 reloads the selected group's contacts. A missing node or an unparsable Tag is
            // caught, and group 0 is loaded instead.
            int groupId = 0;
            try
            {
                groupId = int.Parse(treeView1.SelectedNode.Tag.ToString());
            }
            catch
            {
                groupId = 0;
            }
            // ShowGroup is not called here, so sub-group rows are not added back on refresh.
            recipientManager.LoadRecipients(groupId);
        }

        private void tbSearch_KeyUp( object sender, KeyEventArgs e )
            {
                // Only key values 65 to 90, 97 to 122 and 48 to 57 trigger a search. Keys such as
                // Backspace or the arrows leave the current selection as it was.
                if((e.KeyValue>=65) && (e.KeyValue<=90) || (e.KeyValue>=97) && (e.KeyValue<=122) || (e.KeyValue>=48) && (e.KeyValue<=57))
                {                   
                    // Moving focus to the list raises GotFocus, which turns every row white, so
                    // only the newest match stays gray.
                    this.recipientsListView.Focus();
                    foreach(ListViewItem lstItem in this.recipientsListView.Items)
                    {
                        lstItem.Selected=false;
                    }
                    foreach(ListViewItem lstItem in this.recipientsListView.Items)
                    {
                        string itemText;
                        itemText = lstItem.Text.ToLower();
                        // Matching is a case-insensitive prefix test on each row's text, in
                        // current list order, and only the first match is selected. For example,
                        // "an" picks whichever of "Andrew" and "Anna" comes first.
                        if (itemText.StartsWith(tbSearch.Text.Trim().ToLower()))
                        {                           
                            lstItem.Selected = true;
                            lstItem.BackColor = Color.LightGray;
                            break;
                        }
                    }
                    // Focus goes back to the search box so that typing can continue.
                    this.tbSearch.Focus();
                }
                return;
            }

        /// <summary>
        /// Clears the gray search highlight whenever the list gains focus, whether from a click or
        /// from the search itself.
        /// </summary>
        private void recipientsListView_GotFocus( object sender, EventArgs e )
        {
            foreach(ListViewItem lstItem in this.recipientsListView.Items)
            {
                lstItem.BackColor = Color.White;
            }
            return;
        }

        /// <summary>
        /// Appends rows and never clears the list, so callers run LoadRecipients first. Ids of 0 or
        /// less add nothing.
        /// </summary>
        private void ShowGroup(int parentGroupId)
        {
            if (parentGroupId > 0)
            {
                DBHandler objDbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
                string strCheck = "";
                // Selects groups that are not flagged deleted and are linked under parentGroupId
                // in T_DistributionGroup; each result becomes one sub-group row.
                strCheck = "Select T_Group.Group_Id," +
                    "T_Group.parentGroup_id," +
                    "T_Group.GroupName from T_Group " +
                    "inner Join T_DistributionGroup on T_DistributionGroup.Group_id = " +
                    "T_Group.Group_id Where T_Group.Deleted=0 and T_DistributionGroup.parentGroup_Id="
                    + parentGroupId.ToString()+"";
                OleDbDataReader reader = (OleDbDataReader)objDbHandler.ExecSQL(strCheck);
                while (reader.Read())
                {
                    Recipient recipient = new DistributionRecipient(reader);
                    recipient.AddToListView(recipientsListView);

                }
                // The reader is closed only after every row has been added.
                reader.Close();
                objDbHandler = null;
            }
        }



        private void MenuSortField1_Click(object sender, System.EventArgs e)
        {
            // Custom fields sort list columns 3 to 7, matching Sort By positions 3 to 7.
            SortList(3);
        }

        private void MenuSortField2_Click(object sender, System.EventArgs e)
        {
            SortList(4);
        }

        private void MenuSortField3_Click(object sender, System.EventArgs e)
        {
            SortList(5);
        }

        private void MenuSortField4_Click(object sender, System.EventArgs e)
        {
            SortList(6);
        }

        private void MenuSortField5_Click(object sender, System.EventArgs e)
        {
            SortList(7);
        }
        private void menuItem39_Click(object sender, System.EventArgs e)
        {
            // Opens the help file at App.Instance.HelpFilePath on its table of contents.
            Help.ShowHelp(this, App.Instance.HelpFilePath, HelpNavigator.TableOfContents);
        }

        private void menuItem11_Click_1(object sender, System.EventArgs e)
        {
            Edit_Group();
        }

        private void recipientsListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            CheckRecipient();
        }

        /// <summary>
        /// With several rows selected, properties and edit are turned off because they act on one
        /// row, while delete stays on. With none, everything is off; with exactly one, everything
        /// is on. menuItem10 and tbBtnProp are also written by treeView1_AfterSelect.
        /// </summary>
        private void CheckRecipient()
        {
            if (recipientsListView.SelectedItems.Count > 1)
            {
                LCMenu_ContactProperty.Enabled = false;
                tbBtnProp.Enabled = false;
                LCMenu_EditContact.Enabled = false;
                menuItem10.Enabled = false;
                LCMenu_DeleteContact.Enabled = true;

            }
            else if (recipientsListView.SelectedItems.Count <= 0)
            {
                LCMenu_ContactProperty.Enabled = false;
                tbBtnProp.Enabled = false;
                LCMenu_EditContact.Enabled = false;
                LCMenu_DeleteContact.Enabled = false;
                menuItem10.Enabled = false;

            }
            else
            {
                LCMenu_ContactProperty.Enabled = true;
                tbBtnProp.Enabled = true;
                LCMenu_EditContact.Enabled = true;
                LCMenu_DeleteContact.Enabled = true;
                menuItem10.Enabled = true;
            }
        }

        private void TCMenu_SendSMS_Click(object sender, System.EventArgs e)
        {
            DoSendGroupSMS();
        }
        /// <summary>
        /// Sends to the whole selected group as a single DistributionRecipient. No selection, or
        /// ids 0 and 1, do nothing and show no message.
        /// </summary>
        private void DoSendGroupSMS()
        {
            ArrayList tempList = new ArrayList();
            if (treeView1.SelectedNode != null && int.Parse(treeView1.SelectedNode.Tag.ToString()) > 1)
            {
                Recipient recipient = new DistributionRecipient(int.Parse(treeView1.SelectedNode.Tag.ToString()));
                tempList.Add(recipient);
                EditMessageForm editMessageForm = new EditMessageForm();
                editMessageForm.recipientsList = tempList;
                editMessageForm.OnUpdateRecipients();
                editMessageForm.ShowDialog();
            }

        }
        private void button1_Click(object sender, System.EventArgs e)
        {
            // Shows the LastMessageContent entry from the application settings.
            MessageBox.Show(ConfigurationSettings.AppSettings["LastMessageContent"]);
        }

    }
}
