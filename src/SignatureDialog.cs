/*
 * Lets the caller set the signature text and the append flag before showing the dialog and read
 * them back after OK. Both properties read and write the controls directly, so no copy is kept and
 * Cancel simply leaves the caller's values unused.
 */
namespace Melbevik.SmsPress
{
	using System.Windows.Forms;

	/// <summary>
	/// Edits the signature's text and whether it starts every new message.
	/// </summary>
	public class SignatureDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label signatureLabel;
		private System.Windows.Forms.TextBox signatureTextBox;
		private System.Windows.Forms.CheckBox appendCheckBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SignatureDialog()
		{
			InitializeComponent();
		}

		public string SignatureText
		{
			get { return signatureTextBox.Text; }
			// MaxLength 50 limits only what the user types, so a longer value assigned here is
			// kept in full.
			set { signatureTextBox.Text = value; }
		}

		public bool Append
		{
			get { return appendCheckBox.Checked; }
			set { appendCheckBox.Checked = value; }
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
			this.signatureLabel = new System.Windows.Forms.Label();
			this.signatureTextBox = new System.Windows.Forms.TextBox();
			this.appendCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// signatureLabel
			//
			this.signatureLabel.Location = new System.Drawing.Point(12, 12);
			this.signatureLabel.Name = "signatureLabel";
			this.signatureLabel.Size = new System.Drawing.Size(300, 16);
			this.signatureLabel.TabIndex = 0;
			this.signatureLabel.Text = "&Signature:";
			//
			// signatureTextBox
			//
			this.signatureTextBox.Location = new System.Drawing.Point(12, 32);
			this.signatureTextBox.MaxLength = 50;
			this.signatureTextBox.Name = "signatureTextBox";
			this.signatureTextBox.Size = new System.Drawing.Size(300, 20);
			this.signatureTextBox.TabIndex = 1;
			//
			// appendCheckBox
			//
			this.appendCheckBox.Location = new System.Drawing.Point(12, 60);
			this.appendCheckBox.Name = "appendCheckBox";
			this.appendCheckBox.Size = new System.Drawing.Size(300, 20);
			this.appendCheckBox.TabIndex = 2;
			this.appendCheckBox.Text = "&Add the signature to every new message";
			//
			// okButton
			//
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(156, 92);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(237, 92);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			//
			// SignatureDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(324, 127);
			this.Controls.Add(this.signatureLabel);
			this.Controls.Add(this.signatureTextBox);
			this.Controls.Add(this.appendCheckBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SignatureDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Signature";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
