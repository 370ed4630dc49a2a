/*
 * Fills a drop-down list from MergeFieldManager when the dialog is constructed and returns the
 * user's choice through SelectedMergeField after OK. The OK and Cancel buttons close the dialog
 * through their DialogResult values, without checking the choice.
 */
namespace Melbevik.SmsPress
{
	using System.Windows.Forms;

	/// <summary>
	/// Lets the user choose one of the merge fields to insert into a message.
	/// </summary>
	public class SelectMergeFieldDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label mergeFieldLabel;
		private System.Windows.Forms.ComboBox mergeFieldComboBox;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SelectMergeFieldDialog()
		{
			InitializeComponent();

			MergeFieldManager.Instance.AddMergeFieldsToComboBox(this.mergeFieldComboBox);
		}

		public MergeField SelectedMergeField
		{
			// Items are the MergeFieldComboBoxItem entries added by MergeFieldManager. This
			// requires a selection: with none, SelectedItem is null and reading MergeField throws.
			get { return ((MergeFieldComboBoxItem)this.mergeFieldComboBox.SelectedItem).MergeField; }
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
			this.mergeFieldLabel = new System.Windows.Forms.Label();
			this.mergeFieldComboBox = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// mergeFieldLabel
			//
			this.mergeFieldLabel.Location = new System.Drawing.Point(12, 12);
			this.mergeFieldLabel.Name = "mergeFieldLabel";
			this.mergeFieldLabel.Size = new System.Drawing.Size(260, 16);
			this.mergeFieldLabel.TabIndex = 0;
			this.mergeFieldLabel.Text = "&Merge field:";
			//
			// mergeFieldComboBox
			//
			this.mergeFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mergeFieldComboBox.Location = new System.Drawing.Point(12, 32);
			this.mergeFieldComboBox.Name = "mergeFieldComboBox";
			this.mergeFieldComboBox.Size = new System.Drawing.Size(260, 21);
			this.mergeFieldComboBox.TabIndex = 1;
			//
			// okButton
			//
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(116, 68);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(197, 68);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			//
			// SelectMergeFieldDialog
			//
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(284, 103);
			this.Controls.Add(this.mergeFieldLabel);
			this.Controls.Add(this.mergeFieldComboBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectMergeFieldDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Insert Merge Field";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
