/*
 * Lets the user compose, save and send one outgoing SMS held in a MessageMTDocument, and keeps the
 * form's controls and the document in step. The Load handler builds the screen from the document,
 * or creates a new document if none was given, and fills From with the Originator of the newest
 * T_Message_MT row. Recipients live in recipientsList, and the To box shows the address-book names
 * first and then any numbers the user typed. LengthOfAddressBookEntry marks where the names end,
 * and the To key handlers block edits before that point. Send, save and the To... dialog each run
 * RemoveManualToEntry and then CheckForManualEntry, so the typed numbers are rebuilt as "Manual"
 * contacts each time. The text-change handlers set Modified, Load and a successful save clear it,
 * and the Closing handler asks the user to save while it is set.
 */
namespace Melbevik.SmsPress
{
	#region	Using Directives

	using System;
	using System.Text;
	using System.Collections;
	using System.Data ;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using System.Data.OleDb;
	using System.IO ;
	using oLib.DBLibrary;

	#endregion

	/// <summary>
	/// Form for composing and editing an outgoing SMS message.
	/// </summary>
	public class EditMessageForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Recipient objects that OnSend and OnSave assign to MessageDoc.Recipients. The list mixes
		/// address-book entries with contacts tagged "Manual" that CheckForManualEntry parsed from
		/// the To box. Load replaces it with whatever MessageDoc.Recipients returns.
		/// </summary>
		public ArrayList recipientsList = new ArrayList();
		
		private ArrayList recipientContactNo = new ArrayList(); 

		/// <summary>
		/// Stays null until the caller sets MessageDoc or the Load handler creates a new document.
		/// OnSend, OnSave and OnDelivery dereference it, so they work only after Load.
		/// </summary>
		MessageMTDocument messageDoc;

		/// <summary>
		/// Getter/setter for MessageMTDocument.
		/// </summary>
		public MessageMTDocument MessageDoc
		{
			get { return messageDoc; }
			set
			{
				messageDoc = value;
			}
		}

		// Records whether the document's contents have been modified.
		private bool modified;

		/// <summary>
		/// Getter/setter for document modified flag.
		/// </summary>
		public bool Modified
		{
			get { return modified; }
			set { modified = value;	}
		}

		// Records whether any previously highlighted content characters are still highlighted.
		private bool illegalCharactersHighlighted = false;
		/// <summary>
		/// Marks the end of the address-book names in the To box. OnUpdateRecipients sets it to the
		/// length of the "; "-joined names plus one, or 0 when there are none. For example, "Ann;
		/// Bob" has length 8, so this holds 9. The key handlers block edits before this offset, and
		/// CheckForManualEntry starts parsing typed numbers from here.
		/// </summary>
		private int LengthOfAddressBookEntry=0;

		private System.Windows.Forms.MenuItem fileMenuItem;
		private System.Windows.Forms.MenuItem sendMenuItem;
		private System.Windows.Forms.ImageList toolBarImageList;
		private System.Windows.Forms.ToolBarButton sendToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton saveToolBarButton;
		private System.Windows.Forms.ToolBarButton printToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox fromTextBox;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.Button toButton;
		private System.Windows.Forms.RichTextBox contentTextBox;
		private System.Windows.Forms.TextBox toTextBox;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem saveMenuItem;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.MenuItem editMenuItem;
		private System.Windows.Forms.MenuItem viewMenuItem;
		private System.Windows.Forms.MenuItem insertMergeFieldMenuItem;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel charsUsedStatusBarPanel;
		private System.Windows.Forms.StatusBarPanel charsRemainingStatusBarPanel;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem printPreviewMenuItem;
		private System.Windows.Forms.MenuItem printMenuItem;
		private System.Windows.Forms.MenuItem closeMenuItem;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem undoMenuItem;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem cutMenuItem;
		private System.Windows.Forms.MenuItem copyMenuItem;
		private System.Windows.Forms.MenuItem pasteMenuItem;
		private System.Windows.Forms.MenuItem selectAllMenuItem;
		private System.Windows.Forms.MenuItem toolBarMenuItem;
		private System.Windows.Forms.MenuItem statusBarMenuItem;
		private System.Windows.Forms.MenuItem helpMenuItem;
		private System.Windows.Forms.MenuItem contentsMenuItem;
		private System.Windows.Forms.MenuItem searchForHelpOnMenuItem;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem aboutMenuItem;
		private System.Windows.Forms.ToolBarButton helpToolBarButton;
		private System.Windows.Forms.ToolBarButton cutToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton pasteToolBarButton;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ToolBarButton insertMergeFieldToolBarButton;
		private System.Windows.Forms.ImageList toolBarImageListNew;
		private System.Windows.Forms.ToolBarButton copyToolBarButton;
        private System.Windows.Forms.MenuItem saveAsMessageTemplateMenuItem;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem useMessageTemplateMenuItem;
        private System.Windows.Forms.MenuItem toolsMenuItem;
		private System.Windows.Forms.TextBox deliverTextBox;
		private System.Windows.Forms.Button deliverButton;
		private System.Windows.Forms.RadioButton rbFlashMessage;
		private System.Windows.Forms.RadioButton rbTextMessage;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbSignature;
		private System.Windows.Forms.CheckBox cbUKFormat;

		#region Constructor

		/// <summary>
		/// Puts ToList into the To box but leaves recipientsList empty and LengthOfAddressBookEntry
		/// at 0. All of that text is therefore treated as typed numbers when CheckForManualEntry
		/// runs.
		/// </summary>
		public EditMessageForm( string ToList)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			fromTextBox.Text = "";
			toTextBox.Text = ToList;
			deliverTextBox.Text = "";
			contentTextBox.Text = "";
                        
			// set byte status (character count) bar width to half status bar width
			charsUsedStatusBarPanel.Width = statusBar.Width / 2;
			charsRemainingStatusBarPanel.Width = statusBar.Width / 2;

			// update character count panels (this call also sets the modified flag)
			OnContentTextChanged();
			illegalCharactersHighlighted = false;
			
		}

		/// <summary>
		/// Same setup as the other constructor, but with an empty To box.
		/// </summary>
		public EditMessageForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Initialize pop-up text entry fields (blank - should not ever see these)

			fromTextBox.Text = "";
			toTextBox.Text = "";
			deliverTextBox.Text = "";
			contentTextBox.Text = "";

			// set byte status (character count) bar width to half status bar width
			charsUsedStatusBarPanel.Width = statusBar.Width / 2;
			charsRemainingStatusBarPanel.Width = statusBar.Width / 2;

			// update character count panels (this call also sets the modified flag)
			OnContentTextChanged();
			illegalCharactersHighlighted = false;
			
		}

		#endregion
		
		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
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
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditMessageForm));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileMenuItem = new System.Windows.Forms.MenuItem();
			this.sendMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.saveMenuItem = new System.Windows.Forms.MenuItem();
			this.saveAsMessageTemplateMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.printPreviewMenuItem = new System.Windows.Forms.MenuItem();
			this.printMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.closeMenuItem = new System.Windows.Forms.MenuItem();
			this.editMenuItem = new System.Windows.Forms.MenuItem();
			this.undoMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.cutMenuItem = new System.Windows.Forms.MenuItem();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.pasteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.selectAllMenuItem = new System.Windows.Forms.MenuItem();
			this.viewMenuItem = new System.Windows.Forms.MenuItem();
			this.toolBarMenuItem = new System.Windows.Forms.MenuItem();
			this.statusBarMenuItem = new System.Windows.Forms.MenuItem();
			this.toolsMenuItem = new System.Windows.Forms.MenuItem();
			this.insertMergeFieldMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.useMessageTemplateMenuItem = new System.Windows.Forms.MenuItem();
			this.helpMenuItem = new System.Windows.Forms.MenuItem();
			this.contentsMenuItem = new System.Windows.Forms.MenuItem();
			this.searchForHelpOnMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.aboutMenuItem = new System.Windows.Forms.MenuItem();
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.sendToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.saveToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.printToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.cutToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.copyToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.pasteToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.insertMergeFieldToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.helpToolBarButton = new System.Windows.Forms.ToolBarButton();
			this.toolBarImageListNew = new System.Windows.Forms.ImageList(this.components);
			this.toolBarImageList = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.cbUKFormat = new System.Windows.Forms.CheckBox();
			this.cbSignature = new System.Windows.Forms.CheckBox();
			this.rbFlashMessage = new System.Windows.Forms.RadioButton();
			this.rbTextMessage = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.deliverTextBox = new System.Windows.Forms.TextBox();
			this.deliverButton = new System.Windows.Forms.Button();
			this.fromTextBox = new System.Windows.Forms.TextBox();
			this.toTextBox = new System.Windows.Forms.TextBox();
			this.fromLabel = new System.Windows.Forms.Label();
			this.toButton = new System.Windows.Forms.Button();
			this.contentTextBox = new System.Windows.Forms.RichTextBox();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.charsUsedStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.charsRemainingStatusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.charsUsedStatusBarPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.charsRemainingStatusBarPanel)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.fileMenuItem,
																					this.editMenuItem,
																					this.viewMenuItem,
																					this.toolsMenuItem,
																					this.helpMenuItem});
			// 
			// fileMenuItem
			// 
			this.fileMenuItem.Index = 0;
			this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.sendMenuItem,
																						 this.menuItem1,
																						 this.saveMenuItem,
																						 this.saveAsMessageTemplateMenuItem,
																						 this.menuItem2,
																						 this.printPreviewMenuItem,
																						 this.printMenuItem,
																						 this.menuItem5,
																						 this.closeMenuItem});
			this.fileMenuItem.Text = "&File";
			// 
			// sendMenuItem
			// 
			this.sendMenuItem.Index = 0;
			this.sendMenuItem.Text = "S&end";
			this.sendMenuItem.Click += new System.EventHandler(this.sendMenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.Text = "-";
			// 
			// saveMenuItem
			// 
			this.saveMenuItem.Index = 2;
			this.saveMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.saveMenuItem.Text = "&Save";
			this.saveMenuItem.Click += new System.EventHandler(this.saveMenuItem_Click);
			// 
			// saveAsMessageTemplateMenuItem
			// 
			this.saveAsMessageTemplateMenuItem.Index = 3;
			this.saveAsMessageTemplateMenuItem.Text = "Save As Message &Template...";
			this.saveAsMessageTemplateMenuItem.Click += new System.EventHandler(this.saveAsMessageTemplateMenuItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 4;
			this.menuItem2.Text = "-";
			// 
			// printPreviewMenuItem
			// 
			this.printPreviewMenuItem.Enabled = false;
			this.printPreviewMenuItem.Index = 5;
			this.printPreviewMenuItem.Text = "Print Pre&view...";
			this.printPreviewMenuItem.Visible = false;
			// 
			// printMenuItem
			// 
			this.printMenuItem.Enabled = false;
			this.printMenuItem.Index = 6;
			this.printMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.printMenuItem.Text = "&Print...";
			this.printMenuItem.Visible = false;
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 7;
			this.menuItem5.Text = "-";
			this.menuItem5.Visible = false;
			// 
			// closeMenuItem
			// 
			this.closeMenuItem.Index = 8;
			this.closeMenuItem.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.closeMenuItem.Text = "&Close";
			this.closeMenuItem.Click += new System.EventHandler(this.closeMenuItem_Click);
			// 
			// editMenuItem
			// 
			this.editMenuItem.Index = 1;
			this.editMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.undoMenuItem,
																						 this.menuItem7,
																						 this.cutMenuItem,
																						 this.copyMenuItem,
																						 this.pasteMenuItem,
																						 this.menuItem11,
																						 this.selectAllMenuItem});
			this.editMenuItem.Text = "&Edit";
			this.editMenuItem.Popup += new System.EventHandler(this.editMenuItem_Popup);
			// 
			// undoMenuItem
			// 
			this.undoMenuItem.Enabled = false;
			this.undoMenuItem.Index = 0;
			this.undoMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.undoMenuItem.Text = "&Undo";
			this.undoMenuItem.Visible = false;
			this.undoMenuItem.Click += new System.EventHandler(this.undoMenuItem_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 1;
			this.menuItem7.Text = "-";
			this.menuItem7.Visible = false;
			// 
			// cutMenuItem
			// 
			this.cutMenuItem.Index = 2;
			this.cutMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.cutMenuItem.Text = "Cu&t";
			this.cutMenuItem.Click += new System.EventHandler(this.cutMenuItem_Click);
			// 
			// copyMenuItem
			// 
			this.copyMenuItem.Index = 3;
			this.copyMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.copyMenuItem.Text = "&Copy";
			this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
			// 
			// pasteMenuItem
			// 
			this.pasteMenuItem.Index = 4;
			this.pasteMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.pasteMenuItem.Text = "&Paste";
			this.pasteMenuItem.Click += new System.EventHandler(this.pasteMenuItem_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 5;
			this.menuItem11.Text = "-";
			// 
			// selectAllMenuItem
			// 
			this.selectAllMenuItem.Index = 6;
			this.selectAllMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.selectAllMenuItem.Text = "Select A&ll";
			this.selectAllMenuItem.Click += new System.EventHandler(this.selectAllMenuItem_Click);
			// 
			// viewMenuItem
			// 
			this.viewMenuItem.Index = 2;
			this.viewMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.toolBarMenuItem,
																						 this.statusBarMenuItem});
			this.viewMenuItem.Text = "&View";
			// 
			// toolBarMenuItem
			// 
			this.toolBarMenuItem.Checked = true;
			this.toolBarMenuItem.Index = 0;
			this.toolBarMenuItem.Text = "&Toolbar";
			this.toolBarMenuItem.Click += new System.EventHandler(this.toolBarMenuItem_Click);
			// 
			// statusBarMenuItem
			// 
			this.statusBarMenuItem.Checked = true;
			this.statusBarMenuItem.Index = 1;
			this.statusBarMenuItem.Text = "&Status Bar";
			this.statusBarMenuItem.Click += new System.EventHandler(this.statusBarMenuItem_Click);
			// 
			// toolsMenuItem
			// 
			this.toolsMenuItem.Index = 3;
			this.toolsMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.insertMergeFieldMenuItem,
																						  this.menuItem3,
																						  this.useMessageTemplateMenuItem});
			this.toolsMenuItem.Text = "&Tools";
			// 
			// insertMergeFieldMenuItem
			// 
			this.insertMergeFieldMenuItem.Index = 0;
			this.insertMergeFieldMenuItem.Text = "Insert &Merge Field...";
			this.insertMergeFieldMenuItem.Click += new System.EventHandler(this.insertMergeFieldMenuItem_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// useMessageTemplateMenuItem
			// 
			this.useMessageTemplateMenuItem.Index = 2;
			this.useMessageTemplateMenuItem.Text = "Use Message &Template...";
			this.useMessageTemplateMenuItem.Click += new System.EventHandler(this.useMessageTemplateMenuItem_Click);
			// 
			// helpMenuItem
			// 
			this.helpMenuItem.Index = 4;
			this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.contentsMenuItem,
																						 this.searchForHelpOnMenuItem,
																						 this.menuItem6,
																						 this.aboutMenuItem});
			this.helpMenuItem.Text = "&Help";
			// 
			// contentsMenuItem
			// 
			this.contentsMenuItem.Index = 0;
			this.contentsMenuItem.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.contentsMenuItem.Text = "&Contents...";
			this.contentsMenuItem.Click += new System.EventHandler(this.contentsMenuItem_Click);
			// 
			// searchForHelpOnMenuItem
			// 
			this.searchForHelpOnMenuItem.Index = 1;
			this.searchForHelpOnMenuItem.Text = "&Search for Help On...";
			this.searchForHelpOnMenuItem.Click += new System.EventHandler(this.searchForHelpOnMenuItem_Click);
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 2;
			this.menuItem6.Text = "-";
			// 
			// aboutMenuItem
			// 
			this.aboutMenuItem.Index = 3;
			this.aboutMenuItem.Text = "&About SMS Press...";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// toolBar
			// 
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																					   this.sendToolBarButton,
																					   this.toolBarButton1,
																					   this.saveToolBarButton,
																					   this.printToolBarButton,
																					   this.toolBarButton2,
																					   this.cutToolBarButton,
																					   this.copyToolBarButton,
																					   this.pasteToolBarButton,
																					   this.toolBarButton3,
																					   this.insertMergeFieldToolBarButton,
																					   this.toolBarButton4,
																					   this.helpToolBarButton});
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.toolBarImageListNew;
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(536, 41);
			this.toolBar.TabIndex = 0;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			// 
			// sendToolBarButton
			// 
			this.sendToolBarButton.ImageIndex = 0;
			this.sendToolBarButton.ToolTipText = "Send";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// saveToolBarButton
			// 
			this.saveToolBarButton.ImageIndex = 1;
			this.saveToolBarButton.ToolTipText = "Save";
			// 
			// printToolBarButton
			// 
			this.printToolBarButton.Enabled = false;
			this.printToolBarButton.ImageIndex = 2;
			this.printToolBarButton.ToolTipText = "Print";
			this.printToolBarButton.Visible = false;
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// cutToolBarButton
			// 
			this.cutToolBarButton.ImageIndex = 3;
			this.cutToolBarButton.ToolTipText = "Cut";
			// 
			// copyToolBarButton
			// 
			this.copyToolBarButton.ImageIndex = 4;
			this.copyToolBarButton.ToolTipText = "Copy";
			// 
			// pasteToolBarButton
			// 
			this.pasteToolBarButton.ImageIndex = 5;
			this.pasteToolBarButton.ToolTipText = "Paste";
			// 
			// toolBarButton3
			// 
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// insertMergeFieldToolBarButton
			// 
			this.insertMergeFieldToolBarButton.ImageIndex = 6;
			this.insertMergeFieldToolBarButton.ToolTipText = "Insert Merge Field";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// helpToolBarButton
			// 
			this.helpToolBarButton.ImageIndex = 7;
			this.helpToolBarButton.ToolTipText = "SMS Press Help";
			// 
			// toolBarImageListNew
			// 
			this.toolBarImageListNew.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.toolBarImageListNew.ImageSize = new System.Drawing.Size(32, 32);
			this.toolBarImageListNew.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolBarImageListNew.ImageStream")));
			this.toolBarImageListNew.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// toolBarImageList
			// 
			this.toolBarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.toolBarImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.toolBarImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolBarImageList.ImageStream")));
			this.toolBarImageList.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// panel1
			// 
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.cbUKFormat,
																				 this.cbSignature,
																				 this.rbFlashMessage,
																				 this.rbTextMessage,
																				 this.label1,
																				 this.deliverTextBox,
																				 this.deliverButton,
																				 this.fromTextBox,
																				 this.toTextBox,
																				 this.fromLabel,
																				 this.toButton});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 41);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(536, 90);
			this.panel1.TabIndex = 12;
			// 
			// cbUKFormat
			// 
			this.cbUKFormat.Location = new System.Drawing.Point(352, 64);
			this.cbUKFormat.Name = "cbUKFormat";
			this.cbUKFormat.Size = new System.Drawing.Size(80, 24);
			this.cbUKFormat.TabIndex = 11;
			this.cbUKFormat.Text = "UK Format";
			// 
			// cbSignature
			// 
			this.cbSignature.Location = new System.Drawing.Point(440, 64);
			this.cbSignature.Name = "cbSignature";
			this.cbSignature.Size = new System.Drawing.Size(96, 24);
			this.cbSignature.TabIndex = 10;
			this.cbSignature.Text = "Add Signature";
			this.cbSignature.CheckedChanged += new System.EventHandler(this.cbSignature_CheckedChanged);
			// 
			// rbFlashMessage
			// 
			this.rbFlashMessage.Location = new System.Drawing.Point(247, 67);
			this.rbFlashMessage.Name = "rbFlashMessage";
			this.rbFlashMessage.Size = new System.Drawing.Size(105, 19);
			this.rbFlashMessage.TabIndex = 9;
			this.rbFlashMessage.Text = "Flash  Message";
			// 
			// rbTextMessage
			// 
			this.rbTextMessage.Checked = true;
			this.rbTextMessage.Location = new System.Drawing.Point(116, 67);
			this.rbTextMessage.Name = "rbTextMessage";
			this.rbTextMessage.Size = new System.Drawing.Size(108, 17);
			this.rbTextMessage.TabIndex = 8;
			this.rbTextMessage.TabStop = true;
			this.rbTextMessage.Text = "Normal Message";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 69);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 14);
			this.label1.TabIndex = 7;
			this.label1.Text = "Send Message As :";
			// 
			// deliverTextBox
			// 
			this.deliverTextBox.Enabled = false;
			this.deliverTextBox.Location = new System.Drawing.Point(360, 14);
			this.deliverTextBox.Name = "deliverTextBox";
			this.deliverTextBox.Size = new System.Drawing.Size(168, 20);
			this.deliverTextBox.TabIndex = 0;
			this.deliverTextBox.Text = "";
			// 
			// deliverButton
			// 
			this.deliverButton.Location = new System.Drawing.Point(288, 13);
			this.deliverButton.Name = "deliverButton";
			this.deliverButton.Size = new System.Drawing.Size(64, 23);
			this.deliverButton.TabIndex = 3;
			this.deliverButton.Text = "&Delivery...";
			this.deliverButton.Click += new System.EventHandler(this.deliverButton_Click);
			// 
			// fromTextBox
			// 
			this.fromTextBox.Location = new System.Drawing.Point(72, 14);
			this.fromTextBox.MaxLength = 16;
			this.fromTextBox.Name = "fromTextBox";
			this.fromTextBox.Size = new System.Drawing.Size(200, 20);
			this.fromTextBox.TabIndex = 2;
			this.fromTextBox.Text = "WWWWWWWWWWWWWWWW";
			this.fromTextBox.TextChanged += new System.EventHandler(this.fromTextBox_TextChanged);
			this.fromTextBox.Enter += new System.EventHandler(this.fromTextBox_Enter);
			// 
			// toTextBox
			// 
			this.toTextBox.Location = new System.Drawing.Point(72, 40);
			this.toTextBox.Name = "toTextBox";
			this.toTextBox.Size = new System.Drawing.Size(456, 20);
			this.toTextBox.TabIndex = 6;
			this.toTextBox.Text = "";
			this.toTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.toTextBox_KeyDown);
			this.toTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toTextBox_KeyPress);
			this.toTextBox.TextChanged += new System.EventHandler(this.toTextBox_TextChanged);
			// 
			// fromLabel
			// 
			this.fromLabel.Location = new System.Drawing.Point(16, 16);
			this.fromLabel.Name = "fromLabel";
			this.fromLabel.Size = new System.Drawing.Size(40, 16);
			this.fromLabel.TabIndex = 1;
			this.fromLabel.Text = "F&rom:";
			// 
			// toButton
			// 
			this.toButton.Location = new System.Drawing.Point(8, 40);
			this.toButton.Name = "toButton";
			this.toButton.Size = new System.Drawing.Size(56, 20);
			this.toButton.TabIndex = 5;
			this.toButton.Text = "T&o...";
			this.toButton.Click += new System.EventHandler(this.toButton_Click);
			// 
			// contentTextBox
			// 
			this.contentTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.contentTextBox.Location = new System.Drawing.Point(0, 131);
			this.contentTextBox.MaxLength = App.Instance.SmsMaxLength;
			this.contentTextBox.Name = "contentTextBox";
			this.contentTextBox.Size = new System.Drawing.Size(536, 282);
			this.contentTextBox.TabIndex = 7;
			this.contentTextBox.Text = "richTextBox1";
			this.contentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.contentTextBox_KeyPress);
			this.contentTextBox.TextChanged += new System.EventHandler(this.contentTextBox_TextChanged);
			this.contentTextBox.Protected += new System.EventHandler(this.contentTextBox_Protected);
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 391);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.charsUsedStatusBarPanel,
																						 this.charsRemainingStatusBarPanel});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(536, 22);
			this.statusBar.SizingGrip = false;
			this.statusBar.TabIndex = 14;
			this.statusBar.Text = "statusBar1";
			// 
			// charsUsedStatusBarPanel
			// 
			this.charsUsedStatusBarPanel.Text = "charsUsedStatusBarPanel";
			// 
			// charsRemainingStatusBarPanel
			// 
			this.charsRemainingStatusBarPanel.Text = "charsRemainingStatusBarPanel";
			// 
			// EditMessageForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(536, 413);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.statusBar,
																		  this.contentTextBox,
																		  this.panel1,
																		  this.toolBar});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.MinimizeBox = false;
			this.Name = "EditMessageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SMS Message";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EditMessageForm_Closing);
			this.Load += new System.EventHandler(this.editMessageForm_Load);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.charsUsedStatusBarPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.charsRemainingStatusBarPanel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		/// <summary>
		/// Only checks that something is present. Typed numbers are checked later, by
		/// CheckForManualEntry.
		/// </summary>
		private bool IsToPresent()
		{
			return (recipientsList.Count > 0) || (toTextBox.Text.Trim().Length > 0);
		}

		/// <summary>
		/// Runs its checks in this order: recipients present, originator, typed numbers, then
		/// content. Only after all of them pass does it update the document and move it to the
		/// outbox. A failing check shows an error and leaves the form open with Modified unchanged.
		/// </summary>
		void OnSend()
		{
			try
			{
				// validation: at least 1 recipient
				if(!IsToPresent())
				{
					App.Instance.UserError(this, "You must specify some recipients for the message.");
					return;
				}

				// validation: from is valid if present
				Originator.Validate(fromTextBox.Text.Trim());

				// check to Textbox for invalid entries


				toTextBox.Text.Trim();
				// Drops the manual contacts from any earlier parse, so the re-parse below does not
				// add the same numbers twice.
				RemoveManualToEntry();
				// A true isSave means CheckForManualEntry saves and then deletes each new manual
				// contact before adding it to the list.
				if(CheckForManualEntry(toTextBox.Text.Trim(),true) == false)
				{
					return;
				}
					
				// validation: content is valid
				Content.Validate(contentTextBox);
				// get send folder
				Folder sendFolder = FolderManager.Instance.GetFixedFolder(Folder.FolderType.Outbox);

				// update message document
				MessageDoc.Originator = new Originator(fromTextBox.Text);
				MessageDoc.SmsType = new SmsType("Text.GSM0338");
				// The flash option maps to SmsClass 0 and the normal option to 1. The Load handler
				// maps these values back to the radio buttons.
				if(rbFlashMessage.Checked == true)
				{
					MessageDoc.SmsClass = new SmsClass(0);
				}
				else
				{
					MessageDoc.SmsClass = new SmsClass(1);
				}

				// convert any merge fields from rich text box form to internal storage form
				string contentStorageText = 
					MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToStorageRepresentation(contentTextBox);

				MessageDoc.Content = new Content(contentStorageText);
				MessageDoc.Recipients = recipientsList;
				MessageDoc.Status = MessageMTStatus.StatusType.SendPending;
				// The Sent time is local time at queueing. The Load handler clears its set flag if
				// the message is reopened while pending or failed.
				MessageDoc.Sent = new SmsDateTime(DateTime.Now);

				// add to or move to send folder
				if(MessageDoc.Folder == null)	// new document
				{
					// add it to the fixed outbox folder
					FolderManager.Instance.AddDocumentToFolder(sendFolder, MessageDoc);
				}
				else	// existing draft to be moved	
				{
					// move it to the fixed Send folder
					FolderManager.Instance.MoveDocumentToFolder(MessageDoc.Folder, sendFolder, MessageDoc);
				}

				// close the form now that the document is saved
				Modified = false;
				// Modified was set false just before, so the Closing handler closes without asking
				// to save.
				this.Close();
			}
			catch(SmsPress.ContentInvalidException smsInvalidContentExcep)
			{
				// The flag makes OnContentTextChanged remove the illegal-character highlights on
				// the next content edit.
				App.Instance.UserError(this, smsInvalidContentExcep.Message);
			
				// user must alter text; illegal characters are flagged
				illegalCharactersHighlighted = true;
				this.Select();
			}
			catch(Exception ex)
			{
				App.Instance.UserError(this, ex.Message);
			}
		}

		/// <summary>
		/// Unlike OnSend, this method does not validate the originator or the content, and it
		/// catches nothing. If CheckForManualEntry fails, it returns with Modified still true, and
		/// the Closing handler uses that to keep the form open.
		/// </summary>
		void OnSave()
		{
			// get draft folder
			Folder draftsFolder = FolderManager.Instance. GetFixedFolder(Folder.FolderType.Drafts);
			// Same reset-then-reparse step as in OnSend, so the typed numbers are not duplicated.
			RemoveManualToEntry();
			
			if(CheckForManualEntry(toTextBox.Text.Trim(),true) == false)
			{
				return;
			}

			// update message document
			MessageDoc.Originator = new Originator(fromTextBox.Text);
			MessageDoc.SmsType = new SmsType("Text.GSM0338");
			if(rbFlashMessage.Checked == true)
			{
				MessageDoc.SmsClass = new SmsClass(0);
			}
			else
			{
				MessageDoc.SmsClass = new SmsClass(1);
			}

			// convert any merge fields from rich text box form to internal storage form
			string contentStorageText = 
				MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToStorageRepresentation(contentTextBox);

			MessageDoc.Content = new Content(contentStorageText);
			MessageDoc.Recipients = recipientsList;
			// Only the status changes here. The Sent time from any earlier send attempt is left as
			// it is.
			MessageDoc.Status = MessageMTStatus.StatusType.Draft;

			// add to or move to draft folder
			if(MessageDoc.Folder == null)	// new document
			{
				// add it to the fixed drafts folder
				FolderManager.Instance.AddDocumentToFolder(draftsFolder, MessageDoc);
			}
			else	// existing document
			{
				// leave it in whatever folder it is in
				MessageDoc.Save();
			}

			// document contents now saved
			Modified = false;
		}

		/// <summary>
		/// Parses the typed numbers with isSave false, so they are added to the list unsaved before
		/// the dialog opens. If the user presses OK, the list is rebuilt entirely from the dialog's
		/// list view.
		/// </summary>
		void OnEditRecipients()
		{
			frmFindControl findControlForm=new frmFindControl("addto");

			RemoveManualToEntry();
			if(CheckForManualEntry(toTextBox.Text.Trim(),false) == false)
			{
				return;
			}

			findControlForm.RecipientsList=recipientsList;


			DialogResult addToReturn = findControlForm.ShowDialog(this);
			if (addToReturn == DialogResult.OK)
			{
				// documentDisplay update now
				recipientsList.Clear();
				// Clearing the box first makes OnUpdateRecipients replace the To text rather than
				// append to the old text.
				toTextBox.Text="";
				if (findControlForm.MessageRecipientsListView.Items.Count > 0)
				{
					foreach (RecipientListViewItem recipientItem in findControlForm.MessageRecipientsListView.Items)
					{
						if(recipientItem.Recipient.GetRecipientType() == 
							Recipient.RecipientType.Distribution)
						{
							// Distribution recipients are recreated from their ID. Other
							// recipients are reused as the dialog returns them, and entries the
							// list already contains are skipped.
							DistributionRecipient distributionRecipient = 
								new DistributionRecipient(recipientItem.Recipient.ID);
							if(!recipientsList.Contains(distributionRecipient))
							{							
								recipientsList.Add(distributionRecipient);
							}
						}
						else
						{
							Recipient newRecipient = recipientItem.Recipient;
							if(!recipientsList.Contains(newRecipient))
							{															
								recipientsList.Add(newRecipient);
							}
						}
					}
				}
				// Update text box display to show added To items
				OnUpdateRecipients();
			}

		}

		/// <summary>
		/// Counts only the non-manual recipients when setting LengthOfAddressBookEntry. The manual
		/// test trims and lowercases CustomField5, so "Manual" and " MANUAL " both count as manual.
		/// The To text itself comes from BuildRecipientsDisplayText over the whole list. That text
		/// is appended after a ";" when the box already has text, and replaces the box contents
		/// otherwise.
		/// </summary>
		public void OnUpdateRecipients()
		{
			// update the to text box
			System.Text.StringBuilder recipientsDisplay = new System.Text.StringBuilder();

			foreach(Recipient recipient in recipientsList)
			{
				if(recipient.GetRecipientType() == Recipient.RecipientType.Contact)
				{
					ContactRecipient contactRecipient= (ContactRecipient)recipient;
					if(contactRecipient.CustomField5.Trim().ToLower() == "manual")
					{
						continue;
					}
				}

				// Comma separate multiple recipients
				if(recipientsDisplay.Length > 0)
				{
					recipientsDisplay.Append("; ");
				}

				recipientsDisplay.Append(recipient.GetDisplayText());
			}

			LengthOfAddressBookEntry = recipientsDisplay.ToString().Length;
			if(LengthOfAddressBookEntry > 0)
			{
				// The extra one covers the separator after the names. With "Ann; Bob" stored as 9,
				// CheckForManualEntry starts reading at index 8, which is where the ";" before the
				// typed numbers sits.
				LengthOfAddressBookEntry = LengthOfAddressBookEntry + 1;
			}
			if(this.toTextBox.Text.Length >= 1)
			{
				this.toTextBox.Text = this.toTextBox.Text + ";" + MessageMTDocument.BuildRecipientsDisplayText(recipientsList);
			}
			else
			{
				this.toTextBox.Text =  MessageMTDocument.BuildRecipientsDisplayText(recipientsList);
			}
			
		}

		/// <summary>
		/// Inserts the merge field only if the user confirms the dialog with OK.
		/// </summary>
		void OnInsertMergeField()
		{
			SelectMergeFieldDialog mergeFieldDialog = new SelectMergeFieldDialog();
			DialogResult dlgResult = mergeFieldDialog.ShowDialog(this);
			if (dlgResult == DialogResult.OK)
			{
				// Insert Merge Field code
				MergeField selectedMergeField = mergeFieldDialog.SelectedMergeField;
				MergeFieldManager.Instance.InsertMergeFieldIntoRichTextBox(contentTextBox, selectedMergeField);
			}
		}

		/// <summary>
		/// Counts the SMS length with Content.CalculateSmsLengthFromDisplayText, not the raw text
		/// length. With a limit of 160 and 150 counted, the panels show "Characters Used: 150" and
		/// "Characters Remaining: 10".
		/// </summary>
		void OnContentTextChanged()
		{
			Modified = true;

			// compute number of characters used and remaining
			int textLength = Content.CalculateSmsLengthFromDisplayText(contentTextBox.Text);

			// update status bar messages
			int charsRemaining = App.Instance.SmsMaxLength - textLength;

			StringBuilder smsCountMessage = new StringBuilder();
			smsCountMessage.Append("Characters Used: ");
			smsCountMessage.Append(textLength.ToString());

			StringBuilder remainingCharsMessage = new StringBuilder();
			if(charsRemaining >= 0)
			{
				remainingCharsMessage.Append("Characters Remaining: ");
				remainingCharsMessage.Append(charsRemaining.ToString());
			}
			else	// note: this is a "just in case" test; limited to the maximum SMS length at input time
			{
				remainingCharsMessage.Append("WARNING: character count cannot exceed ");
				remainingCharsMessage.Append(App.Instance.SmsMaxLength.ToString());
			}

			// update status bar panels
			charsUsedStatusBarPanel.Text = smsCountMessage.ToString();
			charsRemainingStatusBarPanel.Text = remainingCharsMessage.ToString();

			// if illegal characters currently highlighted and user starts editing again, remove highlights
			if(illegalCharactersHighlighted)
			{
				Content.HighlightIllegalCharacters(contentTextBox, false);
				illegalCharactersHighlighted = false;
			}
		}

		void OnFromTextChanged()
		{
			Modified = true;
		}

		void OnToTextChanged()
		{
			Modified = true;
		}

		/// <summary>
		/// Acts only on the From and content boxes. If the To box has focus, nothing is selected.
		/// </summary>
		void OnSelectAll()
		{
			if(fromTextBox.Focused)
			{
				fromTextBox.SelectAll();
			}
			else if(contentTextBox.Focused)
			{
				contentTextBox.SelectAll();
			}
		}

		/// <summary>
		/// Keeps the View menu check mark in step with the toolbar's visibility. The status bar
		/// handler below does the same for the status bar.
		/// </summary>
		void OnShowToolBar(bool visible)
		{
			if(visible)
				toolBar.Show();
			else
				toolBar.Hide();

			toolBarMenuItem.Checked = visible;
		}

		void OnShowStatusBar(bool visible)
		{
			if(visible)
				statusBar.Show();
			else
				statusBar.Hide();

			statusBarMenuItem.Checked = visible;
		}

		void OnHelp()
		{
			Help.ShowHelp(this, App.Instance.HelpFilePath, HelpNavigator.TableOfContents);
		}

		public void OnSearchForHelpOn()
		{
			Help.ShowHelp(this, App.Instance.HelpFilePath, HelpNavigator.Find, "");
		}

		void OnAbout()
		{
			Form aboutForm = new AboutDialog();
			aboutForm.ShowDialog(this);
		}

		/// <summary>
		/// Clearing the undo buffer straight after undoing allows only one level of undo.
		/// </summary>
		void OnUndo()
		{
			// undo and clear any more undos
			if(contentTextBox.CanUndo)
			{
				contentTextBox.Undo();
				contentTextBox.ClearUndo();
			}
		}

		void OnCut()
		{
			// only cut if text is selected
			if(contentTextBox.SelectedText != "")
				contentTextBox.Cut();
		}

		void OnCopy()
		{
			// only copy if text is selected
			if(contentTextBox.SelectionLength > 0)
				contentTextBox.Copy();
		}

		/// <summary>
		/// Pastes only when the clipboard offers plain text, so other clipboard contents are
		/// ignored.
		/// </summary>
		void OnPaste()
		{
			IDataObject dataObject = Clipboard.GetDataObject();
			if(dataObject.GetDataPresent(DataFormats.Text))
				contentTextBox.Paste();
		}

		void OnEditMenuItemPopup()
		{
			// override generic base class processing - do nothing
		}

        /// <summary>
        /// Validates the untrimmed From text and the content, then opens the template dialog in New
        /// mode. It passes the content box text as it is displayed. A ContentInvalidException flags
        /// the highlights for removal on the next edit, as OnSend does.
        /// </summary>
        void OnSaveAsMessageTemplate()
		{
			try
			{
				// validation: from is valid if present
				Originator.Validate(fromTextBox.Text);

				// validation: content is valid
				Content.Validate(contentTextBox);

				// display Edit Message Template dialog	
				EditMessageMTTemplateDialog messageMTTemplateDialog =
					new EditMessageMTTemplateDialog();

				// set dialog mode to New; display originator and content

				messageMTTemplateDialog.EditMode = EditMessageMTTemplateDialog.EditModeType.New;
				messageMTTemplateDialog.FromText = this.fromTextBox.Text;
				messageMTTemplateDialog.ContentText = this.contentTextBox.Text;
			
				messageMTTemplateDialog.ShowDialog(this);
			}
			catch(SmsPress.ContentInvalidException smsInvalidContentExcep)
			{
				App.Instance.UserError(this, smsInvalidContentExcep.Message);
			
				// user must alter text; illegal characters are flagged
				illegalCharactersHighlighted = true;
				this.Select();
			}
			catch(Exception ex)
			{
				App.Instance.UserError(this, ex.Message);
			}
		}

        /// <summary>
        /// On OK, replaces both From and the content with the chosen template and converts the
        /// merge fields to their display form. It then moves the caret to the start. If no
        /// templates exist, it only shows an error.
        /// </summary>
        void OnUseMessageTemplate()
		{
			if(MessageMTTemplate.MessageTemplatesExist)
			{
				// display Edit Message Template dialog	
				EditMessageMTTemplateDialog messageMTTemplateDialog =
					new EditMessageMTTemplateDialog();

				// set dialog mode to Use; clear originator and content
				messageMTTemplateDialog.EditMode = EditMessageMTTemplateDialog.EditModeType.Use;
				messageMTTemplateDialog.FromText = "";
				messageMTTemplateDialog.ContentText = "";
			
				DialogResult messageTemplateDlgResult = messageMTTemplateDialog.ShowDialog(this);
				if (messageTemplateDlgResult == DialogResult.OK)
				{
					// Copy selected template into the From: and Content: fields
					this.fromTextBox.Text = messageMTTemplateDialog.Template.Originator.Text;

					this.contentTextBox.Text = messageMTTemplateDialog.Template.Content.Text;
					MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToDisplayRepresentation(contentTextBox);

					this.contentTextBox.SelectionStart = 0;
					this.contentTextBox.SelectionLength = 0;

					Modified = true;
				}
			}
			else
			{
				App.Instance.UserError(this, "No message templates are defined at present.");
			}
		}

		/// <summary>
		/// Seeds the dialog with the document's current DeliverAfter. On OK, it either copies the
		/// chosen time or clears the set flag, and then refreshes the read-only delivery box.
		/// </summary>
		private void OnDelivery()
		{
			DeliverAfterDialog deliverAfterDialog = new DeliverAfterDialog();
			deliverAfterDialog.DeliverAfter = MessageDoc.DeliverAfter;
			DialogResult deliverAfterResult = deliverAfterDialog.ShowDialog(this);
			if(deliverAfterResult == DialogResult.OK)
			{
				if(deliverAfterDialog.DeliverAfter.DateTimeSet == true)
				{
					MessageDoc.DeliverAfter.DateTime = deliverAfterDialog.DeliverAfter.DateTime;
				}
				else
				{
					MessageDoc.DeliverAfter.DateTimeSet = false;
				}
				this.deliverTextBox.Text =MessageDoc.DeliverAfter.ToString();
			}
		}


		#endregion

		#region Event Handlers

		/// <summary>
		/// Setup runs in this order: signature, From prefill, document display, delivery text, and
		/// finally Modified is reset. For an existing document, the content assignment below
		/// replaces any signature added here.
		/// </summary>
		private void editMessageForm_Load(object sender, System.EventArgs e)
		{
			Signature signature=new Signature();
			// When the setting does not append automatically, the checkbox is shown so the user
			// can add the signature. Otherwise the signature is inserted after a leading newline
			// and the checkbox is hidden.
			if(signature.Append != true)
			{
				cbSignature.Visible = true;
			}
			else
			{
				cbSignature.Visible = false;
				contentTextBox.Text = "\n" +signature.SignatureText;

			}
			signature=null;

			#region "On form load populate before message from field"

			DBHandler dbHandler=new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			// Reads the highest-ID message row, so a new message starts with the last originator
			// that was stored.
			OleDbDataReader dataReader=(OleDbDataReader)dbHandler.ExecSQL("Select Top 1 * From T_Message_MT Order by ID Desc");
			if (dataReader.Read())
			{
				fromTextBox.Text=dataReader.GetValue(dataReader.GetOrdinal("Originator")).ToString();
			}
			dataReader.Close() ;
			dbHandler=null;

			#endregion

			// create new document if none passed
			if(MessageDoc == null)
			{
				// new document
				MessageDoc = new MessageMTDocument();
			}
			else	// existing document passed
			{
				// Pending and failed messages are turned into drafts and saved at once, with the
				// Sent flag cleared, before any editing starts.
				switch(MessageDoc.Status)
				{
					case MessageMTStatus.StatusType.SendPending:
					case MessageMTStatus.StatusType.SendFailed:
						// convert to a draft
						MessageDoc.Status = MessageMTStatus.StatusType.Draft;
						MessageDoc.Sent.DateTimeSet = false;
						MessageDoc.Save();
						break;

					case MessageMTStatus.StatusType.Draft:
						break;

					// note: other status types are not enterable on the message editor form

				}

				// display the document
				this.fromTextBox.Text = MessageDoc.Originator.Text;

				recipientsList = MessageDoc.Recipients;
				OnUpdateRecipients();
				// A null SmsClass, or a value other than 0 or 1, leaves the designer default of
				// Normal Message.
				if(MessageDoc.SmsClass != null)
				{
					if(MessageDoc.SmsClass.Value == 0)
					{
						rbFlashMessage.Checked = true;
					}
					if(MessageDoc.SmsClass.Value == 1)
					{
						rbTextMessage.Checked = true;
					}
				}
				this.contentTextBox.Text = MessageDoc.Content.Text;
				MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToDisplayRepresentation(contentTextBox);
				this.contentTextBox.SelectionStart = 0;
				this.contentTextBox.SelectionLength = 0;
			}
			this.deliverTextBox.Text =MessageDoc.DeliverAfter.ToString();
			// Reset last, because the text assignments above fired the TextChanged handlers, which
			// set Modified to true.
			Modified = false;
		}

		private void sendMenuItem_Click(object sender, System.EventArgs e)
		{
			OnSend();
		}

		private void saveMenuItem_Click(object sender, System.EventArgs e)
		{
			OnSave();
		}
	
		/// <summary>
		/// Maps each toolbar button to its action. The print button and the separators match no
		/// branch and do nothing.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == sendToolBarButton)
				OnSend();
			else if(e.Button == saveToolBarButton)
				OnSave();
			else if(e.Button == cutToolBarButton)
				OnCut();
			else if(e.Button == copyToolBarButton)
				OnCopy();
			else if(e.Button == pasteToolBarButton)
				OnPaste();
			else if(e.Button == insertMergeFieldToolBarButton)
				OnInsertMergeField();
			else if(e.Button == helpToolBarButton)
				OnHelp();
		}

		private void toButton_Click(object sender, System.EventArgs e)
		{
			OnEditRecipients();
		}

		private void insertMergeFieldMenuItem_Click(object sender, System.EventArgs e)
		{
			OnInsertMergeField();
		}

		/// <summary>
		/// The RichTextBox raises Protected when the user tries to change protected text. Here the
		/// merge field at the edit point is deleted instead.
		/// </summary>
		private void contentTextBox_Protected(object sender, System.EventArgs e)
		{
			// delete merge field
			MergeFieldManager.Instance.DeleteMergeFieldFromRichTextBox(contentTextBox);
		}

		private void contentTextBox_TextChanged(object sender, System.EventArgs e)
		{
			OnContentTextChanged();	
		}

		private void fromTextBox_TextChanged(object sender, System.EventArgs e)
		{
			OnFromTextChanged();	
		}

		private void toTextBox_TextChanged(object sender, System.EventArgs e)
		{
			OnToTextChanged();	
			
		}

		/// <summary>
		/// Yes saves and closes only if the save cleared Modified. No closes without saving. Cancel
		/// keeps the form open.
		/// </summary>
		private void EditMessageForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(Modified)
			{	
				// prompt user to save it if modified
				DialogResult result = App.Instance.UserYesNoCancel(this, "Do you want to save changes?");
				if(result == DialogResult.Yes)
				{
					OnSave();
					// A save that failed keeps the form open with its edits.
					e.Cancel = Modified;
				}
				else if(result == DialogResult.Cancel)
					e.Cancel = true;
			}
		}

		private void closeMenuItem_Click(object sender, System.EventArgs e)
		{
			// taken care of be the close event handler
			this.Close();
		}

		private void selectAllMenuItem_Click(object sender, System.EventArgs e)
		{
			OnSelectAll();
		}

		/// <summary>
		/// Toggles based on the toolbar's current visibility, not the menu check mark.
		/// </summary>
		private void toolBarMenuItem_Click(object sender, System.EventArgs e)
		{
			OnShowToolBar(!toolBar.Visible);
		}

		private void statusBarMenuItem_Click(object sender, System.EventArgs e)
		{
			OnShowStatusBar(!statusBar.Visible);
		}

		private void contentsMenuItem_Click(object sender, System.EventArgs e)
		{
			OnHelp();
		}

		private void searchForHelpOnMenuItem_Click(object sender, System.EventArgs e)
		{
			OnSearchForHelpOn();
		}

		private void aboutMenuItem_Click(object sender, System.EventArgs e)
		{
			OnAbout();
		}

		private void undoMenuItem_Click(object sender, System.EventArgs e)
		{
			OnUndo();
		}

		private void cutMenuItem_Click(object sender, System.EventArgs e)
		{
			OnCut();
		}

		private void copyMenuItem_Click(object sender, System.EventArgs e)
		{
			OnCopy();
		}

		private void pasteMenuItem_Click(object sender, System.EventArgs e)
		{
			OnPaste();
		}

		private void editMenuItem_Popup(object sender, System.EventArgs e)
		{
			OnEditMenuItemPopup();
		}

        private void saveAsMessageTemplateMenuItem_Click(object sender, System.EventArgs e)
		{
			OnSaveAsMessageTemplate();
		}

        private void useMessageTemplateMenuItem_Click(object sender, System.EventArgs e)
		{
			OnUseMessageTemplate();
		}

		private void deliverButton_Click(object sender, System.EventArgs e)
		{
			OnDelivery();
		}

		/// <summary>
		/// Checks the numbers typed into the To box after the address-book names and adds each
		/// valid one to recipientsList as a contact tagged "Manual". It returns false after showing
		/// an error, and callers then abort the send, save or recipient dialog. isSave is true for
		/// send and save and false for the To... dialog.
		/// </summary>
		private bool CheckForManualEntry(string strTo,bool isSave)
		{
			// When the To text is no longer than the address-book part, nothing was typed. For
			// example, "Ann; Bob" with a stored length of 9 returns true at once.
			if(strTo.Length <= LengthOfAddressBookEntry)
			{
				return true;
			}

			char[] separators = new Char[1] {';'}; ;
			string strEntry;
			strEntry = "";
			if(LengthOfAddressBookEntry == 0)
			{
				strEntry = strTo;
			}
			if(LengthOfAddressBookEntry > 0 && strTo.Length>LengthOfAddressBookEntry)
			{
				// Starts one character before the stored length, at the separator. With a length
				// of 9 and "Ann; Bob;447700900000", the substring is ";447700900000", which splits
				// into an empty entry and the number.
				strEntry = strTo.Substring(LengthOfAddressBookEntry-1,strTo.Length-(LengthOfAddressBookEntry-1));
			}
			else if(LengthOfAddressBookEntry > 0 && strTo.Length==LengthOfAddressBookEntry)
			{
				strEntry = "";
			}
				
			string[] entries = strEntry.Split(separators);
			for(int i = 0; i < entries.Length; i++)
			{
				// Any exception not caught by the inner block skips just this entry, with no
				// message.
				try
				{
					if(entries[i].Trim().Length >0 )
					{
						// An entry is used only if it is all digits and contains at least one
						// non-zero digit. Entries such as "abc" or "000" are skipped without an
						// error.
						Regex nonDigitRegex = new Regex(@"[^0-9]");
						Regex nonZeroNumberRegex = new Regex(@"0*[1-9][0-9]*");
						string strNo = entries[i];
						strNo = strNo.Trim();
						if(nonDigitRegex.IsMatch(strNo) == false && nonZeroNumberRegex.IsMatch(strNo) == true)
						{
							bool isAlreadyPresent = false;
							// A number that already belongs to a non-manual contact is reported
							// and left out, so it is not sent twice.
							foreach(Recipient item in recipientsList)
							{
								if(item.GetRecipientType() == Recipient.RecipientType.Contact)
								{
									ContactRecipient cRecipient = (ContactRecipient)item;
									if(cRecipient.Msisdn.Text == strNo && cRecipient.CustomField5 != "Manual")
									{
										App.Instance.UserInfo(this,"Removing mobile number " + strNo + " from To edit box.\nThis number is already included as \"" + cRecipient.GetDisplayText() + "\"");
										isAlreadyPresent=true;
									}
								}
								if(isAlreadyPresent == true)
								{
									break;
								}
							}

							// Only later entries are compared. When a number appears twice, the
							// earlier copy is skipped and the last one is kept.
							for(int j = i;j < entries.Length;j++)
							{
								if(i != j && strNo == entries[j].Trim())
								{
									App.Instance.UserInfo(this,"Removing mobile number " + strNo + " from To edit box.\nThis number is already included as \"" + entries[j] + "\"");
									isAlreadyPresent=true;
								}
							}
							if(isAlreadyPresent == true)
							{
								continue;
							}
								
							ContactRecipient manualRecipient = new ContactRecipient();
							try
							{
								// In UK format, an 11-digit number starting with 07 becomes 44
								// plus the rest, so "07700900000" turns into "447700900000". Any
								// other entry stops the whole check with an error. An entry
								// shorter than two digits makes Substring throw, and the catch
								// below reports that as an error.
								if(cbUKFormat.Checked == true)
								{
									if(strNo.Substring(0,2)=="07" && strNo.Length == 11)
									{
										strNo = "44" + strNo.Substring(1,strNo.Length-1);
										isSave = true;
									}
									else
									{
										App.Instance.UserError(this,"Mobile Number " + strNo + " is not valid.\nEither number is not starting with 07 or length of the number is not 11 digits.");
										return false;
									}
								}
								else
								{
									// Without UK format, a number with a leading 0 is rejected and
									// the whole check returns false.
									if(strNo.Substring(0,1)== "0")
									{
										App.Instance.UserError(this,"Mobile Number " + strNo + " is not valid.\n International numbers cannot start with 0");
										return false;
									}
								}

								manualRecipient.Msisdn = new Msisdn(strNo);
								manualRecipient.CustomField5 = "Manual";
								// A UK-format number sets isSave to true above, so the
								// save-then-delete step runs for it even when called from the
								// To... dialog.
								if(isSave == true)
								{
									manualRecipient.Save();
									manualRecipient.Delete();
								}
								recipientsList.Add(manualRecipient);
								manualRecipient = null;
							}
							catch (System.Exception ex)
							{
								App.Instance.UserError(this,ex.Message);
								return false;
							}
						}
					}
				}
				catch (System.Exception)
				{

				}
			}
			// Reached only when every entry was added, skipped or ignored without an error.
			return true;

		}

		/// <summary>
		/// Walks the list backwards, so RemoveAt does not shift entries that have not been checked
		/// yet. The match is on the exact value "Manual".
		/// </summary>
		private void RemoveManualToEntry()
		{
			for(int i = (recipientsList.Count-1);i >= 0 ;i--)
			{
				Recipient iRecipient = (Recipient)recipientsList[i];
				if(iRecipient.GetRecipientType() == Recipient.RecipientType.Contact)
				{
					ContactRecipient cRecipient = (ContactRecipient)recipientsList[i];
					if(cRecipient.CustomField5 == "Manual")
					{
						recipientsList.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Blocks the Delete key when the caret is inside the address-book part, or when the next
		/// character is a letter. For example, with a stored length of 9 and the caret at 3, the
		/// delete is refused with a message.
		/// </summary>
		private void toTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Delete)
			{
				int i =0;
				switch (e.KeyCode)
				{
					case Keys.Delete:
						i = toTextBox.SelectionStart;
						break;
				}
				if(i >= 0 && i < toTextBox.Text.Length)
				{
					if((char.IsLetter(toTextBox.Text,i) == true && e.KeyData != Keys.OemSemicolon) || i < LengthOfAddressBookEntry)
					{
						App.Instance.UserInfo(this,"You are not allow to delete address book entry directly.");
						e.Handled = true;
					}
				}
			}
		}

		private void fromTextBox_Enter(object sender, System.EventArgs e)
		{
			fromTextBox.SelectAll();
		}

		/// <summary>
		/// Backspace and the DEL character (127) always pass. Any other key is refused once the raw
		/// text length reaches SmsMaxLength.
		/// </summary>
		private void contentTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar != (char)127)
			{
				if(e.KeyChar != Convert.ToChar(Keys.Back))
				{
					if(contentTextBox.Text.Length >= App.Instance.SmsMaxLength)
					{
						App.Instance.UserWarning(this," character count cannot exceed " + App.Instance.SmsMaxLength.ToString());
						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// Appends the signature after a newline. The checkbox is then disabled, so the signature
		/// is added only once and cannot be removed by unchecking.
		/// </summary>
		private void cbSignature_CheckedChanged(object sender, System.EventArgs e)
		{
			Signature signature=new Signature();
            cbSignature.Enabled=false;
			contentTextBox.Text = contentTextBox.Text + "\n" +signature.SignatureText;
			signature = null;
      }

		/// <summary>
		/// With the caret before LengthOfAddressBookEntry, every key is refused. Backspace is
		/// refused if it would reach into that part or remove a letter. For example, with a stored
		/// length of 9 and the caret at 9, the character at 8 is the separator, so the backspace is
		/// refused. Any selection blocks typing. Otherwise only digits, control characters and ';'
		/// are accepted.
		/// </summary>
		private void toTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			int i=0;
			if(toTextBox.SelectionStart<LengthOfAddressBookEntry)
			{
				e.Handled=true;
				return;
			}
			if(e.KeyChar == Convert.ToChar(Keys.Back))
			{
				i = toTextBox.SelectionStart-1;
				if(i >= 0 && i <= toTextBox.Text.Length && i >= LengthOfAddressBookEntry)
				{		
					if(char.IsLetter(toTextBox.Text,i) == true && toTextBox.Text.Substring(i,1) != ";")
					{
						App.Instance.UserInfo(this,"You are not allow to delete address book entry directly.");
						e.Handled = true;
						return;
					}
				}
				else
				{
					e.Handled = true;
					return;
				}
			}

			char ch = e.KeyChar;
			if(toTextBox.SelectedText.Length >= 1)
			{
				e.Handled = true;
				return;
			}
			else
			{
				e.Handled = (!(char.IsDigit(ch))) && (!(char.IsControl(ch))) && ch != ';';
			}

		}
	}
	#endregion

}
