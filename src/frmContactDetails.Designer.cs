namespace Melbevik.SmsPress
{
	public partial class frmContactDetails
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel3 = new System.Windows.Forms.Panel();
			this.label9 = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbFirstName = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbLastName = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbNickName = new System.Windows.Forms.TextBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label5 = new System.Windows.Forms.Label();
			this.cmbCountry = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbMobile = new System.Windows.Forms.TextBox();
			this.lblMobileMessage = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbEmail = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbCompany = new System.Windows.Forms.TextBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label7 = new System.Windows.Forms.Label();
			this.tbNotes = new System.Windows.Forms.TextBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.customField1Label = new System.Windows.Forms.Label();
			this.customField1TextBox = new System.Windows.Forms.TextBox();
			this.customField2Label = new System.Windows.Forms.Label();
			this.customField2TextBox = new System.Windows.Forms.TextBox();
			this.customField3Label = new System.Windows.Forms.Label();
			this.customField3TextBox = new System.Windows.Forms.TextBox();
			this.customField4Label = new System.Windows.Forms.Label();
			this.customField4TextBox = new System.Windows.Forms.TextBox();
			this.customField5Label = new System.Windows.Forms.Label();
			this.customField5TextBox = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel3.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			//
			// panel3
			//
			this.panel3.Controls.Add(this.label9);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(424, 28);
			this.panel3.TabIndex = 0;
			//
			// label9
			//
			this.label9.Location = new System.Drawing.Point(8, 8);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(400, 16);
			this.label9.TabIndex = 0;
			this.label9.Text = "Enter the contact's details, then click OK.";
			//
			// tabControl1
			//
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.TabIndex = 1;
			//
			// tabPage1
			//
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox3);
			this.tabPage1.Controls.Add(this.groupBox4);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Name and Mobile";
			//
			// groupBox2
			//
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.tbFirstName);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.tbLastName);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.tbNickName);
			this.groupBox2.Location = new System.Drawing.Point(8, 4);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(400, 96);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.Text = "Name";
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(90, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "&First Name:";
			//
			// tbFirstName
			//
			this.tbFirstName.Location = new System.Drawing.Point(104, 18);
			this.tbFirstName.MaxLength = 15;
			this.tbFirstName.Name = "tbFirstName";
			this.tbFirstName.Size = new System.Drawing.Size(280, 20);
			this.tbFirstName.TabIndex = 1;
			//
			// label3
			//
			this.label3.Location = new System.Drawing.Point(8, 44);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(90, 16);
			this.label3.TabIndex = 2;
			this.label3.Text = "&Last Name:";
			//
			// tbLastName
			//
			this.tbLastName.Location = new System.Drawing.Point(104, 42);
			this.tbLastName.MaxLength = 15;
			this.tbLastName.Name = "tbLastName";
			this.tbLastName.Size = new System.Drawing.Size(280, 20);
			this.tbLastName.TabIndex = 3;
			//
			// label4
			//
			this.label4.Location = new System.Drawing.Point(8, 68);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(90, 16);
			this.label4.TabIndex = 4;
			this.label4.Text = "&Nick Name:";
			//
			// tbNickName
			//
			this.tbNickName.Location = new System.Drawing.Point(104, 66);
			this.tbNickName.MaxLength = 15;
			this.tbNickName.Name = "tbNickName";
			this.tbNickName.Size = new System.Drawing.Size(280, 20);
			this.tbNickName.TabIndex = 5;
			//
			// groupBox3
			//
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.cmbCountry);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.tbMobile);
			this.groupBox3.Controls.Add(this.lblMobileMessage);
			this.groupBox3.Location = new System.Drawing.Point(8, 104);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(400, 132);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.Text = "Mobile";
			//
			// label5
			//
			this.label5.Location = new System.Drawing.Point(8, 20);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(90, 16);
			this.label5.TabIndex = 0;
			this.label5.Text = "&Country:";
			//
			// cmbCountry
			//
			this.cmbCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbCountry.Items.AddRange(new object[] {
				"UK",
				"International"});
			this.cmbCountry.Location = new System.Drawing.Point(104, 18);
			this.cmbCountry.Name = "cmbCountry";
			this.cmbCountry.Size = new System.Drawing.Size(140, 21);
			this.cmbCountry.TabIndex = 1;
			this.cmbCountry.SelectedIndexChanged += new System.EventHandler(this.cmbCountry_SelectedIndexChanged);
			//
			// label6
			//
			this.label6.Location = new System.Drawing.Point(8, 46);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(90, 16);
			this.label6.TabIndex = 2;
			this.label6.Text = "&Mobile:";
			//
			// tbMobile
			//
			this.tbMobile.Location = new System.Drawing.Point(104, 44);
			this.tbMobile.MaxLength = 15;
			this.tbMobile.Name = "tbMobile";
			this.tbMobile.Size = new System.Drawing.Size(140, 20);
			this.tbMobile.TabIndex = 3;
			//
			// lblMobileMessage
			//
			this.lblMobileMessage.Location = new System.Drawing.Point(8, 70);
			this.lblMobileMessage.Name = "lblMobileMessage";
			this.lblMobileMessage.Size = new System.Drawing.Size(384, 56);
			this.lblMobileMessage.TabIndex = 4;
			//
			// groupBox4
			//
			this.groupBox4.Controls.Add(this.label1);
			this.groupBox4.Controls.Add(this.tbEmail);
			this.groupBox4.Location = new System.Drawing.Point(8, 240);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(400, 48);
			this.groupBox4.TabIndex = 2;
			this.groupBox4.Text = "E-mail";
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Email:";
			//
			// tbEmail
			//
			this.tbEmail.Location = new System.Drawing.Point(104, 18);
			this.tbEmail.MaxLength = 50;
			this.tbEmail.Name = "tbEmail";
			this.tbEmail.Size = new System.Drawing.Size(280, 20);
			this.tbEmail.TabIndex = 1;
			//
			// tabPage2
			//
			this.tabPage2.Controls.Add(this.groupBox1);
			this.tabPage2.Controls.Add(this.groupBox5);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Other Details";
			//
			// groupBox1
			//
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.tbCompany);
			this.groupBox1.Controls.Add(this.panel2);
			this.groupBox1.Location = new System.Drawing.Point(8, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(400, 120);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "Company and Notes";
			//
			// label8
			//
			this.label8.Location = new System.Drawing.Point(8, 20);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(90, 16);
			this.label8.TabIndex = 0;
			this.label8.Text = "C&ompany:";
			//
			// tbCompany
			//
			this.tbCompany.Location = new System.Drawing.Point(104, 18);
			this.tbCompany.MaxLength = 50;
			this.tbCompany.Name = "tbCompany";
			this.tbCompany.Size = new System.Drawing.Size(280, 20);
			this.tbCompany.TabIndex = 1;
			//
			// panel2
			//
			this.panel2.Controls.Add(this.label7);
			this.panel2.Controls.Add(this.tbNotes);
			this.panel2.Location = new System.Drawing.Point(4, 42);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(392, 72);
			this.panel2.TabIndex = 2;
			//
			// label7
			//
			this.label7.Location = new System.Drawing.Point(4, 4);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(90, 16);
			this.label7.TabIndex = 0;
			this.label7.Text = "No&tes:";
			//
			// tbNotes
			//
			this.tbNotes.Location = new System.Drawing.Point(100, 2);
			this.tbNotes.Multiline = true;
			this.tbNotes.Name = "tbNotes";
			this.tbNotes.Size = new System.Drawing.Size(280, 64);
			this.tbNotes.TabIndex = 1;
			//
			// groupBox5
			//
			this.groupBox5.Controls.Add(this.customField1Label);
			this.groupBox5.Controls.Add(this.customField1TextBox);
			this.groupBox5.Controls.Add(this.customField2Label);
			this.groupBox5.Controls.Add(this.customField2TextBox);
			this.groupBox5.Controls.Add(this.customField3Label);
			this.groupBox5.Controls.Add(this.customField3TextBox);
			this.groupBox5.Controls.Add(this.customField4Label);
			this.groupBox5.Controls.Add(this.customField4TextBox);
			this.groupBox5.Controls.Add(this.customField5Label);
			this.groupBox5.Controls.Add(this.customField5TextBox);
			this.groupBox5.Location = new System.Drawing.Point(8, 128);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(400, 148);
			this.groupBox5.TabIndex = 1;
			this.groupBox5.Text = "Custom Fields";
			//
			// customField1Label
			//
			this.customField1Label.Location = new System.Drawing.Point(8, 20);
			this.customField1Label.Name = "customField1Label";
			this.customField1Label.Size = new System.Drawing.Size(90, 16);
			this.customField1Label.TabIndex = 0;
			//
			// customField1TextBox
			//
			this.customField1TextBox.Location = new System.Drawing.Point(104, 18);
			this.customField1TextBox.MaxLength = 15;
			this.customField1TextBox.Name = "customField1TextBox";
			this.customField1TextBox.Size = new System.Drawing.Size(280, 20);
			this.customField1TextBox.TabIndex = 1;
			//
			// customField2Label
			//
			this.customField2Label.Location = new System.Drawing.Point(8, 44);
			this.customField2Label.Name = "customField2Label";
			this.customField2Label.Size = new System.Drawing.Size(90, 16);
			this.customField2Label.TabIndex = 2;
			//
			// customField2TextBox
			//
			this.customField2TextBox.Location = new System.Drawing.Point(104, 42);
			this.customField2TextBox.MaxLength = 15;
			this.customField2TextBox.Name = "customField2TextBox";
			this.customField2TextBox.Size = new System.Drawing.Size(280, 20);
			this.customField2TextBox.TabIndex = 3;
			//
			// customField3Label
			//
			this.customField3Label.Location = new System.Drawing.Point(8, 68);
			this.customField3Label.Name = "customField3Label";
			this.customField3Label.Size = new System.Drawing.Size(90, 16);
			this.customField3Label.TabIndex = 4;
			//
			// customField3TextBox
			//
			this.customField3TextBox.Location = new System.Drawing.Point(104, 66);
			this.customField3TextBox.MaxLength = 15;
			this.customField3TextBox.Name = "customField3TextBox";
			this.customField3TextBox.Size = new System.Drawing.Size(280, 20);
			this.customField3TextBox.TabIndex = 5;
			//
			// customField4Label
			//
			this.customField4Label.Location = new System.Drawing.Point(8, 92);
			this.customField4Label.Name = "customField4Label";
			this.customField4Label.Size = new System.Drawing.Size(90, 16);
			this.customField4Label.TabIndex = 6;
			//
			// customField4TextBox
			//
			this.customField4TextBox.Location = new System.Drawing.Point(104, 90);
			this.customField4TextBox.MaxLength = 15;
			this.customField4TextBox.Name = "customField4TextBox";
			this.customField4TextBox.Size = new System.Drawing.Size(280, 20);
			this.customField4TextBox.TabIndex = 7;
			//
			// customField5Label
			//
			this.customField5Label.Location = new System.Drawing.Point(8, 116);
			this.customField5Label.Name = "customField5Label";
			this.customField5Label.Size = new System.Drawing.Size(90, 16);
			this.customField5Label.TabIndex = 8;
			//
			// customField5TextBox
			//
			this.customField5TextBox.Location = new System.Drawing.Point(104, 114);
			this.customField5TextBox.MaxLength = 15;
			this.customField5TextBox.Name = "customField5TextBox";
			this.customField5TextBox.Size = new System.Drawing.Size(280, 20);
			this.customField5TextBox.TabIndex = 9;
			//
			// panel1
			//
			this.panel1.Controls.Add(this.btnOK);
			this.panel1.Controls.Add(this.btnCancel);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(424, 36);
			this.panel1.TabIndex = 2;
			//
			// btnOK
			//
			this.btnOK.Location = new System.Drawing.Point(256, 6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			this.btnCancel.Location = new System.Drawing.Point(337, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// frmContactDetails
			//
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(424, 384);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmContactDetails";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Contact Details";
			this.Load += new System.EventHandler(this.frmContactDetails_Load);
			this.panel3.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.groupBox5.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
