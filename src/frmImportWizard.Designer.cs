namespace Melbevik.SmsPress
{
	public partial class frmImportWizard
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.gbDelimiter = new System.Windows.Forms.GroupBox();
			this.rbComma = new System.Windows.Forms.RadioButton();
			this.rbTab = new System.Windows.Forms.RadioButton();
			this.rbSpace = new System.Windows.Forms.RadioButton();
			this.rbSemicolon = new System.Windows.Forms.RadioButton();
			this.rbOther = new System.Windows.Forms.RadioButton();
			this.tbDelimiter = new System.Windows.Forms.TextBox();
			this.lblDelimiter = new System.Windows.Forms.Label();
			this.gbAction = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.rbIgnore = new System.Windows.Forms.RadioButton();
			this.rbUpdate = new System.Windows.Forms.RadioButton();
			this.label9 = new System.Windows.Forms.Label();
			this.rbYes = new System.Windows.Forms.RadioButton();
			this.rbNo = new System.Windows.Forms.RadioButton();
			this.gbColor = new System.Windows.Forms.GroupBox();
			this.lblRowInError = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lblDuplicateCell = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.panelBrowse = new System.Windows.Forms.Panel();
			this.label3 = new System.Windows.Forms.Label();
			this.tbFilePath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.panelCSVDataShow = new System.Windows.Forms.Panel();
			this.DgCSVFile = new System.Windows.Forms.DataGrid();
			this.panelMapping = new System.Windows.Forms.Panel();
			this.dataGridFields = new System.Windows.Forms.DataGrid();
			this.panelFinish = new System.Windows.Forms.Panel();
			this.rbContact = new System.Windows.Forms.RadioButton();
			this.rbGroup = new System.Windows.Forms.RadioButton();
			this.lstGroup = new System.Windows.Forms.ComboBox();
			this.rbNewGroup = new System.Windows.Forms.RadioButton();
			this.tbGroup = new System.Windows.Forms.TextBox();
			this.rbPickGroup = new System.Windows.Forms.RadioButton();
			this.lstFileGroup = new System.Windows.Forms.ComboBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.DgCSVFile)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridFields)).BeginInit();
			this.SuspendLayout();
			//
			// pictureBox1
			//
			this.pictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(132, 244);
			this.pictureBox1.TabIndex = 0;
			//
			// label1
			//
			this.label1.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label1.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(116, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Import Wizard";
			//
			// label2
			//
			this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(116, 60);
			this.label2.TabIndex = 2;
			this.label2.Text = "Import contacts from a CSV file into the address book.";
			//
			// gbDelimiter
			//
			this.gbDelimiter.Controls.Add(this.rbComma);
			this.gbDelimiter.Controls.Add(this.rbTab);
			this.gbDelimiter.Controls.Add(this.rbSpace);
			this.gbDelimiter.Controls.Add(this.rbSemicolon);
			this.gbDelimiter.Controls.Add(this.rbOther);
			this.gbDelimiter.Controls.Add(this.tbDelimiter);
			this.gbDelimiter.Location = new System.Drawing.Point(142, 10);
			this.gbDelimiter.Name = "gbDelimiter";
			this.gbDelimiter.Size = new System.Drawing.Size(440, 48);
			this.gbDelimiter.TabIndex = 3;
			this.gbDelimiter.Text = "Delimiter";
			this.gbDelimiter.Visible = false;
			//
			// rbComma
			//
			this.rbComma.Checked = true;
			this.rbComma.Location = new System.Drawing.Point(8, 18);
			this.rbComma.Name = "rbComma";
			this.rbComma.Size = new System.Drawing.Size(72, 20);
			this.rbComma.TabIndex = 0;
			this.rbComma.Text = "Comma";
			this.rbComma.Click += new System.EventHandler(this.rbComma_Click);
			//
			// rbTab
			//
			this.rbTab.Location = new System.Drawing.Point(82, 18);
			this.rbTab.Name = "rbTab";
			this.rbTab.Size = new System.Drawing.Size(52, 20);
			this.rbTab.TabIndex = 1;
			this.rbTab.Text = "Tab";
			this.rbTab.Click += new System.EventHandler(this.rbComma_Click);
			//
			// rbSpace
			//
			this.rbSpace.Location = new System.Drawing.Point(136, 18);
			this.rbSpace.Name = "rbSpace";
			this.rbSpace.Size = new System.Drawing.Size(64, 20);
			this.rbSpace.TabIndex = 2;
			this.rbSpace.Text = "Space";
			this.rbSpace.Click += new System.EventHandler(this.rbComma_Click);
			//
			// rbSemicolon
			//
			this.rbSemicolon.Location = new System.Drawing.Point(202, 18);
			this.rbSemicolon.Name = "rbSemicolon";
			this.rbSemicolon.Size = new System.Drawing.Size(86, 20);
			this.rbSemicolon.TabIndex = 3;
			this.rbSemicolon.Text = "Semicolon";
			this.rbSemicolon.Click += new System.EventHandler(this.rbComma_Click);
			//
			// rbOther
			//
			this.rbOther.Location = new System.Drawing.Point(290, 18);
			this.rbOther.Name = "rbOther";
			this.rbOther.Size = new System.Drawing.Size(60, 20);
			this.rbOther.TabIndex = 4;
			this.rbOther.Text = "Other";
			this.rbOther.CheckedChanged += new System.EventHandler(this.rbOther_CheckedChanged);
			//
			// tbDelimiter
			//
			this.tbDelimiter.Enabled = false;
			this.tbDelimiter.Location = new System.Drawing.Point(352, 17);
			this.tbDelimiter.MaxLength = 1;
			this.tbDelimiter.Name = "tbDelimiter";
			this.tbDelimiter.Size = new System.Drawing.Size(24, 20);
			this.tbDelimiter.TabIndex = 5;
			this.tbDelimiter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbDelimiter_KeyUp);
			//
			// lblDelimiter
			//
			this.lblDelimiter.Location = new System.Drawing.Point(142, 64);
			this.lblDelimiter.Name = "lblDelimiter";
			this.lblDelimiter.Size = new System.Drawing.Size(440, 40);
			this.lblDelimiter.TabIndex = 4;
			this.lblDelimiter.Text = "Choose the character that separates the values in the file. The preview below shows the file's lines split by it.";
			this.lblDelimiter.Visible = false;
			//
			// gbAction
			//
			this.gbAction.Controls.Add(this.label8);
			this.gbAction.Controls.Add(this.panel1);
			this.gbAction.Controls.Add(this.label9);
			this.gbAction.Controls.Add(this.rbYes);
			this.gbAction.Controls.Add(this.rbNo);
			this.gbAction.Name = "gbAction";
			this.gbAction.Size = new System.Drawing.Size(440, 72);
			this.gbAction.TabIndex = 5;
			this.gbAction.Text = "Action";
			this.gbAction.Visible = false;
			//
			// label8
			//
			this.label8.Location = new System.Drawing.Point(8, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(250, 16);
			this.label8.TabIndex = 0;
			this.label8.Text = "Mobile number already in the address book:";
			//
			// panel1
			//
			this.panel1.Controls.Add(this.rbIgnore);
			this.panel1.Controls.Add(this.rbUpdate);
			this.panel1.Location = new System.Drawing.Point(262, 16);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(170, 22);
			this.panel1.TabIndex = 1;
			//
			// rbIgnore
			//
			this.rbIgnore.Checked = true;
			this.rbIgnore.Location = new System.Drawing.Point(0, 2);
			this.rbIgnore.Name = "rbIgnore";
			this.rbIgnore.Size = new System.Drawing.Size(70, 18);
			this.rbIgnore.TabIndex = 0;
			this.rbIgnore.Text = "Ignore";
			//
			// rbUpdate
			//
			this.rbUpdate.Location = new System.Drawing.Point(80, 2);
			this.rbUpdate.Name = "rbUpdate";
			this.rbUpdate.Size = new System.Drawing.Size(70, 18);
			this.rbUpdate.TabIndex = 1;
			this.rbUpdate.Text = "Update";
			//
			// label9
			//
			this.label9.Location = new System.Drawing.Point(8, 46);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(250, 16);
			this.label9.TabIndex = 2;
			this.label9.Text = "Import values that are too long, cut short:";
			//
			// rbYes
			//
			this.rbYes.Checked = true;
			this.rbYes.Location = new System.Drawing.Point(262, 44);
			this.rbYes.Name = "rbYes";
			this.rbYes.Size = new System.Drawing.Size(70, 18);
			this.rbYes.TabIndex = 3;
			this.rbYes.Text = "Yes";
			//
			// rbNo
			//
			this.rbNo.Location = new System.Drawing.Point(342, 44);
			this.rbNo.Name = "rbNo";
			this.rbNo.Size = new System.Drawing.Size(70, 18);
			this.rbNo.TabIndex = 4;
			this.rbNo.Text = "No";
			//
			// gbColor
			//
			this.gbColor.Controls.Add(this.lblRowInError);
			this.gbColor.Controls.Add(this.label4);
			this.gbColor.Controls.Add(this.lblDuplicateCell);
			this.gbColor.Controls.Add(this.label5);
			this.gbColor.Controls.Add(this.label6);
			this.gbColor.Controls.Add(this.label7);
			this.gbColor.Name = "gbColor";
			this.gbColor.Size = new System.Drawing.Size(440, 24);
			this.gbColor.TabIndex = 6;
			this.gbColor.Visible = false;
			//
			// lblRowInError
			//
			this.lblRowInError.BackColor = System.Drawing.Color.LightPink;
			this.lblRowInError.Location = new System.Drawing.Point(4, 6);
			this.lblRowInError.Name = "lblRowInError";
			this.lblRowInError.Size = new System.Drawing.Size(14, 14);
			this.lblRowInError.TabIndex = 0;
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(22, 6);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(110, 14);
			this.label4.TabIndex = 1;
			this.label4.Text = "Invalid, skipped";
			//
			// lblDuplicateCell
			//
			this.lblDuplicateCell.BackColor = System.Drawing.Color.LightBlue;
			this.lblDuplicateCell.Location = new System.Drawing.Point(136, 6);
			this.lblDuplicateCell.Name = "lblDuplicateCell";
			this.lblDuplicateCell.Size = new System.Drawing.Size(14, 14);
			this.lblDuplicateCell.TabIndex = 2;
			//
			// label5
			//
			this.label5.Location = new System.Drawing.Point(154, 6);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(120, 14);
			this.label5.TabIndex = 3;
			this.label5.Text = "Mobile number exists";
			//
			// label6
			//
			this.label6.BackColor = System.Drawing.Color.Lavender;
			this.label6.Location = new System.Drawing.Point(280, 6);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(14, 14);
			this.label6.TabIndex = 4;
			//
			// label7
			//
			this.label7.Location = new System.Drawing.Point(298, 6);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(136, 14);
			this.label7.TabIndex = 5;
			this.label7.Text = "Value too long";
			//
			// panelBrowse
			//
			this.panelBrowse.Controls.Add(this.label3);
			this.panelBrowse.Controls.Add(this.tbFilePath);
			this.panelBrowse.Controls.Add(this.btnBrowse);
			this.panelBrowse.Name = "panelBrowse";
			this.panelBrowse.Size = new System.Drawing.Size(440, 220);
			this.panelBrowse.TabIndex = 7;
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(0, 4);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(430, 16);
			this.label3.TabIndex = 0;
			this.label3.Text = "Choose the CSV file that holds the contacts. Its first line names the columns.";
			//
			// tbFilePath
			//
			this.tbFilePath.Location = new System.Drawing.Point(0, 28);
			this.tbFilePath.Name = "tbFilePath";
			this.tbFilePath.Size = new System.Drawing.Size(340, 20);
			this.tbFilePath.TabIndex = 1;
			//
			// btnBrowse
			//
			this.btnBrowse.Location = new System.Drawing.Point(348, 26);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(82, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			//
			// panelCSVDataShow
			//
			this.panelCSVDataShow.Controls.Add(this.DgCSVFile);
			this.panelCSVDataShow.Name = "panelCSVDataShow";
			this.panelCSVDataShow.Size = new System.Drawing.Size(440, 226);
			this.panelCSVDataShow.TabIndex = 8;
			//
			// DgCSVFile
			//
			this.DgCSVFile.DataMember = "";
			this.DgCSVFile.Location = new System.Drawing.Point(0, 100);
			this.DgCSVFile.Name = "DgCSVFile";
			this.DgCSVFile.ReadOnly = true;
			this.DgCSVFile.Size = new System.Drawing.Size(440, 126);
			this.DgCSVFile.TabIndex = 0;
			//
			// panelMapping
			//
			this.panelMapping.Controls.Add(this.dataGridFields);
			this.panelMapping.Name = "panelMapping";
			this.panelMapping.Size = new System.Drawing.Size(440, 220);
			this.panelMapping.TabIndex = 9;
			//
			// dataGridFields
			//
			this.dataGridFields.CaptionText = "Choose the file's column for each address book field";
			this.dataGridFields.DataMember = "";
			this.dataGridFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridFields.Name = "dataGridFields";
			this.dataGridFields.TabIndex = 0;
			//
			// panelFinish
			//
			this.panelFinish.Controls.Add(this.rbContact);
			this.panelFinish.Controls.Add(this.rbGroup);
			this.panelFinish.Controls.Add(this.lstGroup);
			this.panelFinish.Controls.Add(this.rbNewGroup);
			this.panelFinish.Controls.Add(this.tbGroup);
			this.panelFinish.Controls.Add(this.rbPickGroup);
			this.panelFinish.Controls.Add(this.lstFileGroup);
			this.panelFinish.Name = "panelFinish";
			this.panelFinish.Size = new System.Drawing.Size(440, 220);
			this.panelFinish.TabIndex = 10;
			//
			// rbContact
			//
			this.rbContact.Checked = true;
			this.rbContact.Location = new System.Drawing.Point(0, 4);
			this.rbContact.Name = "rbContact";
			this.rbContact.Size = new System.Drawing.Size(300, 20);
			this.rbContact.TabIndex = 0;
			this.rbContact.Text = "Add the contacts to the address book only";
			this.rbContact.CheckedChanged += new System.EventHandler(this.rbContact_CheckedChanged);
			//
			// rbGroup
			//
			this.rbGroup.Location = new System.Drawing.Point(0, 34);
			this.rbGroup.Name = "rbGroup";
			this.rbGroup.Size = new System.Drawing.Size(180, 20);
			this.rbGroup.TabIndex = 1;
			this.rbGroup.Text = "Add them to the group:";
			this.rbGroup.CheckedChanged += new System.EventHandler(this.rbGroup_CheckedChanged);
			//
			// lstGroup
			//
			this.lstGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstGroup.Enabled = false;
			this.lstGroup.Location = new System.Drawing.Point(190, 33);
			this.lstGroup.Name = "lstGroup";
			this.lstGroup.Size = new System.Drawing.Size(240, 21);
			this.lstGroup.TabIndex = 2;
			//
			// rbNewGroup
			//
			this.rbNewGroup.Location = new System.Drawing.Point(0, 64);
			this.rbNewGroup.Name = "rbNewGroup";
			this.rbNewGroup.Size = new System.Drawing.Size(180, 20);
			this.rbNewGroup.TabIndex = 3;
			this.rbNewGroup.Text = "Add them to a new group:";
			this.rbNewGroup.CheckedChanged += new System.EventHandler(this.rbNewGroup_CheckedChanged);
			//
			// tbGroup
			//
			this.tbGroup.Enabled = false;
			this.tbGroup.Location = new System.Drawing.Point(190, 63);
			this.tbGroup.MaxLength = 50;
			this.tbGroup.Name = "tbGroup";
			this.tbGroup.Size = new System.Drawing.Size(240, 20);
			this.tbGroup.TabIndex = 4;
			//
			// rbPickGroup
			//
			this.rbPickGroup.Location = new System.Drawing.Point(0, 94);
			this.rbPickGroup.Name = "rbPickGroup";
			this.rbPickGroup.Size = new System.Drawing.Size(180, 20);
			this.rbPickGroup.TabIndex = 5;
			this.rbPickGroup.Text = "Take the groups from column:";
			this.rbPickGroup.CheckedChanged += new System.EventHandler(this.rbPickGroup_CheckedChanged);
			//
			// lstFileGroup
			//
			this.lstFileGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstFileGroup.Enabled = false;
			this.lstFileGroup.Location = new System.Drawing.Point(190, 93);
			this.lstFileGroup.Name = "lstFileGroup";
			this.lstFileGroup.Size = new System.Drawing.Size(240, 21);
			this.lstFileGroup.TabIndex = 6;
			//
			// groupBox1
			//
			this.groupBox1.Location = new System.Drawing.Point(0, 244);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(600, 4);
			this.groupBox1.TabIndex = 11;
			//
			// btnBack
			//
			this.btnBack.Location = new System.Drawing.Point(330, 256);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(82, 23);
			this.btnBack.TabIndex = 12;
			this.btnBack.Text = "< Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			//
			// btnNext
			//
			this.btnNext.Enabled = false;
			this.btnNext.Location = new System.Drawing.Point(414, 256);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(82, 23);
			this.btnNext.TabIndex = 13;
			this.btnNext.Text = "Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			//
			// btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(506, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 23);
			this.btnCancel.TabIndex = 14;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.button5_Click);
			//
			// frmImportWizard
			//
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(600, 293);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.gbDelimiter);
			this.Controls.Add(this.lblDelimiter);
			this.Controls.Add(this.gbAction);
			this.Controls.Add(this.gbColor);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panelBrowse);
			this.Controls.Add(this.panelCSVDataShow);
			this.Controls.Add(this.panelMapping);
			this.Controls.Add(this.panelFinish);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImportWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Contacts";
			this.Load += new System.EventHandler(this.frmImportWizard_Load);
			((System.ComponentModel.ISupportInitialize)(this.DgCSVFile)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridFields)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
