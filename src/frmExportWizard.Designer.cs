namespace Melbevik.SmsPress
{
	public partial class frmExportWizard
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
			this.panelBrowse = new System.Windows.Forms.Panel();
			this.tbFilePath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.panelFinish = new System.Windows.Forms.Panel();
			this.lstCbFieldName = new System.Windows.Forms.CheckedListBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnBack = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelBrowse.SuspendLayout();
			this.panelFinish.SuspendLayout();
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
			this.label1.Text = "Export Wizard";
			//
			// label2
			//
			this.label2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(116, 60);
			this.label2.TabIndex = 2;
			this.label2.Text = "Export the address book's contacts to a CSV file.";
			//
			// panelBrowse
			//
			this.panelBrowse.Controls.Add(this.tbFilePath);
			this.panelBrowse.Controls.Add(this.btnBrowse);
			this.panelBrowse.Location = new System.Drawing.Point(142, 18);
			this.panelBrowse.Name = "panelBrowse";
			this.panelBrowse.Size = new System.Drawing.Size(440, 220);
			this.panelBrowse.TabIndex = 3;
			//
			// tbFilePath
			//
			this.tbFilePath.Location = new System.Drawing.Point(0, 28);
			this.tbFilePath.Name = "tbFilePath";
			this.tbFilePath.Size = new System.Drawing.Size(340, 20);
			this.tbFilePath.TabIndex = 0;
			//
			// btnBrowse
			//
			this.btnBrowse.Location = new System.Drawing.Point(348, 26);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(82, 23);
			this.btnBrowse.TabIndex = 1;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			//
			// panelFinish
			//
			this.panelFinish.Controls.Add(this.lstCbFieldName);
			this.panelFinish.Location = new System.Drawing.Point(142, 18);
			this.panelFinish.Name = "panelFinish";
			this.panelFinish.Size = new System.Drawing.Size(440, 220);
			this.panelFinish.TabIndex = 4;
			this.panelFinish.Visible = false;
			//
			// lstCbFieldName
			//
			this.lstCbFieldName.CheckOnClick = true;
			this.lstCbFieldName.Location = new System.Drawing.Point(0, 0);
			this.lstCbFieldName.Name = "lstCbFieldName";
			this.lstCbFieldName.Size = new System.Drawing.Size(260, 214);
			this.lstCbFieldName.TabIndex = 0;
			//
			// groupBox1
			//
			this.groupBox1.Location = new System.Drawing.Point(0, 244);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(600, 4);
			this.groupBox1.TabIndex = 5;
			//
			// btnBack
			//
			this.btnBack.Location = new System.Drawing.Point(330, 256);
			this.btnBack.Name = "btnBack";
			this.btnBack.Size = new System.Drawing.Size(82, 23);
			this.btnBack.TabIndex = 6;
			this.btnBack.Text = "< Back";
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			//
			// btnNext
			//
			this.btnNext.Enabled = false;
			this.btnNext.Location = new System.Drawing.Point(414, 256);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(82, 23);
			this.btnNext.TabIndex = 7;
			this.btnNext.Text = "Next >";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			//
			// btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(506, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 23);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// frmExportWizard
			//
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(600, 293);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.panelBrowse);
			this.Controls.Add(this.panelFinish);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnBack);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmExportWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Contacts";
			this.Load += new System.EventHandler(this.frmExportWizard_Load);
			this.panelBrowse.ResumeLayout(false);
			this.panelFinish.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
