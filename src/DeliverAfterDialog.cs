/*
 * Receives a SmsDateTime from the caller through DeliverAfter, shows it in the radio buttons and
 * the date picker, and on OK writes the user's choice back into it for the caller to read.
 */
namespace Melbevik.SmsPress
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Lets the user send a message as soon as possible or after a chosen date and time; OK sets
	/// the time it is given.
	/// </summary>
	public class DeliverAfterDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.RadioButton asSoonAsPossibleRadioButton;
		private System.Windows.Forms.RadioButton afterRadioButton;
		private System.Windows.Forms.DateTimePicker dateTimePicker;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private SmsDateTime deliverAfter;

		public DeliverAfterDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Set this before showing the dialog, because the setter also moves the controls to match.
		/// </summary>
		public SmsDateTime DeliverAfter
		{
			get { return deliverAfter; }
			set
			{
				deliverAfter = value;
				afterRadioButton.Checked = deliverAfter.DateTimeSet;
				asSoonAsPossibleRadioButton.Checked = !deliverAfter.DateTimeSet;
				// When no time is set, the "as soon as possible" option is checked and the picker
				// starts at the current local time.
				dateTimePicker.Value = deliverAfter.DateTimeSet ? deliverAfter.DateTime : DateTime.Now;
			}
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
			this.asSoonAsPossibleRadioButton = new System.Windows.Forms.RadioButton();
			this.afterRadioButton = new System.Windows.Forms.RadioButton();
			this.dateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// asSoonAsPossibleRadioButton
			//
			this.asSoonAsPossibleRadioButton.Checked = true;
			this.asSoonAsPossibleRadioButton.Location = new System.Drawing.Point(12, 12);
			this.asSoonAsPossibleRadioButton.Name = "asSoonAsPossibleRadioButton";
			this.asSoonAsPossibleRadioButton.Size = new System.Drawing.Size(260, 20);
			this.asSoonAsPossibleRadioButton.TabIndex = 0;
			this.asSoonAsPossibleRadioButton.Text = "Deliver as &soon as possible";
			//
			// afterRadioButton
			//
			this.afterRadioButton.Location = new System.Drawing.Point(12, 38);
			this.afterRadioButton.Name = "afterRadioButton";
			this.afterRadioButton.Size = new System.Drawing.Size(260, 20);
			this.afterRadioButton.TabIndex = 1;
			this.afterRadioButton.Text = "Deliver &after:";
			this.afterRadioButton.CheckedChanged += new System.EventHandler(this.afterRadioButton_CheckedChanged);
			//
			// dateTimePicker
			//
			this.dateTimePicker.CustomFormat = "dd-MMM-yyyy HH:mm";
			this.dateTimePicker.Enabled = false;
			this.dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dateTimePicker.Location = new System.Drawing.Point(30, 62);
			this.dateTimePicker.Name = "dateTimePicker";
			this.dateTimePicker.Size = new System.Drawing.Size(180, 20);
			this.dateTimePicker.TabIndex = 2;
			//
			// okButton
			//
			this.okButton.Location = new System.Drawing.Point(116, 98);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 3;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(197, 98);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 4;
			this.cancelButton.Text = "Cancel";
			//
			// DeliverAfterDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(284, 133);
			this.Controls.Add(this.asSoonAsPossibleRadioButton);
			this.Controls.Add(this.afterRadioButton);
			this.Controls.Add(this.dateTimePicker);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DeliverAfterDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Delivery";
			this.ResumeLayout(false);
		}
		#endregion

		private void afterRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// The picker starts disabled, and this handler enables it only while "after" is
			// checked.
			dateTimePicker.Enabled = afterRadioButton.Checked;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (afterRadioButton.Checked)
			{
				// Only the picker's value is stored here; with "as soon as possible" checked, the
				// stored time is marked as not set instead.
				deliverAfter.DateTime = dateTimePicker.Value;
			}
			else
			{
				deliverAfter.DateTimeSet = false;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
