/*
 * Runs a three-page Windows Forms wizard that activates the product online. The pages ask for a
 * product key, then a user name and password, then the user's personal details, and each is sent
 * to a remote service through Rpc call objects over one InternetConnection that is created on
 * first use. A WizardController handles page switching, the header labels and the Back/Next/Finish
 * buttons, and calls back into this form through the IWizard methods. Between pages, the shared
 * User from App.Instance carries the activation state. Key verification records whether an account
 * already exists, and that decides whether the credentials page creates an account and asks for
 * the password twice.
 */
using System;
using System.Drawing;
using System.Collections.Specialized;
using System.Windows.Forms;

using Melbevik.SmsPress.Rpc;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Implements IWizard so the controller can call back for page setup and validation, and
	/// IInternetConnectionClient so the connection can use this form as its owner window.
	/// </summary>
	public class ProductActivationWizardDialog : Form, IWizard, IInternetConnectionClient
	{
		/// <summary>
		/// Page identifiers are passed to the controller as ints and cast back in the IWizard
		/// callbacks to choose the behaviour for each page.
		/// </summary>
		private enum WizardPageID
		{
			ProductKey,
			UserCredentials,
			UserInfo
		}

		// Controller for the wizard dialog box.
		private WizardController wizardController = null;

		// Local reference to the user model.
		private User user = null;

		// Holds a reference to the web services proxy class.
		private InternetConnection internetConnection = null;

		private System.Windows.Forms.Panel controlsPanel;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label panelNameLabel;
		private System.Windows.Forms.Label panelInstructionsLabel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button backButton;
		private System.Windows.Forms.Button finishButton;
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Panel userInfoPanel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox address3TextBox;
		private System.Windows.Forms.TextBox address2TextBox;
		private System.Windows.Forms.TextBox address1TextBox;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox lastNameTextBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox firstNameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox townTextBox;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox countyTextBox;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.ComboBox countryComboBox;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox emailTextBox;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox mobileNumberTextBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox purchaseChannelComboBox;
		private System.Windows.Forms.Panel productKeyPanel;
		private System.Windows.Forms.Panel userCredentialsPanel;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox userNameTextBox;
		private System.Windows.Forms.TextBox passwordTextBox;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox productKey5TextBox;
		private System.Windows.Forms.TextBox productKey4TextBox;
		private System.Windows.Forms.TextBox productKey3TextBox;
		private System.Windows.Forms.TextBox productKey2TextBox;
		private System.Windows.Forms.TextBox productKey1TextBox;
		private System.Windows.Forms.TextBox confirmPasswordTextBox;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.TextBox postCodeTextBox;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.TextBox organisationTextBox;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.ComboBox marketSectorComboBox;
		private System.Windows.Forms.Label confirmPasswordLabel;
		private System.Windows.Forms.Label productKeyInfoLabel;
		private System.Windows.Forms.GroupBox credentialsInfoLabel;
		private System.Windows.Forms.Label userCredentialsInfoLabel;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label label24;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Panel finishPanel;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label finishInfoLabel;
		private System.Windows.Forms.Label finishCreditsLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first, because the controller and every later step use the
		/// controls it creates. The rest of the constructor replaces the designer's placeholder
		/// texts with stored or blank values before the controller sets up its pages.
		/// </summary>
		public ProductActivationWizardDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Activation state written to this User while the wizard runs is read back on later
			// pages and in the Closing handler.
			this.user = App.Instance.User;
			this.wizardController = new WizardController(
				this, 
				this.panelNameLabel, this.panelInstructionsLabel, 	
				this.backButton, this.nextButton, this.finishButton);

			this.InitializeProductKeyControls();

			// The confirm box gets the stored password too, so the match check in UserCreate
			// passes unless the user edits one of the two boxes.
			this.userNameTextBox.Text = user.UserName;
			this.passwordTextBox.Text = user.Password;
			this.confirmPasswordTextBox.Text = user.Password;

			// These boxes stay blank until UserInfoGet fills them from the server, after the
			// credentials page is accepted.
			this.firstNameTextBox.Text = "";
			this.lastNameTextBox.Text = "";
			this.emailTextBox.Text = "";
			this.mobileNumberTextBox.Text = "";
			this.organisationTextBox.Text = "";
			this.address1TextBox.Text = "";
			this.address2TextBox.Text = "";
			this.address3TextBox.Text = "";
			this.townTextBox.Text = "";
			this.countyTextBox.Text = "";
			this.postCodeTextBox.Text = "";

			this.wizardController.InitializePageInfo();
		}

		/// <summary>
		/// The connection is created lazily on the first RPC call. The Closing handler checks the
		/// backing field rather than this property, so it does not create a connection just to
		/// close it.
		/// </summary>
		private InternetConnection InternetConnection
		{
			get
			{
				if (this.internetConnection == null)
				{
					this.internetConnection = new InternetConnection(this);
				}
			
				return this.internetConnection;
			}
		}

		#region IInternetConnectionClient interface implementation
			
		/// <summary>
		/// Owner window for anything the connection shows on screen.
		/// </summary>
		public IWin32Window IInternetConnectionClient_Owner
		{
			get 
			{ 
				return this; 
			}
		}

		#endregion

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.controlsPanel = new System.Windows.Forms.Panel();
			this.finishButton = new System.Windows.Forms.Button();
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.backButton = new System.Windows.Forms.Button();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.panelInstructionsLabel = new System.Windows.Forms.Label();
			this.panelNameLabel = new System.Windows.Forms.Label();
			this.userInfoPanel = new System.Windows.Forms.Panel();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.marketSectorComboBox = new System.Windows.Forms.ComboBox();
			this.label19 = new System.Windows.Forms.Label();
			this.organisationTextBox = new System.Windows.Forms.TextBox();
			this.label20 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.purchaseChannelComboBox = new System.Windows.Forms.ComboBox();
			this.label11 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.mobileNumberTextBox = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.emailTextBox = new System.Windows.Forms.TextBox();
			this.lastNameTextBox = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.firstNameTextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.postCodeTextBox = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.countryComboBox = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.countyTextBox = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.townTextBox = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.address3TextBox = new System.Windows.Forms.TextBox();
			this.address2TextBox = new System.Windows.Forms.TextBox();
			this.address1TextBox = new System.Windows.Forms.TextBox();
			this.productKeyPanel = new System.Windows.Forms.Panel();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label27 = new System.Windows.Forms.Label();
			this.label26 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.productKey5TextBox = new System.Windows.Forms.TextBox();
			this.productKey4TextBox = new System.Windows.Forms.TextBox();
			this.productKey3TextBox = new System.Windows.Forms.TextBox();
			this.productKey2TextBox = new System.Windows.Forms.TextBox();
			this.productKey1TextBox = new System.Windows.Forms.TextBox();
			this.productKeyInfoLabel = new System.Windows.Forms.Label();
			this.userCredentialsPanel = new System.Windows.Forms.Panel();
			this.credentialsInfoLabel = new System.Windows.Forms.GroupBox();
			this.label25 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.label23 = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label21 = new System.Windows.Forms.Label();
			this.label17 = new System.Windows.Forms.Label();
			this.userCredentialsInfoLabel = new System.Windows.Forms.Label();
			this.confirmPasswordLabel = new System.Windows.Forms.Label();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblUserName = new System.Windows.Forms.Label();
			this.confirmPasswordTextBox = new System.Windows.Forms.TextBox();
			this.passwordTextBox = new System.Windows.Forms.TextBox();
			this.userNameTextBox = new System.Windows.Forms.TextBox();
			this.finishPanel = new System.Windows.Forms.Panel();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.finishCreditsLabel = new System.Windows.Forms.Label();
			this.finishInfoLabel = new System.Windows.Forms.Label();
			this.controlsPanel.SuspendLayout();
			this.headerPanel.SuspendLayout();
			this.userInfoPanel.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.productKeyPanel.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.userCredentialsPanel.SuspendLayout();
			this.credentialsInfoLabel.SuspendLayout();
			this.finishPanel.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// controlsPanel
			// 
			this.controlsPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.finishButton,
																						this.nextButton,
																						this.cancelButton,
																						this.backButton});
			this.controlsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.controlsPanel.Location = new System.Drawing.Point(0, 567);
			this.controlsPanel.Name = "controlsPanel";
			this.controlsPanel.Size = new System.Drawing.Size(506, 40);
			this.controlsPanel.TabIndex = 0;
			// 
			// finishButton
			// 
			this.finishButton.Location = new System.Drawing.Point(328, 8);
			this.finishButton.Name = "finishButton";
			this.finishButton.TabIndex = 102;
			this.finishButton.Text = "&Finish";
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// nextButton
			// 
			this.nextButton.Location = new System.Drawing.Point(328, 8);
			this.nextButton.Name = "nextButton";
			this.nextButton.TabIndex = 101;
			this.nextButton.Text = "&Next >";
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(416, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 103;
			this.cancelButton.Text = "Cancel";
			// 
			// backButton
			// 
			this.backButton.Location = new System.Drawing.Point(248, 8);
			this.backButton.Name = "backButton";
			this.backButton.TabIndex = 100;
			this.backButton.Text = "< &Back";
			this.backButton.Click += new System.EventHandler(this.backButton_Click);
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.Window;
			this.headerPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.panelInstructionsLabel,
																					  this.panelNameLabel});
			this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(506, 72);
			this.headerPanel.TabIndex = 1;
			// 
			// panelInstructionsLabel
			// 
			this.panelInstructionsLabel.Location = new System.Drawing.Point(24, 24);
			this.panelInstructionsLabel.Name = "panelInstructionsLabel";
			this.panelInstructionsLabel.Size = new System.Drawing.Size(480, 40);
			this.panelInstructionsLabel.TabIndex = 2;
			this.panelInstructionsLabel.Text = "Panel instructions label.";
			// 
			// panelNameLabel
			// 
			this.panelNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelNameLabel.Location = new System.Drawing.Point(16, 8);
			this.panelNameLabel.Name = "panelNameLabel";
			this.panelNameLabel.Size = new System.Drawing.Size(384, 16);
			this.panelNameLabel.TabIndex = 1;
			this.panelNameLabel.Text = "Panel Name Label";
			// 
			// userInfoPanel
			// 
			this.userInfoPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.groupBox6,
																						this.groupBox2,
																						this.groupBox3,
																						this.groupBox1});
			this.userInfoPanel.Location = new System.Drawing.Point(0, 72);
			this.userInfoPanel.Name = "userInfoPanel";
			this.userInfoPanel.Size = new System.Drawing.Size(504, 488);
			this.userInfoPanel.TabIndex = 2;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.marketSectorComboBox,
																					this.label19,
																					this.organisationTextBox,
																					this.label20});
			this.groupBox6.Location = new System.Drawing.Point(8, 104);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(488, 88);
			this.groupBox6.TabIndex = 49;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Organisation";
			// 
			// marketSectorComboBox
			// 
			this.marketSectorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.marketSectorComboBox.Location = new System.Drawing.Point(128, 54);
			this.marketSectorComboBox.Name = "marketSectorComboBox";
			this.marketSectorComboBox.Size = new System.Drawing.Size(272, 21);
			this.marketSectorComboBox.TabIndex = 53;
			// 
			// label19
			// 
			this.label19.Location = new System.Drawing.Point(16, 56);
			this.label19.Name = "label19";
			this.label19.Size = new System.Drawing.Size(80, 16);
			this.label19.TabIndex = 52;
			this.label19.Text = "Market &Sector:";
			// 
			// organisationTextBox
			// 
			this.organisationTextBox.Location = new System.Drawing.Point(128, 22);
			this.organisationTextBox.MaxLength = 64;
			this.organisationTextBox.Name = "organisationTextBox";
			this.organisationTextBox.Size = new System.Drawing.Size(256, 20);
			this.organisationTextBox.TabIndex = 51;
			this.organisationTextBox.Text = "textBox1";
			this.organisationTextBox.Enter += new System.EventHandler(this.organisationTextBox_Enter);
			// 
			// label20
			// 
			this.label20.Location = new System.Drawing.Point(16, 24);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(112, 16);
			this.label20.TabIndex = 50;
			this.label20.Text = "&Organisation Name:";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.purchaseChannelComboBox,
																					this.label11});
			this.groupBox2.Location = new System.Drawing.Point(8, 424);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(488, 56);
			this.groupBox2.TabIndex = 69;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Product";
			// 
			// purchaseChannelComboBox
			// 
			this.purchaseChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.purchaseChannelComboBox.Location = new System.Drawing.Point(184, 22);
			this.purchaseChannelComboBox.Name = "purchaseChannelComboBox";
			this.purchaseChannelComboBox.Size = new System.Drawing.Size(216, 21);
			this.purchaseChannelComboBox.TabIndex = 71;
			// 
			// label11
			// 
			this.label11.Location = new System.Drawing.Point(16, 24);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(168, 16);
			this.label11.TabIndex = 70;
			this.label11.Text = "&Where did you buy this product?";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label10,
																					this.mobileNumberTextBox,
																					this.label6,
																					this.emailTextBox,
																					this.lastNameTextBox,
																					this.label2,
																					this.firstNameTextBox,
																					this.label1});
			this.groupBox3.Location = new System.Drawing.Point(8, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(488, 88);
			this.groupBox3.TabIndex = 40;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Identity";
			// 
			// label10
			// 
			this.label10.Location = new System.Drawing.Point(248, 58);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(120, 16);
			this.label10.TabIndex = 47;
			this.label10.Text = "&Mobile Phone Number:";
			// 
			// mobileNumberTextBox
			// 
			this.mobileNumberTextBox.Location = new System.Drawing.Point(368, 56);
			this.mobileNumberTextBox.MaxLength = 20;
			this.mobileNumberTextBox.Name = "mobileNumberTextBox";
			this.mobileNumberTextBox.Size = new System.Drawing.Size(104, 20);
			this.mobileNumberTextBox.TabIndex = 48;
			this.mobileNumberTextBox.Text = "8888888888888888";
			this.mobileNumberTextBox.Enter += new System.EventHandler(this.mobileNumberTextBox_Enter);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(16, 58);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(88, 16);
			this.label6.TabIndex = 45;
			this.label6.Text = "&E-mail Address:";
			// 
			// emailTextBox
			// 
			this.emailTextBox.Location = new System.Drawing.Point(104, 56);
			this.emailTextBox.MaxLength = 64;
			this.emailTextBox.Name = "emailTextBox";
			this.emailTextBox.Size = new System.Drawing.Size(136, 20);
			this.emailTextBox.TabIndex = 46;
			this.emailTextBox.Text = "textBox1";
			this.emailTextBox.Enter += new System.EventHandler(this.emailTextBox_Enter);
			// 
			// lastNameTextBox
			// 
			this.lastNameTextBox.Location = new System.Drawing.Point(368, 22);
			this.lastNameTextBox.MaxLength = 32;
			this.lastNameTextBox.Name = "lastNameTextBox";
			this.lastNameTextBox.Size = new System.Drawing.Size(104, 20);
			this.lastNameTextBox.TabIndex = 44;
			this.lastNameTextBox.Text = "textBox1";
			this.lastNameTextBox.Enter += new System.EventHandler(this.lastNameTextBox_Enter);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(248, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(64, 16);
			this.label2.TabIndex = 43;
			this.label2.Text = "&Last Name:";
			// 
			// firstNameTextBox
			// 
			this.firstNameTextBox.Location = new System.Drawing.Point(104, 22);
			this.firstNameTextBox.MaxLength = 32;
			this.firstNameTextBox.Name = "firstNameTextBox";
			this.firstNameTextBox.Size = new System.Drawing.Size(136, 20);
			this.firstNameTextBox.TabIndex = 42;
			this.firstNameTextBox.Text = "textBox1";
			this.firstNameTextBox.Enter += new System.EventHandler(this.firstNameTextBox_Enter);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 41;
			this.label1.Text = "First &Name:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.postCodeTextBox,
																					this.label18,
																					this.countryComboBox,
																					this.label9,
																					this.label8,
																					this.countyTextBox,
																					this.label7,
																					this.townTextBox,
																					this.label5,
																					this.label4,
																					this.label3,
																					this.address3TextBox,
																					this.address2TextBox,
																					this.address1TextBox});
			this.groupBox1.Location = new System.Drawing.Point(8, 200);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(488, 216);
			this.groupBox1.TabIndex = 54;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Address";
			// 
			// postCodeTextBox
			// 
			this.postCodeTextBox.Location = new System.Drawing.Point(128, 182);
			this.postCodeTextBox.MaxLength = 16;
			this.postCodeTextBox.Name = "postCodeTextBox";
			this.postCodeTextBox.Size = new System.Drawing.Size(80, 20);
			this.postCodeTextBox.TabIndex = 66;
			this.postCodeTextBox.Text = "WWWWWWWWWWWWWWWW";
			this.postCodeTextBox.Enter += new System.EventHandler(this.postCodeTextBox_Enter);
			// 
			// label18
			// 
			this.label18.Location = new System.Drawing.Point(16, 184);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(80, 16);
			this.label18.TabIndex = 65;
			this.label18.Text = "&Post/Zip Code:";
			// 
			// countryComboBox
			// 
			this.countryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.countryComboBox.Location = new System.Drawing.Point(264, 182);
			this.countryComboBox.Name = "countryComboBox";
			this.countryComboBox.Size = new System.Drawing.Size(136, 21);
			this.countryComboBox.TabIndex = 68;
			// 
			// label9
			// 
			this.label9.Location = new System.Drawing.Point(216, 184);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(48, 16);
			this.label9.TabIndex = 67;
			this.label9.Text = "Countr&y:";
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(16, 152);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(80, 16);
			this.label8.TabIndex = 63;
			this.label8.Text = "&County/State:";
			// 
			// countyTextBox
			// 
			this.countyTextBox.Location = new System.Drawing.Point(128, 150);
			this.countyTextBox.MaxLength = 64;
			this.countyTextBox.Name = "countyTextBox";
			this.countyTextBox.Size = new System.Drawing.Size(256, 20);
			this.countyTextBox.TabIndex = 64;
			this.countyTextBox.Text = "textBox1";
			this.countyTextBox.Enter += new System.EventHandler(this.countyTextBox_Enter);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(16, 120);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(64, 16);
			this.label7.TabIndex = 61;
			this.label7.Text = "&Town/City:";
			// 
			// townTextBox
			// 
			this.townTextBox.Location = new System.Drawing.Point(128, 118);
			this.townTextBox.MaxLength = 64;
			this.townTextBox.Name = "townTextBox";
			this.townTextBox.Size = new System.Drawing.Size(256, 20);
			this.townTextBox.TabIndex = 62;
			this.townTextBox.Text = "textBox1";
			this.townTextBox.Enter += new System.EventHandler(this.townTextBox_Enter);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(16, 88);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(40, 16);
			this.label5.TabIndex = 59;
			this.label5.Text = "Line &3:";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(40, 16);
			this.label4.TabIndex = 55;
			this.label4.Text = "Line &1:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 16);
			this.label3.TabIndex = 57;
			this.label3.Text = "Line &2:";
			// 
			// address3TextBox
			// 
			this.address3TextBox.Location = new System.Drawing.Point(128, 86);
			this.address3TextBox.MaxLength = 64;
			this.address3TextBox.Name = "address3TextBox";
			this.address3TextBox.Size = new System.Drawing.Size(256, 20);
			this.address3TextBox.TabIndex = 60;
			this.address3TextBox.Text = "textBox1";
			this.address3TextBox.Enter += new System.EventHandler(this.address3TextBox_Enter);
			// 
			// address2TextBox
			// 
			this.address2TextBox.Location = new System.Drawing.Point(128, 54);
			this.address2TextBox.MaxLength = 64;
			this.address2TextBox.Name = "address2TextBox";
			this.address2TextBox.Size = new System.Drawing.Size(256, 20);
			this.address2TextBox.TabIndex = 58;
			this.address2TextBox.Text = "textBox1";
			this.address2TextBox.Enter += new System.EventHandler(this.address2TextBox_Enter);
			// 
			// address1TextBox
			// 
			this.address1TextBox.Location = new System.Drawing.Point(128, 22);
			this.address1TextBox.MaxLength = 64;
			this.address1TextBox.Name = "address1TextBox";
			this.address1TextBox.Size = new System.Drawing.Size(256, 20);
			this.address1TextBox.TabIndex = 56;
			this.address1TextBox.Text = "textBox1";
			this.address1TextBox.Enter += new System.EventHandler(this.address1TextBox_Enter);
			// 
			// productKeyPanel
			// 
			this.productKeyPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																						  this.groupBox4});
			this.productKeyPanel.Location = new System.Drawing.Point(0, 72);
			this.productKeyPanel.Name = "productKeyPanel";
			this.productKeyPanel.Size = new System.Drawing.Size(504, 488);
			this.productKeyPanel.TabIndex = 3;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.label27,
																					this.label26,
																					this.label16,
																					this.label15,
																					this.label14,
																					this.label13,
																					this.label12,
																					this.productKey5TextBox,
																					this.productKey4TextBox,
																					this.productKey3TextBox,
																					this.productKey2TextBox,
																					this.productKey1TextBox,
																					this.productKeyInfoLabel});
			this.groupBox4.Location = new System.Drawing.Point(8, 8);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(488, 472);
			this.groupBox4.TabIndex = 0;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Product Key";
			// 
			// label27
			// 
			this.label27.Location = new System.Drawing.Point(8, 114);
			this.label27.Name = "label27";
			this.label27.Size = new System.Drawing.Size(159, 18);
			this.label27.TabIndex = 23;
			this.label27.Text = "IMPORTANT INFORMATION:";
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(8, 137);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(441, 40);
			this.label26.TabIndex = 22;
			this.label26.Text = "Your Product Key uniquely identifies your licensed copy of this product. Never di" +
				"sclose your Product Key to anyone else. Failure to observe this condition of use" +
				" will invalidate your licence agreement.";
			// 
			// label16
			// 
			this.label16.Location = new System.Drawing.Point(16, 76);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(72, 16);
			this.label16.TabIndex = 1;
			this.label16.Text = "&Product Key:";
			// 
			// label15
			// 
			this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label15.Location = new System.Drawing.Point(320, 69);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(16, 32);
			this.label15.TabIndex = 21;
			this.label15.Text = "-";
			// 
			// label14
			// 
			this.label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label14.Location = new System.Drawing.Point(264, 69);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(16, 32);
			this.label14.TabIndex = 20;
			this.label14.Text = "-";
			// 
			// label13
			// 
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label13.Location = new System.Drawing.Point(208, 69);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(16, 32);
			this.label13.TabIndex = 18;
			this.label13.Text = "-";
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label12.Location = new System.Drawing.Point(152, 69);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(16, 32);
			this.label12.TabIndex = 17;
			this.label12.Text = "-";
			// 
			// productKey5TextBox
			// 
			this.productKey5TextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productKey5TextBox.Location = new System.Drawing.Point(336, 72);
			this.productKey5TextBox.MaxLength = 12;
			this.productKey5TextBox.Name = "productKey5TextBox";
			this.productKey5TextBox.Size = new System.Drawing.Size(96, 21);
			this.productKey5TextBox.TabIndex = 6;
			this.productKey5TextBox.Text = "123456789012";
			this.productKey5TextBox.Enter += new System.EventHandler(this.productKey5TextBox_Enter);
			// 
			// productKey4TextBox
			// 
			this.productKey4TextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productKey4TextBox.Location = new System.Drawing.Point(280, 72);
			this.productKey4TextBox.MaxLength = 4;
			this.productKey4TextBox.Name = "productKey4TextBox";
			this.productKey4TextBox.Size = new System.Drawing.Size(40, 21);
			this.productKey4TextBox.TabIndex = 5;
			this.productKey4TextBox.Text = "1234";
			this.productKey4TextBox.Enter += new System.EventHandler(this.productKey4TextBox_Enter);
			// 
			// productKey3TextBox
			// 
			this.productKey3TextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productKey3TextBox.Location = new System.Drawing.Point(224, 72);
			this.productKey3TextBox.MaxLength = 4;
			this.productKey3TextBox.Name = "productKey3TextBox";
			this.productKey3TextBox.Size = new System.Drawing.Size(40, 21);
			this.productKey3TextBox.TabIndex = 4;
			this.productKey3TextBox.Text = "1234";
			this.productKey3TextBox.Enter += new System.EventHandler(this.productKey3TextBox_Enter);
			// 
			// productKey2TextBox
			// 
			this.productKey2TextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productKey2TextBox.Location = new System.Drawing.Point(168, 72);
			this.productKey2TextBox.MaxLength = 4;
			this.productKey2TextBox.Name = "productKey2TextBox";
			this.productKey2TextBox.Size = new System.Drawing.Size(40, 21);
			this.productKey2TextBox.TabIndex = 3;
			this.productKey2TextBox.Text = "1234";
			this.productKey2TextBox.Enter += new System.EventHandler(this.productKey2TextBox_Enter);
			// 
			// productKey1TextBox
			// 
			this.productKey1TextBox.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.productKey1TextBox.Location = new System.Drawing.Point(88, 72);
			this.productKey1TextBox.MaxLength = 8;
			this.productKey1TextBox.Name = "productKey1TextBox";
			this.productKey1TextBox.Size = new System.Drawing.Size(64, 21);
			this.productKey1TextBox.TabIndex = 2;
			this.productKey1TextBox.Text = "12345678";
			this.productKey1TextBox.Enter += new System.EventHandler(this.productKey1TextBox_Enter);
			// 
			// productKeyInfoLabel
			// 
			this.productKeyInfoLabel.Location = new System.Drawing.Point(8, 32);
			this.productKeyInfoLabel.Name = "productKeyInfoLabel";
			this.productKeyInfoLabel.Size = new System.Drawing.Size(472, 32);
			this.productKeyInfoLabel.TabIndex = 11;
			this.productKeyInfoLabel.Text = "Type the 32 character Product Key that was supplied with your product into the bo" +
				"xes below. Blah blah blah.";
			// 
			// userCredentialsPanel
			// 
			this.userCredentialsPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.credentialsInfoLabel});
			this.userCredentialsPanel.Location = new System.Drawing.Point(0, 72);
			this.userCredentialsPanel.Name = "userCredentialsPanel";
			this.userCredentialsPanel.Size = new System.Drawing.Size(504, 488);
			this.userCredentialsPanel.TabIndex = 4;
			// 
			// credentialsInfoLabel
			// 
			this.credentialsInfoLabel.Controls.AddRange(new System.Windows.Forms.Control[] {
																							   this.label25,
																							   this.label24,
																							   this.label23,
																							   this.label22,
																							   this.label21,
																							   this.label17,
																							   this.userCredentialsInfoLabel,
																							   this.confirmPasswordLabel,
																							   this.lblPassword,
																							   this.lblUserName,
																							   this.confirmPasswordTextBox,
																							   this.passwordTextBox,
																							   this.userNameTextBox});
			this.credentialsInfoLabel.Location = new System.Drawing.Point(8, 8);
			this.credentialsInfoLabel.Name = "credentialsInfoLabel";
			this.credentialsInfoLabel.Size = new System.Drawing.Size(488, 472);
			this.credentialsInfoLabel.TabIndex = 20;
			this.credentialsInfoLabel.TabStop = false;
			this.credentialsInfoLabel.Text = "User Name and Password";
			// 
			// label25
			// 
			this.label25.Location = new System.Drawing.Point(8, 240);
			this.label25.Name = "label25";
			this.label25.Size = new System.Drawing.Size(437, 31);
			this.label25.TabIndex = 18;
			this.label25.Text = "Never disclose your user name or password to anyone else. Failure to observe thi" +
				"s condition of use will invalidate your licence agreement.";
			// 
			// label24
			// 
			this.label24.Location = new System.Drawing.Point(8, 179);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(159, 18);
			this.label24.TabIndex = 17;
			this.label24.Text = "IMPORTANT INFORMATION:";
			// 
			// label23
			// 
			this.label23.Location = new System.Drawing.Point(8, 201);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(433, 31);
			this.label23.TabIndex = 16;
			this.label23.Text = "Do not forget your user name and password, as you will need these if re-installi" +
				"ng this product, or when accessing other Melbevik services.";
			// 
			// label22
			// 
			this.label22.Location = new System.Drawing.Point(226, 140);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(216, 16);
			this.label22.TabIndex = 15;
			this.label22.Text = "Note that your password is case senstive.";
			// 
			// label21
			// 
			this.label21.Location = new System.Drawing.Point(226, 108);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(260, 16);
			this.label21.TabIndex = 14;
			this.label21.Text = "(8 to 16 characters long, letters and numbers only.)";
			// 
			// label17
			// 
			this.label17.Location = new System.Drawing.Point(226, 77);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(260, 16);
			this.label17.TabIndex = 13;
			this.label17.Text = "(6 to 16 characters long, letters and numbers only.)";
			// 
			// userCredentialsInfoLabel
			// 
			this.userCredentialsInfoLabel.Location = new System.Drawing.Point(8, 32);
			this.userCredentialsInfoLabel.Name = "userCredentialsInfoLabel";
			this.userCredentialsInfoLabel.Size = new System.Drawing.Size(472, 32);
			this.userCredentialsInfoLabel.TabIndex = 12;
			this.userCredentialsInfoLabel.Text = "Type your user name and password into the boxes below.";
			// 
			// confirmPasswordLabel
			// 
			this.confirmPasswordLabel.Location = new System.Drawing.Point(16, 140);
			this.confirmPasswordLabel.Name = "confirmPasswordLabel";
			this.confirmPasswordLabel.Size = new System.Drawing.Size(100, 16);
			this.confirmPasswordLabel.TabIndex = 25;
			this.confirmPasswordLabel.Text = "&Confirm Password:";
			// 
			// lblPassword
			// 
			this.lblPassword.Location = new System.Drawing.Point(16, 108);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(64, 16);
			this.lblPassword.TabIndex = 23;
			this.lblPassword.Text = "&Password:";
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(16, 76);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(64, 16);
			this.lblUserName.TabIndex = 21;
			this.lblUserName.Text = "&User Name:";
			// 
			// confirmPasswordTextBox
			// 
			this.confirmPasswordTextBox.Location = new System.Drawing.Point(116, 138);
			this.confirmPasswordTextBox.MaxLength = 16;
			this.confirmPasswordTextBox.Name = "confirmPasswordTextBox";
			this.confirmPasswordTextBox.PasswordChar = '*';
			this.confirmPasswordTextBox.Size = new System.Drawing.Size(76, 20);
			this.confirmPasswordTextBox.TabIndex = 26;
			this.confirmPasswordTextBox.Text = "WWWWWWWWWWWWWWWW";
			this.confirmPasswordTextBox.Enter += new System.EventHandler(this.confirmPasswordTextBox_Enter);
			// 
			// passwordTextBox
			// 
			this.passwordTextBox.Location = new System.Drawing.Point(116, 106);
			this.passwordTextBox.MaxLength = 16;
			this.passwordTextBox.Name = "passwordTextBox";
			this.passwordTextBox.PasswordChar = '*';
			this.passwordTextBox.Size = new System.Drawing.Size(76, 20);
			this.passwordTextBox.TabIndex = 24;
			this.passwordTextBox.Text = "WWWWWWWWWWWWWWWW";
			this.passwordTextBox.Enter += new System.EventHandler(this.passwordTextBox_Enter);
			// 
			// userNameTextBox
			// 
			this.userNameTextBox.Location = new System.Drawing.Point(116, 74);
			this.userNameTextBox.MaxLength = 16;
			this.userNameTextBox.Name = "userNameTextBox";
			this.userNameTextBox.Size = new System.Drawing.Size(104, 20);
			this.userNameTextBox.TabIndex = 22;
			this.userNameTextBox.Text = "MOOBAR64abMOO";
			this.userNameTextBox.Enter += new System.EventHandler(this.userNameTextBox_Enter);
			// 
			// finishPanel
			// 
			this.finishPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.groupBox5});
			this.finishPanel.Location = new System.Drawing.Point(0, 72);
			this.finishPanel.Name = "finishPanel";
			this.finishPanel.Size = new System.Drawing.Size(504, 488);
			this.finishPanel.TabIndex = 5;
			this.finishPanel.Visible = false;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.finishCreditsLabel,
																					this.finishInfoLabel});
			this.groupBox5.Location = new System.Drawing.Point(8, 8);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(488, 472);
			this.groupBox5.TabIndex = 0;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "Information";
			// 
			// finishCreditsLabel
			// 
			this.finishCreditsLabel.Location = new System.Drawing.Point(16, 64);
			this.finishCreditsLabel.Name = "finishCreditsLabel";
			this.finishCreditsLabel.Size = new System.Drawing.Size(104, 24);
			this.finishCreditsLabel.TabIndex = 1;
			this.finishCreditsLabel.Text = "label28";
			// 
			// finishInfoLabel
			// 
			this.finishInfoLabel.Location = new System.Drawing.Point(16, 32);
			this.finishInfoLabel.Name = "finishInfoLabel";
			this.finishInfoLabel.Size = new System.Drawing.Size(456, 16);
			this.finishInfoLabel.TabIndex = 0;
			this.finishInfoLabel.Text = "This product is now activated and your details have been registered.";
			// 
			// ProductActivationWizardDialog
			// 
			this.AcceptButton = this.finishButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(506, 607);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.controlsPanel,
																		  this.productKeyPanel,
																		  this.finishPanel,
																		  this.userInfoPanel,
																		  this.headerPanel,
																		  this.userCredentialsPanel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProductActivationWizardDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Product Activation Wizard";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ProductActivationWizardDialog_Closing);
			this.Load += new System.EventHandler(this.ProductActivationWizardDialog_Load);
			this.controlsPanel.ResumeLayout(false);
			this.headerPanel.ResumeLayout(false);
			this.userInfoPanel.ResumeLayout(false);
			this.groupBox6.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.productKeyPanel.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.userCredentialsPanel.ResumeLayout(false);
			this.credentialsInfoLabel.ResumeLayout(false);
			this.finishPanel.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region IWizard interface implementation

		/// <summary>
		/// Registers the three pages with their panels and titles. Instructions are left empty here
		/// because IWizard_OnPageActivated fills them in when each page is shown.
		/// </summary>
		public void IWizard_InitializePageInfo()
		{
			this.wizardController.AddPageInfo(
				(int)WizardPageID.ProductKey,
				this.productKeyPanel,
				"Enter Product Key",
				"");

			this.wizardController.AddPageInfo(
				(int)WizardPageID.UserCredentials, 
				this.userCredentialsPanel,
				"Enter User Name and Password",
				"");

			this.wizardController.AddPageInfo(
				(int)WizardPageID.UserInfo,
				this.userInfoPanel,
				"Your Details",
				"");
		}

		/// <summary>
		/// Sets the header instructions and the in-panel text for the page being shown. Every page
		/// disables Back, so the user can only go forward or cancel.
		/// </summary>
		public void IWizard_OnPageActivated(WizardPageInfo pageInfo)
		{
			string instructions = null;
			string controlText = null;

			switch ((WizardPageID)pageInfo.ID)
			{
				case WizardPageID.ProductKey:
				{
					// A null ActivationKey means this machine has never been activated, so the
					// user is asked to type a key. Otherwise the stored key already shown in the
					// boxes is presented for review.
					if (this.user.ActivationKey == null)
					{
						instructions = 
							"This Wizard lets you activate this product online. To begin, type the Product Key that came with this product" +
							" into the boxes below, then click Next.";

						controlText = "Type the 32 character Product Key that was supplied with your product into the boxes below.";					
					}
					else
					{
						instructions = 
							"This Wizard takes you online to change your product activation details. Your Product Key is shown below. To continue, click Next.";

						controlText = 
							"The boxes below show your 32 character Product Key. Do not try to change your Product Key unless told" +
							" to do so by Melbevik Support.";
					}

					pageInfo.Instructions = instructions;
					productKeyInfoLabel.Text = controlText;
					this.wizardController.EnableBackButton(false);
			
					break;
				}

				case WizardPageID.UserCredentials:
				{
					bool passwordConfirmationRequired = false;

					// ActivationState was set by UserProductKeyVerify when the key page was
					// accepted. If it holds any other value, both texts stay null and the confirm
					// controls are hidden.
					switch (user.ActivationState)
					{
						case User.ActivationStateType.NotActivatedUserAccountNonExistent:
						{
							instructions = 
								"Please choose a user name and password that will be used when sending messages, checking message credits and buying" +
								" message credits. When you are finished, click Next.";

							controlText = "Type your chosen user name and password into the boxes below. ";

							passwordConfirmationRequired = true;
							break;
						}

						case User.ActivationStateType.NotActivatedUserAccountExistent:
						{
							// An existing account may belong to this machine (a stored key is
							// present) or have been created elsewhere or by an unfinished attempt.
							// Only the explanatory text differs between the two cases.
							if (user.ActivationKey != null)
							{
								instructions = 
									"This product has already been activated on this computer. Your user name and password are shown below."
									+ " To continue, click Next.";

								controlText = 
									"The boxes below show your user name and password. Do not try to change your user name and password unless told" +
									" to do so by Melbevik Support.";											
							}
							else
							{
								instructions = 
									"This product has already been activated on another computer, or a previous activation attempt was not completed."
									+ " Please type the user and name and password you chose when you previously activated your product into" +
									" the boxes below. When you are finished, click Next.";

								controlText = "Type your user name and password into the boxes below.";
							}

							passwordConfirmationRequired = false;
							break;
						}
					}
	
					pageInfo.Instructions = instructions;

					this.userCredentialsInfoLabel.Text = controlText;
					// The confirm-password box is shown only when a new account will be created,
					// because only UserCreate compares it with the password.
					this.confirmPasswordLabel.Visible = passwordConfirmationRequired;
					this.confirmPasswordTextBox.Visible = passwordConfirmationRequired;
			
					this.wizardController.EnableBackButton(false);

					break;
				}

				case WizardPageID.UserInfo:
				{
					instructions = "Please enter your details in the boxes below, then click Finish.";

					pageInfo.Instructions = instructions;
					this.wizardController.EnableBackButton(false);

					break;
				}
			}
		}

		/// <summary>
		/// Any exception from format checks or RPC calls is reported through UserError and turns
		/// into a false result, so a page with bad input or a failed call is not accepted.
		/// </summary>
		public bool IWizard_ValidateAndStoreActivePageData(WizardPageInfo pageInfo)
		{
			bool isValid = false;

			try
			{
				switch ((WizardPageID)pageInfo.ID)
				{
					case WizardPageID.ProductKey:
					{
						// Throws if the key is badly formed or is rejected by the server. On
						// success it records whether an account already exists.
						UserProductKeyVerify();					

						isValid = true;
						break;
					}

					case WizardPageID.UserCredentials:
					{
						// UserCreate switches the state to NotActivatedUserAccountExistent. If
						// creation succeeds but UserInfoGet then throws, a retry of this page
						// skips creation and only fetches the details.
						if (user.ActivationState == User.ActivationStateType.NotActivatedUserAccountNonExistent)
						{
							UserCreate();
						}
					
						UserInfoGet();

						isValid = true;
						break;
					}

					case WizardPageID.UserInfo:
					{
						// The server update runs first, so the local credentials are saved only
						// after the server has accepted the details. If UserInfoUpdate throws,
						// nothing is stored locally.
						this.UserInfoUpdate();

						// Credentials are read and validated again here, so the values saved are
						// the ones currently in the boxes.
						this.user.SetAndSaveCredentials(
							this.ReadProductKey(),
							this.ReadUserName(),
							this.ReadPassword(),
							this.firstNameTextBox.Text.Trim(),
							this.lastNameTextBox.Text.Trim(),
							this.organisationTextBox.Text.Trim());

						// The credit query runs after the local save. If it throws, the error is
						// shown and false is returned even though the credentials have already
						// been saved.
						int smsMTCreditsRemaining;
						this.UserSmsMTCreditsGet(out smsMTCreditsRemaining);

						App.Instance.UserInfo(
							this,
							"This product is activated and your details have been updated." +
							"\n\nYou have " + smsMTCreditsRemaining.ToString() + " message credits left.");

						isValid = true;
						break;
					}

					// An unknown page id is rejected without any call being made.
					default:
					{
						isValid = false; 
						break;
					}
				}
			}
			catch (Exception exception)
			{
				App.Instance.UserError(this, exception.Message);
			}

			return isValid;
		}

		/// <summary>
		/// Nothing is done here, because the final work happens when the details page is validated.
		/// </summary>
		public void IWizard_OnFinish()
		{
		}

		#endregion

		/// <summary>
		/// Fills the five key boxes from parts 0 to 4 of the stored product key.
		/// </summary>
		private void InitializeProductKeyControls()
		{
			this.productKey1TextBox.Text = this.user.GetProductKeyPart(0);
			this.productKey2TextBox.Text = this.user.GetProductKeyPart(1);
			this.productKey3TextBox.Text = this.user.GetProductKeyPart(2);
			this.productKey4TextBox.Text = this.user.GetProductKeyPart(3);
			this.productKey5TextBox.Text = this.user.GetProductKeyPart(4);
		}


		/// <summary>
		/// Joins the five boxes with no separators. With MaxLength values 8+4+4+4+12 the longest
		/// possible key is 32 characters, for example
		/// "12345678"+"1234"+"1234"+"1234"+"123456789012". ValidateProductKeyFormat throws on a bad
		/// key, so callers never receive an unchecked value.
		/// </summary>
		private string ReadProductKey()
		{
			// Construct the whole product key from its constituent parts.

			System.Text.StringBuilder productKeyString = new System.Text.StringBuilder();

			productKeyString.Append(this.productKey1TextBox.Text);
			productKeyString.Append(this.productKey2TextBox.Text);
			productKeyString.Append(this.productKey3TextBox.Text);
			productKeyString.Append(this.productKey4TextBox.Text);
			productKeyString.Append(this.productKey5TextBox.Text);

			string theProductKey = productKeyString.ToString();

			User.ValidateProductKeyFormat(theProductKey);

			return theProductKey;
		}


		/// <summary>
		/// The name is returned exactly as typed, without trimming. The format check throws if it
		/// is invalid.
		/// </summary>
		private string ReadUserName()
		{
			string theUserName = this.userNameTextBox.Text;

			User.ValidateUserNameFormat(theUserName);

			return theUserName;
		}


		/// <summary>
		/// Untrimmed, like the user name, because the password is case sensitive and sent exactly
		/// as typed.
		/// </summary>
		private string ReadPassword()
		{
			string thePassword = this.passwordTextBox.Text;

			User.ValidatePasswordFormat(thePassword);

			return thePassword;
		}

		/// <summary>
		/// The confirmation is not format-checked. UserCreate only compares it with the validated
		/// password.
		/// </summary>
		private string ReadConfirmPassword()
		{
			string confirmPassword = this.confirmPasswordTextBox.Text;

			return confirmPassword;
		}


		private void SetUserActivationState(User.ActivationStateType state)
		{
			this.user.ActivationState = state;
		}

		
		/// <summary>
		/// A successful call means the key is valid and has no account, so one must be created.
		/// UserProductKeyUserExistentException means an account is already tied to the key. Any
		/// other exception passes up to the caller unchanged.
		/// </summary>
		private void UserProductKeyVerify()
		{
			try
			{
				RpcUserProductKeyVerify call = new RpcUserProductKeyVerify(this, this.InternetConnection);

				call.SetInputParameters(
					this.ReadProductKey());

				call.Invoke();

				this.SetUserActivationState(User.ActivationStateType.NotActivatedUserAccountNonExistent);
			}
			catch (UserProductKeyUserExistentException)
			{
				this.SetUserActivationState(User.ActivationStateType.NotActivatedUserAccountExistent);
			}
		}
		

		/// <summary>
		/// All inputs are read and validated, and the two passwords compared, before any network
		/// call, so a mismatch throws UserPasswordConfirmationException without contacting the
		/// server.
		/// </summary>
		private void UserCreate()
		{
			string theProductKey = this.ReadProductKey();
			string theUserName = this.ReadUserName();
			string thePassword = this.ReadPassword();
			string theConfirmPassword = this.ReadConfirmPassword();

			// Ensure password and confirm password match
			if (thePassword != theConfirmPassword)
			{
				throw new UserPasswordConfirmationException();
			}

			RpcUserCreate call = new RpcUserCreate(this, this.InternetConnection);

			call.SetInputParameters(theUserName, thePassword, theProductKey);
			call.Invoke();

			// Marks the account as existing so the rest of the wizard treats it like one created
			// earlier.
			this.SetUserActivationState(User.ActivationStateType.NotActivatedUserAccountExistent);
		}


		private void UserAuthenticate()
		{
			RpcUserAuthenticate call = new RpcUserAuthenticate(this, this.InternetConnection);

			call.SetInputParameters(
				this.ReadUserName(),
				this.ReadPassword());

			call.Invoke();
		}


		/// <summary>
		/// Fetches the stored details and the choice lists for the three combo boxes, then fills
		/// the details page.
		/// </summary>
		private void UserInfoGet()
		{
			RpcUserInfoGet call = new RpcUserInfoGet(this, this.InternetConnection);

			call.SetInputParameters(
				this.ReadUserName(), 
				this.ReadPassword());

			call.Invoke();

			// Get all the output parameters, including the combo box lists.

			string firstName;
			string lastName;
			string email;
			string mobileNumber;
			string organisation;
			string address1;
			string address2;
			string address3;
			string town;
			string county;
			string postCode;
			string country;
			int marketSector;
			int purchaseChannel;

			NameValueCollection countryList;
			NameValueCollection marketSectorList;
			NameValueCollection purchaseChannelList;

			call.GetOutputParameters(
				out firstName,
				out lastName,
				out email,
				out mobileNumber,
				out organisation,
				out address1,
				out address2,
				out address3,
				out town,
				out county,
				out postCode,
				out country,
				out marketSector,
				out purchaseChannel,
				out countryList,
				out marketSectorList,
				out purchaseChannelList);

			// Populate the combo box lists.

			ComboBoxUtils.Instance.Populate(this.countryComboBox, countryList);
			// Each list must be filled before its selection below, because SelectObjectByDataText
			// looks for a matching item in it.
			ComboBoxUtils.Instance.Populate(this.marketSectorComboBox, marketSectorList);
			ComboBoxUtils.Instance.Populate(this.purchaseChannelComboBox, purchaseChannelList);

			// Update the non-combo box controls.

			this.firstNameTextBox.Text = firstName;
			this.lastNameTextBox.Text = lastName;
			this.emailTextBox.Text = email;
			this.mobileNumberTextBox.Text = mobileNumber;
			this.organisationTextBox.Text = organisation;
			this.address1TextBox.Text = address1;
			this.address2TextBox.Text = address2;
			this.address3TextBox.Text = address3;
			this.townTextBox.Text = town;
			this.countyTextBox.Text = county;
			this.postCodeTextBox.Text = postCode;

			// Update the combo box controls.

			ComboBoxUtils.Instance.SelectObjectByDataText(this.countryComboBox, country);
			// Integer codes are matched as text, so a market sector of 3 selects the item whose
			// data text is "3".
			ComboBoxUtils.Instance.SelectObjectByDataText(this.marketSectorComboBox, marketSector.ToString());
			ComboBoxUtils.Instance.SelectObjectByDataText(this.purchaseChannelComboBox, purchaseChannel.ToString());
		}


		/// <summary>
		/// Sends the edited details to the server. Text fields are trimmed, while the user name and
		/// password are sent as validated.
		/// </summary>
		private void UserInfoUpdate()
		{
			string country = ComboBoxUtils.Instance.GetSelectedObjectDataText(this.countryComboBox);

			string marketSectorString = ComboBoxUtils.Instance.GetSelectedObjectDataText(this.marketSectorComboBox);
			// A combo box with no selection gives null, which is sent as 0. Non-numeric data text
			// makes int.Parse throw, and the caller reports that error.
			int marketSector = (marketSectorString != null ? int.Parse(marketSectorString) : 0);

			string purchaseChannelString = ComboBoxUtils.Instance.GetSelectedObjectDataText(this.purchaseChannelComboBox);
			int purchaseChannel = (purchaseChannelString != null ? int.Parse(purchaseChannelString) : 0);

			RpcUserInfoUpdate call = new RpcUserInfoUpdate(this, this.InternetConnection);

			call.SetInputParameters(
				this.ReadUserName(),
				this.ReadPassword(),
				this.firstNameTextBox.Text.Trim(),
				this.lastNameTextBox.Text.Trim(),
				this.emailTextBox.Text.Trim(),
				this.mobileNumberTextBox.Text.Trim(),
				this.organisationTextBox.Text.Trim(),
				this.address1TextBox.Text.Trim(),
				this.address2TextBox.Text.Trim(),
				this.address3TextBox.Text.Trim(),
				this.townTextBox.Text.Trim(),
				this.countyTextBox.Text.Trim(),
				this.postCodeTextBox.Text.Trim(),
				country,
				marketSector,
				purchaseChannel);

			call.Invoke();
		}


		/// <summary>
		/// Returns the remaining message-credit count through the out parameter once the call
		/// succeeds.
		/// </summary>
		private void UserSmsMTCreditsGet(out int smsMTCreditsRemaining)
		{
			RpcUserSmsMTCreditsGet call = new RpcUserSmsMTCreditsGet(this, this.InternetConnection);

			call.SetInputParameters(
				this.ReadUserName(),
				this.ReadPassword());

			call.Invoke();

			call.GetOutputParameters(out smsMTCreditsRemaining);
		}

		#region Event handling methods

		//
		// Dialog event handling methods
		//

		private void ProductActivationWizardDialog_Load(object sender, System.EventArgs e)
		{
			// Page display on load is left to the controller.
			this.wizardController.OnLoad();
		}

		//
		// Button event handling methods
		//

		private void backButton_Click(object sender, System.EventArgs e)
		{
			// The Back, Next and Finish clicks are passed straight to the controller, which calls
			// the IWizard methods as needed.
			this.wizardController.OnBack();
		}

		private void nextButton_Click(object sender, System.EventArgs e)
		{
			this.wizardController.OnNext();
		}

		private void finishButton_Click(object sender, System.EventArgs e)
		{
			this.wizardController.OnFinish();
		}

		/// <summary>
		/// Each Enter handler selects the whole box so that typing replaces the old text. This
		/// applies to every editable text box on the form.
		/// </summary>
		private void productKey1TextBox_Enter(object sender, System.EventArgs e)
		{
			this.productKey1TextBox.SelectAll();
		}

		private void productKey2TextBox_Enter(object sender, System.EventArgs e)
		{
			this.productKey2TextBox.SelectAll();
		}

		private void productKey3TextBox_Enter(object sender, System.EventArgs e)
		{
			this.productKey3TextBox.SelectAll();
		}

		private void productKey4TextBox_Enter(object sender, System.EventArgs e)
		{
			this.productKey4TextBox.SelectAll();
		}

		private void productKey5TextBox_Enter(object sender, System.EventArgs e)
		{
			this.productKey5TextBox.SelectAll();
		}

		private void userNameTextBox_Enter(object sender, System.EventArgs e)
		{
			this.userNameTextBox.SelectAll();
		}

		private void passwordTextBox_Enter(object sender, System.EventArgs e)
		{
			this.passwordTextBox.SelectAll();
		}

		private void confirmPasswordTextBox_Enter(object sender, System.EventArgs e)
		{
			this.confirmPasswordTextBox.SelectAll();
		}

		private void firstNameTextBox_Enter(object sender, System.EventArgs e)
		{
			this.firstNameTextBox.SelectAll();
		}

		private void lastNameTextBox_Enter(object sender, System.EventArgs e)
		{
			this.lastNameTextBox.SelectAll();
		}

		private void emailTextBox_Enter(object sender, System.EventArgs e)
		{
			this.emailTextBox.SelectAll();
		}

		private void mobileNumberTextBox_Enter(object sender, System.EventArgs e)
		{
			this.mobileNumberTextBox.SelectAll();
		}

		private void organisationTextBox_Enter(object sender, System.EventArgs e)
		{
			this.organisationTextBox.SelectAll();
		}

		private void address1TextBox_Enter(object sender, System.EventArgs e)
		{
			this.address1TextBox.SelectAll();
		}

		private void address2TextBox_Enter(object sender, System.EventArgs e)
		{
			this.address2TextBox.SelectAll();
		}

		private void address3TextBox_Enter(object sender, System.EventArgs e)
		{
			this.address3TextBox.SelectAll();
		}
		private void townTextBox_Enter(object sender, System.EventArgs e)
		{
			this.townTextBox.SelectAll();
		}

		private void countyTextBox_Enter(object sender, System.EventArgs e)
		{
			this.countyTextBox.SelectAll();
		}

		private void postCodeTextBox_Enter(object sender, System.EventArgs e)
		{
			this.postCodeTextBox.SelectAll();
		}
		
		/// <summary>
		/// While no activation key is stored, closing asks for confirmation, and answering No
		/// cancels the close. Once activated, the controller decides through OnClosing.
		/// </summary>
		private void ProductActivationWizardDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (user.ActivationKey == null)
			{
				DialogResult result = App.Instance.UserYesNo(this,
					"This product is not yet activated." +
					"\n\nYou cannot send messages, check message credits " +
					"\nor buy message credits until the product is activated." +
					"\n\nAre you sure you want to leave the Wizard?");

				if (result == DialogResult.No)
				{
					e.Cancel = true;
				}
			}
			else
			{
				this.wizardController.OnClosing(e);
			}

			// The connection is closed only if the close goes ahead and a connection was actually
			// created.
			if (!e.Cancel)
			{
				if (this.internetConnection != null)
				{
					// The field is already non-null, so this property returns the existing
					// connection instead of creating a new one.
					this.InternetConnection.Close();
				}
			}
		}

		#endregion
	}
}
