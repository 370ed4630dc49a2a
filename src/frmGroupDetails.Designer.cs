namespace Melbevik.SmsPress
{
	public partial class frmGroupDetails
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbGroup = new System.Windows.Forms.TextBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.lblMemberCount = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.groupBox5.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			//
			// imageList1
			//
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			//
			// groupBox5
			//
			this.groupBox5.Controls.Add(this.label1);
			this.groupBox5.Controls.Add(this.tbGroup);
			this.groupBox5.Location = new System.Drawing.Point(600, 29);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(209, 55);
			this.groupBox5.TabIndex = 0;
			this.groupBox5.Text = "Group";
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Name:";
			//
			// tbGroup
			//
			this.tbGroup.Location = new System.Drawing.Point(56, 21);
			this.tbGroup.MaxLength = 50;
			this.tbGroup.Name = "tbGroup";
			this.tbGroup.Size = new System.Drawing.Size(144, 20);
			this.tbGroup.TabIndex = 1;
			//
			// groupBox2
			//
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Location = new System.Drawing.Point(600, 91);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(209, 55);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.Text = "Members";
			//
			// label2
			//
			this.label2.Location = new System.Drawing.Point(8, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "Contacts:";
			//
			// lblMemberCount
			//
			this.lblMemberCount.Location = new System.Drawing.Point(672, 115);
			this.lblMemberCount.Name = "lblMemberCount";
			this.lblMemberCount.Size = new System.Drawing.Size(120, 16);
			this.lblMemberCount.TabIndex = 2;
			//
			// panel2
			//
			this.panel2.Controls.Add(this.button1);
			this.panel2.Controls.Add(this.button2);
			this.panel2.Location = new System.Drawing.Point(640, 500);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(176, 30);
			this.panel2.TabIndex = 3;
			//
			// button1
			//
			this.button1.Location = new System.Drawing.Point(4, 4);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(82, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "&Save";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// button2
			//
			this.button2.Location = new System.Drawing.Point(90, 4);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(82, 23);
			this.button2.TabIndex = 1;
			this.button2.Text = "Cancel";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			//
			// frmGroupDetails
			//
			this.ClientSize = new System.Drawing.Size(830, 540);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.lblMemberCount);
			this.Name = "frmGroupDetails";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.frmGroupDetails_Load);
			this.groupBox5.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
