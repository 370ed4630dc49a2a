/*
 * Address-book window that lists contacts and distribution groups from the database and runs in
 * one of three modes chosen by the purpose string: picking message recipients ("addto"), choosing
 * members for a group ("group"), or browsing, where contacts can be edited, deleted or sent an
 * SMS. On Load it fills the group and filter combos, creates a RecipientManager over lstResults,
 * rearranges the layout for the mode, and calls ShowGroup to append the current group's subgroups
 * as distribution rows. Changing the group or the filter reloads lstResults through the same
 * LoadRecipients/ShowGroup pair, with group value 1 mapped to id 0. In the picker modes a
 * MessageMTRecipientManager drives lstSelected, and CheckForSelected puts a leading "*" on each
 * result row already present there, matched by recipient type and ID. CheckSelectedItem is called
 * after list changes so the Remove, Delete and Send buttons follow the lists' contents.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	public class frmFindControl : System.Windows.Forms.Form
	{
		#region Fields
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnTo;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.ListView lstResults;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cmbFilter;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnSend;
		private System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.ListView lstSelected;
		private System.Windows.Forms.ColumnHeader columnHeader7;
		private System.Windows.Forms.GroupBox groupBox3;
		public System.Windows.Forms.ComboBox cmbGroup;

		private System.Windows.Forms.Button btnRemove;
		/// <summary>
		/// Created in Load over lstResults, so it is null until the form has loaded; every reload
		/// of the result list goes through it.
		/// </summary>
		private RecipientManager recipientManager;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		/// <summary>
		/// Installed as lstResults.ListViewItemSorter at the end of Load; lstResults_ColumnClick
		/// changes its column and order before calling Sort.
		/// </summary>
		private ColumnSorter TheColumnSorter = new ColumnSorter();
		/// <summary>
		/// Mode switch checked throughout: "addto" and "group" turn on the lstSelected picker, and
		/// any other value, including the empty default, gives plain browsing.
		/// </summary>
		private string purpose="";
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TextBox tbSearch;
		/// <summary>
		/// Only created in "addto" and "group" modes, so the methods that use it are reached only
		/// through controls those modes make visible or wire in.
		/// </summary>
		private MessageMTRecipientManager messageRecipientManager;
		/// <summary>
		/// Recipients supplied by the caller before the form loads; in the picker modes
		/// AddRecipientToList copies the matching ones into lstSelected, and null is skipped there.
		/// </summary>
		private ArrayList recipientsList;
		private System.Windows.Forms.Panel panelGroup;
		private System.Windows.Forms.Button btnNewContact;
		private System.Windows.Forms.Button btnProperty;
		private System.Windows.Forms.Button btn_Remove;
		public System.Windows.Forms.Label lblContactCount;
		/// <summary>
		/// Only written in "group" mode by CheckSelectedItem, as the current row count of
		/// lstSelected shown in lblContactCount.
		/// </summary>
		private int MemberCount=0;
		private System.Windows.Forms.Label lblComment;
		/// <summary>
		/// Id of the group whose members are being edited; 0 means none, which disables the early
		/// exit in ShowGroup and keeps no extra group out of the listing.
		/// </summary>
		private int managedGroupId=0;
		/// <summary>
		/// Set to true after any saved edit, new contact or delete, so the caller can tell after
		/// the dialog closes whether the address book must be reloaded.
		/// </summary>
		public bool IsAddressBookUpdated=false;
		public ArrayList RecipientsList
		{
			get{return recipientsList;}
			set{recipientsList=value;}
		}
		/// <summary>
		/// Gives callers the picker list so they can read the chosen recipients after the dialog
		/// closes.
		/// </summary>
		public ListView MessageRecipientsListView
		{
			get{return lstSelected;}
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Valid values of type are "addto" (pick recipients for a message), "group" (manage a
		/// group's members) or any other string for plain browsing; groupId is the group being managed
		/// and is left out of the group list.
		/// </summary>
		public frmFindControl(string type,int groupId)
		{
			InitializeComponent();
			purpose=type;
			managedGroupId=groupId;
		}
		
		/// <summary>
		/// Leaves managedGroupId at 0, so ShowGroup skips its check on the managed group.
		/// </summary>
		public frmFindControl(string type)
		{
			InitializeComponent();
			purpose=type;
		}
		public frmFindControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// With no accept button, Enter does not trigger btnSend in the parameterless form; the
			// typed constructors keep the designer's setting of btnSend.
			this.AcceptButton=null;
			
		}

		#endregion

		#region Disposition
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
		#endregion

		#region Windows Form Interaction

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFindControl));
			this.btnTo = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lstResults = new System.Windows.Forms.ListView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.tbSearch = new System.Windows.Forms.TextBox();
			this.button3 = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.cmbFilter = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.button5 = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnSend = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lstSelected = new System.Windows.Forms.ListView();
			this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.cmbGroup = new System.Windows.Forms.ComboBox();
			this.btnRemove = new System.Windows.Forms.Button();
			this.panelGroup = new System.Windows.Forms.Panel();
			this.btn_Remove = new System.Windows.Forms.Button();
			this.btnNewContact = new System.Windows.Forms.Button();
			this.btnProperty = new System.Windows.Forms.Button();
			this.lblContactCount = new System.Windows.Forms.Label();
			this.lblComment = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.panelGroup.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnTo
			// 
			this.btnTo.Location = new System.Drawing.Point(395, 174);
			this.btnTo.Name = "btnTo";
			this.btnTo.Size = new System.Drawing.Size(53, 24);
			this.btnTo.TabIndex = 20;
			this.btnTo.Text = "TO->";
			this.btnTo.Visible = false;
			this.btnTo.Click += new System.EventHandler(this.btnTo_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(449, 158);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(107, 15);
			this.label2.TabIndex = 22;
			this.label2.Text = "Selected Recipients";
			this.label2.Visible = false;
			// 
			// lstResults
			// 
			this.lstResults.AllowColumnReorder = true;
			this.lstResults.ContextMenu = this.contextMenu1;
			this.lstResults.FullRowSelect = true;
			this.lstResults.HideSelection = false;
			this.lstResults.Location = new System.Drawing.Point(44, 174);
			this.lstResults.Name = "lstResults";
			this.lstResults.Size = new System.Drawing.Size(346, 238);
			this.lstResults.SmallImageList = this.imageList1;
			this.lstResults.TabIndex = 19;
			this.lstResults.View = System.Windows.Forms.View.Details;
			this.lstResults.SelectedIndexChanged += new System.EventHandler(this.lstResults_SelectedIndexChanged);
			this.lstResults.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstResults_MouseDown);
			this.lstResults.DoubleClick += new System.EventHandler(this.lstResults_DoubleClick);
			this.lstResults.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstResults_ColumnClick);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Edit ";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.panel1,
																					this.label4,
																					this.cmbFilter});
			this.groupBox1.Location = new System.Drawing.Point(44, 91);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(544, 55);
			this.groupBox1.TabIndex = 18;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = " Define Search Criteria";
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label3,
																				 this.tbSearch,
																				 this.button3});
			this.panel1.Location = new System.Drawing.Point(243, 13);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(269, 37);
			this.panel1.TabIndex = 8;
			this.panel1.Visible = false;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 13);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 14);
			this.label3.TabIndex = 6;
			this.label3.Text = "contains :";
			// 
			// tbSearch
			// 
			this.tbSearch.Location = new System.Drawing.Point(66, 9);
			this.tbSearch.MaxLength = 15;
			this.tbSearch.Name = "tbSearch";
			this.tbSearch.Size = new System.Drawing.Size(102, 20);
			this.tbSearch.TabIndex = 2;
			this.tbSearch.Text = "";
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(177, 8);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(82, 22);
			this.button3.TabIndex = 3;
			this.button3.Text = "Search Now";
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(14, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(88, 17);
			this.label4.TabIndex = 7;
			this.label4.Text = "Search Criteria :";
			// 
			// cmbFilter
			// 
			this.cmbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFilter.Items.AddRange(new object[] {
														   "Show All",
														   "Any Field",
														   "Name",
														   "Email",
														   "Mobile",
														   "FirstName",
														   "LastName",
														   "Company"});
			this.cmbFilter.Location = new System.Drawing.Point(102, 21);
			this.cmbFilter.Name = "cmbFilter";
			this.cmbFilter.Size = new System.Drawing.Size(134, 21);
			this.cmbFilter.TabIndex = 0;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.button5,
																					this.btnDelete,
																					this.btnSend,
																					this.btnCancel});
			this.groupBox2.Location = new System.Drawing.Point(104, 432);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(376, 48);
			this.groupBox2.TabIndex = 23;
			this.groupBox2.TabStop = false;
			// 
			// button5
			// 
			this.button5.Location = new System.Drawing.Point(11, 17);
			this.button5.Name = "button5";
			this.button5.Size = new System.Drawing.Size(82, 23);
			this.button5.TabIndex = 7;
			this.button5.Text = "New Contact";
			this.button5.Click += new System.EventHandler(this.button5_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = false;
			this.btnDelete.Location = new System.Drawing.Point(99, 17);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(82, 23);
			this.btnDelete.TabIndex = 8;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnSend
			// 
			this.btnSend.Location = new System.Drawing.Point(187, 17);
			this.btnSend.Name = "btnSend";
			this.btnSend.Size = new System.Drawing.Size(82, 23);
			this.btnSend.TabIndex = 11;
			this.btnSend.Text = "Send SMS";
			this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 18);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Close";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// lstSelected
			// 
			this.lstSelected.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader7});
			this.lstSelected.HideSelection = false;
			this.lstSelected.Location = new System.Drawing.Point(448, 174);
			this.lstSelected.Name = "lstSelected";
			this.lstSelected.Size = new System.Drawing.Size(139, 216);
			this.lstSelected.SmallImageList = this.imageList1;
			this.lstSelected.TabIndex = 21;
			this.lstSelected.View = System.Windows.Forms.View.Details;
			this.lstSelected.Visible = false;
			this.lstSelected.SelectedIndexChanged += new System.EventHandler(this.lstSelected_SelectedIndexChanged);
			this.lstSelected.DoubleClick += new System.EventHandler(this.btnRemove_Click);
			// 
			// columnHeader7
			// 
			this.columnHeader7.Text = "Name";
			this.columnHeader7.Width = 135;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.cmbGroup});
			this.groupBox3.Location = new System.Drawing.Point(44, 29);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(543, 55);
			this.groupBox3.TabIndex = 24;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Look In";
			// 
			// cmbGroup
			// 
			this.cmbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbGroup.Location = new System.Drawing.Point(16, 21);
			this.cmbGroup.Name = "cmbGroup";
			this.cmbGroup.Size = new System.Drawing.Size(383, 21);
			this.cmbGroup.TabIndex = 12;
			this.cmbGroup.SelectedIndexChanged += new System.EventHandler(this.cmbGroup_SelectedIndexChanged_1);
			// 
			// btnRemove
			// 
			this.btnRemove.Location = new System.Drawing.Point(451, 390);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Size = new System.Drawing.Size(136, 24);
			this.btnRemove.TabIndex = 25;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Visible = false;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// panelGroup
			// 
			this.panelGroup.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.btn_Remove,
																					 this.btnNewContact});
			this.panelGroup.Location = new System.Drawing.Point(304, 488);
			this.panelGroup.Name = "panelGroup";
			this.panelGroup.Size = new System.Drawing.Size(216, 24);
			this.panelGroup.TabIndex = 26;
			this.panelGroup.Visible = false;
			// 
			// btn_Remove
			// 
			this.btn_Remove.Enabled = false;
			this.btn_Remove.Location = new System.Drawing.Point(136, 0);
			this.btn_Remove.Name = "btn_Remove";
			this.btn_Remove.Size = new System.Drawing.Size(72, 23);
			this.btn_Remove.TabIndex = 2;
			this.btn_Remove.Text = "Remove";
			this.btn_Remove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnNewContact
			// 
			this.btnNewContact.Location = new System.Drawing.Point(32, 0);
			this.btnNewContact.Name = "btnNewContact";
			this.btnNewContact.Size = new System.Drawing.Size(80, 23);
			this.btnNewContact.TabIndex = 0;
			this.btnNewContact.Text = "New Contact";
			this.btnNewContact.Click += new System.EventHandler(this.button5_Click);
			// 
			// btnProperty
			// 
			this.btnProperty.Location = new System.Drawing.Point(48, 152);
			this.btnProperty.Name = "btnProperty";
			this.btnProperty.TabIndex = 1;
			this.btnProperty.Text = "Property";
			this.btnProperty.Visible = false;
			this.btnProperty.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// lblContactCount
			// 
			this.lblContactCount.Location = new System.Drawing.Point(336, 8);
			this.lblContactCount.Name = "lblContactCount";
			this.lblContactCount.TabIndex = 27;
			this.lblContactCount.Visible = false;
			// 
			// lblComment
			// 
			this.lblComment.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblComment.Location = new System.Drawing.Point(48, 416);
			this.lblComment.Name = "lblComment";
			this.lblComment.Size = new System.Drawing.Size(248, 16);
			this.lblComment.TabIndex = 28;
			this.lblComment.Text = "Names marked with \"*\" are already selected";
			// 
			// frmFindControl
			// 
			this.AcceptButton = this.btnSend;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(632, 517);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblComment,
																		  this.lblContactCount,
																		  this.panelGroup,
																		  this.btnTo,
																		  this.label2,
																		  this.lstResults,
																		  this.groupBox1,
																		  this.groupBox2,
																		  this.lstSelected,
																		  this.groupBox3,
																		  this.btnRemove,
																		  this.btnProperty});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmFindControl";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.frmFindControl_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.panelGroup.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region View logic
		/// <summary>
		/// Layout for "addto": Close moves into Send's slot and Send ("Done") into Delete's, Delete
		/// is hidden and disabled, and groupBox2 is narrowed to fit the remaining two buttons.
		/// </summary>
		private void MakeChangesForTo()
		{
			this.btnTo.Visible=true;
			this.lstSelected.Visible=true;
			this.btnSend.Text="Done";
			this.btnCancel.Left=this.btnSend.Left;
			this.btnSend.Left=this.btnDelete.Left;
			this.btnDelete.Visible=false;
			this.btnDelete.Enabled=false;
			Text="Select Recipients";
			groupBox2.Width=277;
			// Puts the Remove button just above the "Selected Recipients" label position, over the
			// picker list.
			this.btnRemove.Top=this.label2.Top-10;
			this.btnRemove.Left=this.label2.Left;
		}

		/// <summary>
		/// Layout for browsing: the picker controls are hidden and lstResults is widened to take
		/// their space.
		/// </summary>
		private void MakeChangesForSMS()
		{
			btnTo.Visible=false;
			lstSelected.Visible=false;
			label2.Visible=false;
			lstResults.Width=543;
			Text="Find Contacts";
			lblComment.Visible=false;
		}

		/// <summary>
		/// MakeChangesForSMS runs first and hides the picker controls and lblComment; the lines
		/// after it show them again at group-mode positions, so this order must stay.
		/// </summary>
		private void MakeChangesForGroup()
		{			
			Text="Group";			
			this.btnSend.Text="Add to Group";

			MakeChangesForSMS();
			
			
			btnTo.Visible=true;
			lblComment.Visible=true;
			// Relative move, so calling this method twice would shift the label twice.
			lblComment.Top+=60;
			btnTo.Top=260;
			btnTo.Left=530;
			btnTo.Width-=15;
			btnTo.Text=">>";

			lstSelected.Visible=true;
			panelGroup.Top=190;
			panelGroup.Left=570;
			panelGroup.Visible=true;
			lstSelected.Top=240;
			lstSelected.Left=570;
			lstSelected.Width+=100;
			// Matches the result list height so both lists line up.
			lstSelected.Height=lstResults.Height;
			label2.Visible=true;
			label2.Top=220;
			label2.Left=570;
			label2.Text="Selected Recipients";
			
			lstResults.Width=543;

		}

		/// <summary>
		/// Reload handler attached in Load; group value 1 is mapped to id 0, which LoadRecipients
		/// and ShowGroup treat as the top level.
		/// </summary>
		private void cmbGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(int.Parse(cmbGroup.SelectedValue.ToString())==1)
			{
				recipientManager.LoadRecipients(0);
				ShowGroup(0);
			}
			else
			{
				recipientManager.LoadRecipients(int.Parse(cmbGroup.SelectedValue.ToString()));
				ShowGroup(int.Parse(cmbGroup.SelectedValue.ToString()));
			}
			// The reload builds new rows, so the button states and the "*" marks have to be worked
			// out again.
			CheckSelectedItem();
			CheckForSelected();
		}


		/// <summary>
		/// Appends the non-deleted child groups of parentGroupId to lstResults as
		/// DistributionRecipient rows; with id 0 it lists groups whose parent is group 1.
		/// </summary>
		private void ShowGroup(int parentGroupId)
		{
			DataSet ds=new DataSet();
			oLib.DBLibrary.DBHandler dbhandler = new oLib.DBLibrary.OLEDBHandler(Melbevik.SmsPress.DatabaseManager.Instance.ConnectionString);
			string sqlStr="";
			// When a managed group is set and it is already a child of some non-deleted group, the
			// method returns before listing any subgroups.
			if(this.managedGroupId!=0)
			{
				sqlStr="select * from T_group Inner Join T_DistributionGroup On T_group.Group_Id=T_Distributiongroup.parentGroup_Id Where T_group.Deleted=0 and T_Distributiongroup.Group_id="+managedGroupId.ToString();
				System.Data.OleDb.OleDbDataAdapter adapter = (System.Data.OleDb.OleDbDataAdapter) dbhandler.getSQLDataAdapter(sqlStr);
				adapter.Fill(ds,"GroupCheck");
				if(ds.Tables["GroupCheck"].Rows.Count>0)
				{
					return;
				}
			}

			if (parentGroupId == 0) 
			{
				sqlStr="Select Group_id,ParentGroup_id,GroupName from T_Group Where T_Group.Deleted=0 and T_Group.parentGroup_Id=1";
			}
			else
			{
				sqlStr="Select T_Group.Group_id,T_Group.ParentGroup_id,T_Group.GroupName from T_Group Left Outer Join T_DistributionGroup on T_group.Group_id = T_DistributionGroup.Group_Id Where T_Group.Deleted=0 and T_DistributionGroup.parentGroup_Id="+parentGroupId.ToString();
			}
			// In group mode, groups that themselves contain subgroups are left out, e.g. a group
			// that is parentGroup_Id of any T_DistributionGroup row never shows.
			if(purpose=="group")
			{
				sqlStr=sqlStr+" and T_Group.Group_id not in (select parentgroup_Id From T_DistributionGroup)";
			}

			System.Data.OleDb.OleDbDataReader sdr = (System.Data.OleDb.OleDbDataReader) dbhandler.ExecSQL(sqlStr);
			while(sdr.Read())
			{
				//Retrieve All Subgroup
				if((int.Parse(sdr.GetValue(sdr.GetOrdinal("Group_Id")).ToString())!=managedGroupId)&&(int.Parse(sdr.GetValue(sdr.GetOrdinal("Group_Id")).ToString())!=parentGroupId))
				{
					Recipient distribution = new DistributionRecipient(sdr);
					distribution.AddToListView(lstResults);
				}
			}
			sdr.Close();
		}

		#endregion
		#region Controller Logic

		#region Form Loading and Saving Methods
		/// <summary>
		/// Order matters here: the group handler is attached after FillListBox, so filling does not
		/// reload, and SelectedValue=1 then fires it once; the filter handler is attached only
		/// after SelectedIndex=0, so that setting does not reload.
		/// </summary>
		private void frmFindControl_Load(object sender, System.EventArgs e)
		{
			// Load list of Groups.
			Common.FillListBox(cmbGroup);

			// Build and load recipient list
			recipientManager = new RecipientManager(this,lstResults);
			recipientManager.LoadRecipients(0);

			// Build filter list
			cmbFilter.Items.Clear();
			cmbFilter.Items.Add("Show All");
			cmbFilter.Items.Add("Any Field");
			cmbFilter.Items.Add("First Name");
			cmbFilter.Items.Add("Nick Name");
			cmbFilter.Items.Add("Last Name");
			cmbFilter.Items.Add("Mobile");
			cmbFilter.Items.Add("Email");
			cmbFilter.Items.Add("Company");
			cmbFilter.Items.Add("Notes");

			// Each custom field gets the next index, e.g. with three fields they sit at 9, 10 and
			// 11; button3_Click maps indexes 9 to 13 to Custom_Field_1 to Custom_Field_5, and any
			// higher index leaves the filter empty.
			for (int i = 0; i < MergeFieldManager.Instance.CustomFieldCount; i++) 
			{
				cmbFilter.Items.Add(MergeFieldManager.Instance.GetCustomField(i).Name);
			}

			cmbGroup.SelectedIndexChanged+=new EventHandler(this.cmbGroup_SelectedIndexChanged);
			cmbGroup.SelectedValue=1;
			cmbFilter.SelectedIndex=0;

			if(purpose=="addto")
			{
				messageRecipientManager = new MessageMTRecipientManager(this,lstSelected); 
				MakeChangesForTo();
			}
			else if(purpose=="group")
			{
				messageRecipientManager = new MessageMTRecipientManager(this,lstSelected); 
				MakeChangesForGroup();
				// Group mode moves the group and filter boxes down and stacks lstResults under
				// them; its width of 500 replaces the 543 set in MakeChangesForGroup.
				groupBox3.Top=80+50;
				groupBox3.Left=30;
				groupBox3.Width=530;
				groupBox1.Top=groupBox3.Top+groupBox3.Height;
				groupBox1.Left=30;
				groupBox1.Width=530;
				lstResults.Top=groupBox1.Top+groupBox1.Height;
				lstResults.Left=30;
				lstResults.Width=500;



				// Group mode hides the whole button strip, so editing happens through the
				// panelGroup buttons and double-clicks.
				groupBox2.Visible=false;
				btnCancel.Visible=false;
				Text="Group";
			}
			else
			{
				MakeChangesForSMS();
			}
			ShowGroup(0);

			lstResults.ListViewItemSorter=TheColumnSorter;
			cmbFilter.SelectedIndexChanged+=new EventHandler(cmbFilter_SelectedIndexChanged);

			// Add Message Recipients to List View if any exists
			if(purpose=="addto"||purpose=="group")
			{
				// Must run after the lists are filled and before CheckForSelected, since the "*"
				// marks are derived from lstSelected.
				AddRecipientToList();
			}
		
			
			CheckSelectedItem();

			CheckForSelected();
		}
		
		/// <summary>
		/// Copies caller-supplied recipients into lstSelected in two passes: first those that match
		/// a result row by type and ID, added from that row's recipient, then every contact whose
		/// CustomField5 is "Manual", added whether or not it appears in lstResults.
		/// </summary>
		private void AddRecipientToList()
		{
			if(recipientsList!=null)
			{
				foreach (RecipientListViewItem item in this.lstResults.Items) 
				{
					foreach (Recipient r in this.recipientsList) 
					{
						if (item.Recipient.GetRecipientType() == r.GetRecipientType() && item.Recipient.ID == r.ID) 
						{
							item.Recipient.AddToListView(this.lstSelected);
							this.btnRemove.Enabled=true;
							this.btnSend.Enabled=true;
							// Stops at the first match, so each result row adds at most one entry.
							break;
						}
					}
				}
				if(this.recipientsList.Count>0)
				{
					foreach (Recipient r in this.recipientsList) 
					{
						if(r.GetRecipientType()==Recipient.RecipientType.Contact)
						{
							// The cast holds because the type was checked on the line above.
							ContactRecipient c=(ContactRecipient)r;
							if(c.CustomField5=="Manual")
							{
								r.AddToListView(this.lstSelected);
								this.btnRemove.Enabled=true;
								this.btnSend.Enabled=true;

							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Single-pass variant of AddRecipientToList: the "Manual" check runs inside the loop over
		/// result rows, so such a contact is added again for every result row visited before a
		/// match breaks the inner loop.
		/// </summary>
		private void AddRecipientToListView()
		{
			foreach (RecipientListViewItem item in this.lstResults.Items) 
			{
				foreach (Recipient r in this.recipientsList) 
				{
					if (item.Recipient.GetRecipientType() == r.GetRecipientType() && item.Recipient.ID == r.ID) 
					{
						item.Recipient.AddToListView(this.lstSelected);
						this.btnRemove.Enabled=true;
						this.btnSend.Enabled=true;
						break;
					}
					if(r.GetRecipientType()==Recipient.RecipientType.Contact)
					{
						ContactRecipient c=(ContactRecipient)r;
						if(c.CustomField5=="Manual")
						{
							r.AddToListView(this.lstSelected);
							this.btnRemove.Enabled=true;
							this.btnSend.Enabled=true;
						}
					}
				}
			}
		}
		/// <summary>
		/// Hands the caller's list to the message recipient manager and selects the first entry so
		/// Remove has a target.
		/// </summary>
		private void OnLoadMessageRecipients()
		{
			messageRecipientManager.LoadRecipients(recipientsList);
			if(this.lstSelected.Items.Count>0)
				this.lstSelected.Items[0].Selected=true;
		}
		#endregion
		private void button5_Click(object sender, System.EventArgs e)//Add
		{
			OnNewContact();
		}

		/// <summary>
		/// With a specific group chosen (value above 1) only membership rows are deleted, from
		/// T_DistributionGroup for subgroups and T_GroupContacts for contacts; with the whole book
		/// (value 1) RemoveAndDeleteRecipients removes the recipients themselves.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)//Delete
		{
			if(this.lstResults.SelectedItems.Count<=0)
			{
				App.Instance.UserError(this,"Please select contact/group to be deleted");
				return;
			}
			oLib.DBLibrary.DBHandler dbhandler = new oLib.DBLibrary.OLEDBHandler(Melbevik.SmsPress.DatabaseManager.Instance.ConnectionString);
			if(int.Parse(cmbGroup.SelectedValue.ToString())>1)
			{
				if(App.Instance.UserYesNo(this,"Are you sure you want to delete selected contact?")==DialogResult.Yes)
				{
					string sql,sql1;
					
					
					foreach (RecipientListViewItem item in this.lstResults.SelectedItems) 
					{
						
						
						if(item.Recipient.GetRecipientType()==Recipient.RecipientType.Distribution)
						{
							sql="Delete From T_DistributionGroup Where parentGroup_id="+cmbGroup.SelectedValue.ToString()+" and Group_id="+ item.Recipient.ID;
							dbhandler.ExecSQLNoRec(sql);
						}
						else
						{
							sql1="Delete From T_GroupContacts Where Group_id="+cmbGroup.SelectedValue.ToString()+" and Contact_id= "+item.Recipient.ID;
							dbhandler.ExecSQLNoRec(sql1);
						}
						// The row is removed from the view directly instead of reloading the list.
						item.Remove();
						this.IsAddressBookUpdated=true;
					}
				}
			}
			else
			{
				recipientManager.RemoveAndDeleteRecipients();
				this.IsAddressBookUpdated=true;
			}
			CheckSelectedItem();
		}

		/// <summary>
		/// Assumes the first selected row is a contact; ShowEdit checks the type before calling it.
		/// </summary>
		private void Edit_Contact()
		{
			RecipientListViewItem item=(RecipientListViewItem)this.lstResults.SelectedItems[0];
			ContactRecipient contact = (ContactRecipient)item.Recipient;
			OnEditContact(contact);
		}

		/// <summary>
		/// Passing null makes OnEditContact open an empty details form and save it as a new
		/// contact; the list is then reloaded for the current group.
		/// </summary>
		private void OnNewContact()
		{
			OnEditContact(null);
			CheckSelectedItem();
			PopulateListView();
			CheckForSelected();
		}
		private void PopulateListView()
		{
			if(int.Parse(cmbGroup.SelectedValue.ToString())>1)
			{
				recipientManager.LoadRecipients(int.Parse(cmbGroup.SelectedValue.ToString()));
				ShowGroup(int.Parse(cmbGroup.SelectedValue.ToString()));
			}
			else
			{
				recipientManager.LoadRecipients(0);
				ShowGroup(0);
			}
		}
		/// <summary>
		/// Shows the details form modally; on OK a null argument means a new contact to add and
		/// save, otherwise the edited contact is saved, the results are reloaded, and its row in
		/// lstSelected is replaced so the picker shows the new details.
		/// </summary>
		private void OnEditContact(ContactRecipient contactRecipient)
		{
			frmContactDetails frm = new frmContactDetails();
			frm.ContactRecipient = contactRecipient;
			DialogResult dlg = frm.ShowDialog(this);
			if (dlg == DialogResult.OK) 
			{
				this.IsAddressBookUpdated=true;
				if (contactRecipient == null) 
				{
					// new contact, add it
					recipientManager.AddAndSaveRecipient(frm.ContactRecipient);
					// In group mode a newly created contact goes straight into the member list.
					if(purpose=="group")
						frm.ContactRecipient.AddToListView(lstSelected);
				}
				else 
				{
					// edited contact, update the rest
					recipientManager.UpdateAndSaveRecipient(frm.ContactRecipient);

					if(cmbGroup.SelectedValue.ToString()=="1")
					{
						recipientManager.LoadRecipients(0);
						ShowGroup(0);
					}
					else
					{
						recipientManager.LoadRecipients(int.Parse(cmbGroup.SelectedValue.ToString()));
						ShowGroup(int.Parse(cmbGroup.SelectedValue.ToString()));
					}
					//Reload lstSelected to update the info
					foreach (RecipientListViewItem item in this.lstSelected.Items) 
					{
						// Matches on type and ID, since a group and a contact can share an ID;
						// only the first match is replaced.
						if (item.Recipient.GetRecipientType()==Recipient.RecipientType.Contact&&(frm.ContactRecipient.ID == item.Recipient.ID)) 
						{
							int index=item.Index;
							this.lstSelected.Items.RemoveAt(index);
							frm.ContactRecipient.AddToListView(this.lstSelected);
							break;
						}
					}
					
				}
				this.IsAddressBookUpdated=true;
			}
			frm.Dispose();
			lstResults.Refresh();
			CheckForSelected();
		}
		
		/// <summary>
		/// In the picker modes a double-click adds the selection to lstSelected; otherwise it opens
		/// the editor.
		/// </summary>
		private void lstResults_DoubleClick(object sender, System.EventArgs e)
		{
			if(purpose=="group"||purpose=="addto")
			{
				btnTo_Click(sender,e);
			}
			else
			{
				ShowEdit();
			}
		}
		/// <summary>
		/// Contacts open the contact editor; distribution groups open frmGroupDetails and, on OK,
		/// the current group is reloaded.
		/// </summary>
		private void ShowEdit()//Edit
		{
			if (lstResults.SelectedItems.Count <= 0) 
			{
				App.Instance.UserError(this,"Please select contact/group to be modified.");
				return;
			}
			RecipientListViewItem item = (RecipientListViewItem) lstResults.SelectedItems[0];
			if(item.Recipient.GetRecipientType()==Recipient.RecipientType.Contact)
			{
				Edit_Contact();
			}
			else
			{
				frmGroupDetails frm = new frmGroupDetails(item.Recipient.ID);
				if(frm.ShowDialog()==DialogResult.OK)
				{	
					new DistributionRecipient(item.Recipient.ID);
					if(cmbGroup.SelectedValue.ToString()=="1")
					{
						recipientManager.LoadRecipients(0);
						ShowGroup(0);
					}
					else
					{
						recipientManager.LoadRecipients(int.Parse(cmbGroup.SelectedValue.ToString()));
						ShowGroup(int.Parse(cmbGroup.SelectedValue.ToString()));
					}
					this.IsAddressBookUpdated=true;
				}
			}
		}

		#region Other Event Handlers
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			ShowEdit();
		}
		#endregion

		#region SMS logic

		/// <summary>
		/// "addto" closes with DialogResult.OK so the caller reads lstSelected; "group" closes
		/// without setting a result; browsing collects the selected rows and opens the message
		/// editor with them.
		/// </summary>
		private void btnSend_Click(object sender, System.EventArgs e)//Done
		{
			// Are we adding to list of recipients
			if (this.purpose == "addto") 
			{
				DialogResult=DialogResult.OK;
				Close();
			}
			else if(purpose=="group")
			{
				Close();
			}
			else 
			{
				if (lstResults.SelectedItems.Count <= 0) 
				{
					App.Instance.UserError(this,"Please select contact/group to send SMS.");
					return;
				}

				ArrayList recipients = new ArrayList();
				foreach (RecipientListViewItem item in lstResults.SelectedItems) 
				{
					Recipient recipient = item.Recipient;
					recipients.Add(recipient);
				}
				EditMessageForm frm = new EditMessageForm();
				frm.recipientsList = recipients;
				// The list is assigned before OnUpdateRecipients is called.
				frm.OnUpdateRecipients();
				frm.ShowDialog();
			}
		}
		#endregion

		/// <summary>
		/// Picking a field only shows the search panel, and the search runs on "Search Now"; going
		/// back to "Show All" hides it and reloads the current group without a filter.
		/// </summary>
		private void cmbFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cmbFilter.SelectedIndex != 0) 
			{
				panel1.Visible = true;
			}
			else 
			{
				this.panel1.Visible = false;
				if(int.Parse(cmbGroup.SelectedValue.ToString())==1)
				{
					recipientManager.LoadRecipients(0);//Select All
					ShowGroup(0);
				}
				else
				{
					recipientManager.LoadRecipients(int.Parse(cmbGroup.SelectedValue.ToString()));
					ShowGroup(int.Parse(cmbGroup.SelectedValue.ToString()));
				}
			}
			CheckSelectedItem();
			CheckForSelected();
		}

		/// <summary>
		/// Builds a LIKE clause for the chosen filter and reloads the current group through it;
		/// ShowGroup is not called here, unlike the unfiltered reloads.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			
			string strFilter = "";
			if(tbSearch.Text == "")
			{
				App.Instance.UserError(this,"Please enter text for search.");
				return;
			}
			
			// Single quotes are doubled so the text stays inside the SQL literal, e.g. O'Neil
			// becomes First_Name like '%O''Neil%'.
			string search_word= tbSearch.Text.Replace("'","''");
			
			switch (cmbFilter.SelectedIndex) 
			{
				// "Any Field" ORs one LIKE per column, so a row matches when any of the twelve
				// columns contains the text.
				case 1:
					strFilter="First_Name"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"Last_Name"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"Nick_Name"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"email"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"Company"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"Notes"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"Msisdn"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"custom_Field_1"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"custom_Field_2"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"custom_Field_3"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"custom_Field_4"+" like '%"+search_word+"%' or ";
					strFilter=strFilter+"custom_Field_5"+" like '%"+search_word+"%'";
					break;
				case 2:
					strFilter="First_Name"+" like '%"+search_word+"%'";
					break;
				case 3:
					strFilter="Nick_Name"+" like '%"+search_word+"%'";
					break;
				case 4:
					strFilter="Last_Name"+" like '%"+search_word+"%'";
					break;
				case 5:
					strFilter="MSISDN"+" like '%"+search_word+"%'";
					break;
				case 6:
					strFilter="Email"+" like '%"+search_word+"%'";
					break;
				case 7:
					strFilter="Company"+" like '%"+search_word+"%'";
					break;
				case 8:
					strFilter="Notes"+" like '%"+search_word+"%'";
					break;
				case 9:
					strFilter="Custom_Field_1"+" like '%"+search_word+"%'";
					break;
				case 10:
					strFilter="Custom_Field_2"+" like '%"+search_word+"%'";
					break;
				case 11:
					strFilter="Custom_Field_3"+" like '%"+search_word+"%'";
					break;
				case 12:
					strFilter="Custom_Field_4"+" like '%"+search_word+"%'";
					break;
				case 13:
					strFilter="Custom_Field_5"+" like '%"+search_word+"%'";
					break;
				
			}

			if(int.Parse(cmbGroup.SelectedValue.ToString())==1)
			{
				recipientManager.LoadRecipients(strFilter,0);
			}
			else
			{
				recipientManager.LoadRecipients(strFilter,int.Parse(cmbGroup.SelectedValue.ToString()));
			}
			CheckSelectedItem();
			CheckForSelected();

		}

		/// <summary>
		/// Adds each selected result not already in lstSelected (matched by type and ID), stars its
		/// result row, and passes only the newly added recipients to the message recipient manager.
		/// </summary>
		private void OnAddMessageRecipientsToListView()
		{
			ArrayList recipients = new ArrayList();
			foreach (RecipientListViewItem item in this.lstResults.SelectedItems)
			{
				Recipient recipient=item.Recipient;
				bool shouldAdd=true;
				foreach(RecipientListViewItem addedItem in this.lstSelected.Items)
				{
					if (recipient.GetRecipientType() == addedItem.Recipient.GetRecipientType() && recipient.ID == addedItem.Recipient.ID) 
					{
						shouldAdd=false;
					}
				}
				if(shouldAdd)
				{
					recipient.AddToListView(this.lstSelected);
					// Marks the row at once, as CheckForSelected would, so the "*" shows without a
					// full recheck.
					item.Text="*"+item.Text;
					recipients.Add(recipient);
				}
			}
			//Add Items to MessageListViewItem
			this.messageRecipientManager.AddRecipientsToListView(recipients);
		}

		private void btnTo_Click(object sender, System.EventArgs e)
		{
			OnAddMessageRecipientsToListView();
			CheckSelectedItem();
		}

		/// <summary>
		/// Shared by btnRemove, btn_Remove and double-clicks on lstSelected.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			OnDeleteMessageRecipientsFromListView();
			CheckSelectedItem();
		}

		/// <summary>
		/// Requires a selection in lstSelected; the recipients are handed to the manager for
		/// removal and CheckForSelected then takes the "*" off their result rows.
		/// </summary>
		private void OnDeleteMessageRecipientsFromListView()
		{
			if(lstSelected.SelectedItems.Count<=0)
			{
				App.Instance.UserError(this,"Please select contact/group to be removed");
				return;
			}
			ArrayList recipients = new ArrayList();
			foreach(RecipientListViewItem listItem in this.lstSelected.SelectedItems)
			{
				Recipient recipient=listItem.Recipient;
				recipients.Add(recipient);
			}
			this.messageRecipientManager.RemoveRecipientsFromListView(recipients);
			CheckForSelected();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void lstSelected_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets the buttons from the list counts: in group mode btn_Remove and the member count
		/// follow lstSelected, in "addto" btnRemove does, and in browsing Delete and Send are
		/// enabled only when lstResults has rows.
		/// </summary>
		public void CheckSelectedItem()
		{
			if (this.purpose == "group") 
			{
				MemberCount=lstSelected.Items.Count;

				lblContactCount.Text = "("+MemberCount+") Members";

				if (lstSelected.Items.Count > 0) 
				{
					this.btn_Remove.Enabled=true;
				}
				else 
				{
					this.btn_Remove.Enabled=false;
				}
			}
			if (this.purpose == "addto") 
			{
				if (lstSelected.Items.Count > 0) 
				{
					this.btnRemove.Enabled=true;
				}
				else 
				{
					this.btnRemove.Enabled=false;
				}
				btnRemove.Visible=true;
			}
			if (this.purpose != "group" && this.purpose != "addto") 
			{
				if(lstResults.Items.Count <= 0) 
				{
					btnDelete.Enabled=false;
					btnSend.Enabled=false;
				}
				else
				{
					btnDelete.Enabled=true;
					btnSend.Enabled=true;
				}
			}
		}

		/// <summary>
		/// Designer-wired and empty; the reload logic is in cmbGroup_SelectedIndexChanged, attached
		/// in Load.
		/// </summary>
		private void cmbGroup_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Edit is disabled for multi-selections; in the picker modes it is also disabled for a
		/// single selected group, so only contacts can be edited there.
		/// </summary>
		private void lstResults_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(lstResults.SelectedItems.Count>1)
			{
				btnProperty.Enabled=false;
				menuItem1.Enabled=false;
			}
			else
			{
				btnProperty.Enabled=true;
				menuItem1.Enabled=true;
			}
			if(lstResults.SelectedItems.Count == 1) 
			{
				if(purpose=="group"||purpose=="addto")
				{
					RecipientListViewItem item = (RecipientListViewItem) lstResults.SelectedItems[0];
					if(item.Recipient.GetRecipientType()==Recipient.RecipientType.Distribution)
					{
						menuItem1.Enabled=false;
					}
					else
					{
						menuItem1.Enabled=true;
					}
				}
			}
		}

		/// <summary>
		/// Keeps the "*" prefix in step with lstSelected: a result row matched by ID and type gets
		/// one if missing, and an unmatched row loses a leading one, e.g. "Anna" becomes "*Anna"
		/// when selected and "Anna" again after removal.
		/// </summary>
		private void CheckForSelected()
		{
			foreach (RecipientListViewItem item in lstResults.Items) 
			{
				bool isVisible=true;
				foreach (RecipientListViewItem sitem in lstSelected.Items) 
				{
					if (item.Recipient.ID == sitem.Recipient.ID && item.Recipient.GetRecipientType() == sitem.Recipient.GetRecipientType()) 
					{
						isVisible=false;
						// An already starred match is left as it is, so the prefix never doubles.
						if(item.Text.Substring(0,1)!="*")
						{
							item.Text="*"+item.Text;
							break;
						}

					}
				}
				if(isVisible==true)
				{
					if(item.Text.Substring(0,1)=="*")
					{
						item.Text=item.Text.Substring(1,item.Text.Length-1);
					}
				}
			}
			lstResults.Refresh();
		}

		/// <summary>
		/// Detaching the menu when nothing is selected means a right-click on empty space shows no
		/// menu; it is reattached as soon as rows are selected.
		/// </summary>
		private void lstResults_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (e.Button) 
			{
				case MouseButtons.Right:
					if (lstResults.SelectedItems.Count <= 0) 
					{
						
						lstResults.ContextMenu=null;
						break;
					}
					lstResults.ContextMenu=contextMenu1;
					break;
				
			}
		}

		/// <summary>
		/// Clicking the sorted column toggles its order between None and Ascending, and a new
		/// column starts at None; on any exception the sorter falls back to column 0 and sorts
		/// again.
		/// </summary>
		private void lstResults_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			try
			{
				// Determine if the clicked column is already the column that is
				// being sorted.
				if ( e.Column == TheColumnSorter.CurrentColumn )
				{
					// Switch the current sort setting for this column.
					if (TheColumnSorter.SortingOrder == (int)SortOrder.None)
					{
						TheColumnSorter.SortingOrder = (int)SortOrder.Ascending;
					}
					else
					{
						TheColumnSorter.SortingOrder = (int)SortOrder.None;
					}
				}
				else
				{
					// Set the column number that is to be sorted.
					TheColumnSorter.CurrentColumn = e.Column;
					TheColumnSorter.SortingOrder = (int)SortOrder.None;
				}

				// Perform the sort with these new sort options.
				this.lstResults.Sort();
			}
			catch(Exception)
			{
				TheColumnSorter.CurrentColumn=0;
				this.lstResults.Sort();
			}
		}
		#endregion
	}
}
