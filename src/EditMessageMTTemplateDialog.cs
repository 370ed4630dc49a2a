/*
 * A Windows Forms dialog for SMS message templates with four working modes: organising (browse,
 * edit, delete, create), creating a new template, editing one, and choosing one to use. The caller
 * sets EditMode, and Template for Edit mode, before showing the dialog. The Load handler then
 * shows, hides or disables controls for that mode, and in Organise and Use modes fills the combo
 * box from stored templates. Organise mode opens nested instances of this same dialog in New or
 * Edit mode and updates its list from their Template after OK. Content passes through
 * MergeFieldManager between a storage form and a display form, and each content change refreshes
 * the character counters and sets Modified, which the Closing handler checks before discarding
 * edits.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;

namespace Melbevik.SmsPress
{
	public class EditMessageMTTemplateDialog : Form
	{
		#region Enum Types

		/// <summary>
		/// The constructor sets None, and Load has no case for it, so a dialog shown in None mode
		/// keeps the designer's layout with all labels and buttons visible.
		/// </summary>
		public enum EditModeType
		{
			None,
			Organise,
			New,
			Edit,
			Use
		}

		#endregion

		#region Member Variables

		/// <summary>
		/// Read by Load, by the OK click and by Closing, so it must be set before ShowDialog.
		/// </summary>
		private EditModeType				  editMode;
		/// <summary>
		/// In Edit mode this must be non-null before Load, which reads its Name, Originator and
		/// Content. In Organise and Use modes it is replaced on each combo selection. In New mode
		/// OnSave creates it, and after OK the caller reads the saved template back from here.
		/// </summary>
		private MessageMTTemplate	template;

		/// <summary>
		/// Set by any change to the name, From or content boxes. It is cleared at the end of Load
		/// and after a successful save, so Closing prompts only for edits made since then.
		/// </summary>
		private bool				  modified;
		/// <summary>
		/// True after a save fails content validation. The next content change calls
		/// Content.HighlightIllegalCharacters with false and clears the flag, so the highlight is
		/// removed only once.
		/// </summary>
		private bool				  illegalCharactersHighlighted;

		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox templateNameComboBox;
		private System.Windows.Forms.TextBox templateNameTextBox;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox fromTextBox;
		private System.Windows.Forms.Label fromLabel;
		private System.Windows.Forms.Button insertMergeFieldButton;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label charsUsedLabel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label charsRemainingLabel;
		private System.Windows.Forms.RichTextBox contentTextBox;
		private System.Windows.Forms.Label useTemplateLabel;
		private System.Windows.Forms.Label editTemplateLabel;
		private System.Windows.Forms.Label newTemplateLabel;
		private System.Windows.Forms.Button editButton;
		private System.Windows.Forms.Button deleteButton;
		private System.Windows.Forms.Button newButton;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Label organiseTemplatesLabel;

		private System.ComponentModel.Container components = null;

		#endregion

		#region Properties

		public EditModeType EditMode
		{
			get { return this.editMode; }
			set { this.editMode = value; }
		}


		public MessageMTTemplate Template
		{
			get { return this.template; }
			set { this.template = value; }
		}


		public string FromText
		{
			get { return this.fromTextBox.Text; }
			set { this.fromTextBox.Text = value; }
		}


		/// <summary>
		/// The setter runs the text through MergeFieldManager's storage conversion, then its
		/// display conversion. It then refreshes the counters through OnContentTextChanged, which
		/// also sets Modified, and moves the caret to the start with nothing selected.
		/// </summary>
		public string ContentText
		{
			get { return this.contentTextBox.Text; }
			set 
			{
				this.contentTextBox.Text = value;
				this.contentTextBox.Text = MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToStorageRepresentation(this.contentTextBox);
				MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToDisplayRepresentation(this.contentTextBox);
				this.OnContentTextChanged();
				this.contentTextBox.SelectionStart = 0;
				this.contentTextBox.SelectionLength = 0;
			}
		}


		public bool Modified
		{
			get { return this.modified; }
			set { this.modified = value; }
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Clearing the designer's placeholder texts raises the TextChanged handlers and sets
		/// modified, but Load resets Modified to false before the user can type.
		/// </summary>
		public EditMessageMTTemplateDialog()
		{
			InitializeComponent();

			this.editMode = EditModeType.None;
			this.illegalCharactersHighlighted = false;

			this.templateNameTextBox.Text = "";
			this.fromTextBox.Text = "";
			this.contentTextBox.Text = "";
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support 
		/// </summary>
		private void InitializeComponent()
		{
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.newButton = new System.Windows.Forms.Button();
			this.deleteButton = new System.Windows.Forms.Button();
			this.editButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.fromTextBox = new System.Windows.Forms.TextBox();
			this.fromLabel = new System.Windows.Forms.Label();
			this.insertMergeFieldButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.charsUsedLabel = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.charsRemainingLabel = new System.Windows.Forms.Label();
			this.contentTextBox = new System.Windows.Forms.RichTextBox();
			this.templateNameTextBox = new System.Windows.Forms.TextBox();
			this.useTemplateLabel = new System.Windows.Forms.Label();
			this.organiseTemplatesLabel = new System.Windows.Forms.Label();
			this.newTemplateLabel = new System.Windows.Forms.Label();
			this.editTemplateLabel = new System.Windows.Forms.Label();
			this.templateNameComboBox = new System.Windows.Forms.ComboBox();
			this.closeButton = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(488, 480);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Text = "Cancel";
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(400, 480);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 10;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.newButton,
																					this.deleteButton,
																					this.editButton,
																					this.label1,
																					this.fromTextBox,
																					this.fromLabel,
																					this.insertMergeFieldButton,
																					this.panel1,
																					this.panel2,
																					this.contentTextBox,
																					this.templateNameTextBox,
																					this.useTemplateLabel,
																					this.organiseTemplatesLabel,
																					this.newTemplateLabel,
																					this.editTemplateLabel,
																					this.templateNameComboBox});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(560, 464);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Message Template";
			// 
			// newButton
			// 
			this.newButton.Location = new System.Drawing.Point(504, 53);
			this.newButton.Name = "newButton";
			this.newButton.Size = new System.Drawing.Size(49, 23);
			this.newButton.TabIndex = 5;
			this.newButton.Text = "&New...";
			this.newButton.Click += new System.EventHandler(this.newButton_Click);
			// 
			// deleteButton
			// 
			this.deleteButton.Location = new System.Drawing.Point(392, 53);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new System.Drawing.Size(49, 23);
			this.deleteButton.TabIndex = 4;
			this.deleteButton.Text = "&Delete";
			this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
			// 
			// editButton
			// 
			this.editButton.Location = new System.Drawing.Point(336, 53);
			this.editButton.Name = "editButton";
			this.editButton.Size = new System.Drawing.Size(49, 23);
			this.editButton.TabIndex = 3;
			this.editButton.Text = "&Edit...";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 56);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(91, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "&Template Name:";
			// 
			// fromTextBox
			// 
			this.fromTextBox.Location = new System.Drawing.Point(120, 86);
			this.fromTextBox.MaxLength = 16;
			this.fromTextBox.Name = "fromTextBox";
			this.fromTextBox.Size = new System.Drawing.Size(192, 20);
			this.fromTextBox.TabIndex = 7;
			this.fromTextBox.Text = "WWWWWWWWWWWWWWWW";
			this.fromTextBox.TextChanged += new System.EventHandler(this.fromTextBox_TextChanged);
			this.fromTextBox.Enter += new System.EventHandler(this.fromTextBox_Enter);
			// 
			// fromLabel
			// 
			this.fromLabel.Location = new System.Drawing.Point(16, 88);
			this.fromLabel.Name = "fromLabel";
			this.fromLabel.Size = new System.Drawing.Size(48, 16);
			this.fromLabel.TabIndex = 6;
			this.fromLabel.Text = "&From:";
			// 
			// insertMergeFieldButton
			// 
			this.insertMergeFieldButton.Location = new System.Drawing.Point(432, 88);
			this.insertMergeFieldButton.Name = "insertMergeFieldButton";
			this.insertMergeFieldButton.Size = new System.Drawing.Size(120, 24);
			this.insertMergeFieldButton.TabIndex = 8;
			this.insertMergeFieldButton.Text = "Insert &Merge Field...";
			this.insertMergeFieldButton.Click += new System.EventHandler(this.insertMergeFieldButton_Click);
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.charsUsedLabel});
			this.panel1.Location = new System.Drawing.Point(16, 432);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(264, 24);
			this.panel1.TabIndex = 109;
			// 
			// charsUsedLabel
			// 
			this.charsUsedLabel.Location = new System.Drawing.Point(2, 2);
			this.charsUsedLabel.Name = "charsUsedLabel";
			this.charsUsedLabel.Size = new System.Drawing.Size(256, 16);
			this.charsUsedLabel.TabIndex = 1;
			this.charsUsedLabel.Text = "charsUsedLabel";
			// 
			// panel2
			// 
			this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.charsRemainingLabel});
			this.panel2.Location = new System.Drawing.Point(288, 432);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(264, 24);
			this.panel2.TabIndex = 108;
			// 
			// charsRemainingLabel
			// 
			this.charsRemainingLabel.Location = new System.Drawing.Point(2, 2);
			this.charsRemainingLabel.Name = "charsRemainingLabel";
			this.charsRemainingLabel.Size = new System.Drawing.Size(256, 16);
			this.charsRemainingLabel.TabIndex = 1;
			this.charsRemainingLabel.Text = "charsRemainingLabel";
			// 
			// contentTextBox
			// 
			this.contentTextBox.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.contentTextBox.Location = new System.Drawing.Point(16, 120);
			this.contentTextBox.MaxLength = App.Instance.SmsMaxLength;
			this.contentTextBox.Name = "contentTextBox";
			this.contentTextBox.Size = new System.Drawing.Size(536, 309);
			this.contentTextBox.TabIndex = 9;
			this.contentTextBox.Text = "richTextBox1";
			this.contentTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.contentTextBox_KeyPress);
			this.contentTextBox.TextChanged += new System.EventHandler(this.contentTextBox_TextChanged);
			this.contentTextBox.Protected += new System.EventHandler(this.contentTextBox_Protected);
			// 
			// templateNameTextBox
			// 
			this.templateNameTextBox.Location = new System.Drawing.Point(120, 54);
			this.templateNameTextBox.MaxLength = 15;
			this.templateNameTextBox.Name = "templateNameTextBox";
			this.templateNameTextBox.Size = new System.Drawing.Size(192, 20);
			this.templateNameTextBox.TabIndex = 2;
			this.templateNameTextBox.Text = "WWWWWWWWWWWWWWWW";
			this.templateNameTextBox.TextChanged += new System.EventHandler(this.templateNameTextBox_TextChanged);
			this.templateNameTextBox.Enter += new System.EventHandler(this.templateNameTextBox_Enter);
			// 
			// useTemplateLabel
			// 
			this.useTemplateLabel.Location = new System.Drawing.Point(16, 24);
			this.useTemplateLabel.Name = "useTemplateLabel";
			this.useTemplateLabel.Size = new System.Drawing.Size(384, 16);
			this.useTemplateLabel.TabIndex = 116;
			this.useTemplateLabel.Text = "Select the template you wish to use to use for your message, then click OK.";
			// 
			// organiseTemplatesLabel
			// 
			this.organiseTemplatesLabel.Location = new System.Drawing.Point(16, 24);
			this.organiseTemplatesLabel.Name = "organiseTemplatesLabel";
			this.organiseTemplatesLabel.Size = new System.Drawing.Size(512, 16);
			this.organiseTemplatesLabel.TabIndex = 119;
			this.organiseTemplatesLabel.Text = "Choose a message template to work with from the list below, or click New to creat" +
				"e a new template.";
			// 
			// newTemplateLabel
			// 
			this.newTemplateLabel.Location = new System.Drawing.Point(16, 24);
			this.newTemplateLabel.Name = "newTemplateLabel";
			this.newTemplateLabel.Size = new System.Drawing.Size(483, 16);
			this.newTemplateLabel.TabIndex = 118;
			this.newTemplateLabel.Text = "Create your new message template using the boxes below, then click OK to save the" +
				" template.";
			// 
			// editTemplateLabel
			// 
			this.editTemplateLabel.Location = new System.Drawing.Point(16, 24);
			this.editTemplateLabel.Name = "editTemplateLabel";
			this.editTemplateLabel.Size = new System.Drawing.Size(453, 16);
			this.editTemplateLabel.TabIndex = 117;
			this.editTemplateLabel.Text = "Use the boxes below to edit the message template, then click OK to save your chan" +
				"ges.";
			// 
			// templateNameComboBox
			// 
			this.templateNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.templateNameComboBox.Location = new System.Drawing.Point(120, 54);
			this.templateNameComboBox.Name = "templateNameComboBox";
			this.templateNameComboBox.Size = new System.Drawing.Size(208, 21);
			this.templateNameComboBox.Sorted = true;
			this.templateNameComboBox.TabIndex = 2;
			this.templateNameComboBox.SelectedIndexChanged += new System.EventHandler(this.templateNameComboBox_SelectedIndexChanged);
			// 
			// closeButton
			// 
			this.closeButton.Location = new System.Drawing.Point(488, 480);
			this.closeButton.Name = "closeButton";
			this.closeButton.TabIndex = 12;
			this.closeButton.Text = "C&lose";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// EditMessageMTTemplateDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(575, 511);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.closeButton,
																		  this.groupBox1,
																		  this.cancelButton,
																		  this.okButton});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditMessageMTTemplateDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Edit Message Template";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EditMessageMTTemplateDialog_Closing);
			this.Load += new System.EventHandler(this.EditMessageMTTemplateDialog_Load);
			this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Each combo item shows the template name and carries the ID as text, which the selection,
		/// edit and delete code parse back with int.Parse. The combo is Sorted, so the items are
		/// ordered by name, not by load order.
		/// </summary>
		private void LoadTemplatesForSelection()
		{
			this.templateNameComboBox.Items.Clear();

			ArrayList templates = MessageMTTemplate.LoadAllForSelection();

			if (templates.Count > 0)
			{
				this.templateNameComboBox.BeginUpdate();

				foreach(MessageMTTemplate template in templates)
				{
					ComboBoxObject cbo = new ComboBoxObject(template.Name, template.ID.ToString());
					this.templateNameComboBox.Items.Add(cbo);
				}

				this.templateNameComboBox.EndUpdate();
			}

			// Runs even when no templates were loaded, so an empty list still disables the
			// selection controls and blanks the fields.
			this.CheckTemplateCountAndUpdateControls();
		}


		/// <summary>
		/// Only controls that are visible in the current mode are enabled or disabled, so the
		/// buttons hidden in Use mode are left alone. For example, after the last template is
		/// deleted, the count is 0: the combo, Edit and Delete are disabled, From and Content are
		/// blanked, and the counters are hidden.
		/// </summary>
		private void CheckTemplateCountAndUpdateControls()
		{
			if (this.templateNameComboBox.Items.Count > 0)
			{
				// Selecting index 0 raises SelectedIndexChanged, which loads that template into
				// the From and Content boxes.
				if (this.templateNameComboBox.SelectedIndex == -1)
					this.templateNameComboBox.SelectedIndex = 0;

				if (this.templateNameComboBox.Visible)
					this.templateNameComboBox.Enabled = true;

				if (this.editButton.Visible)
					this.editButton.Enabled = true;

				if (this.deleteButton.Visible)
					this.deleteButton.Enabled = true;

				this.charsUsedLabel.Visible = true;
				this.charsRemainingLabel.Visible = true;
			}
			else
			{
				if (this.templateNameComboBox.Visible)
					this.templateNameComboBox.Enabled = false;
				
				if (this.editButton.Visible)
					this.editButton.Enabled = false;
				
				if (this.deleteButton.Visible)
					this.deleteButton.Enabled = false;
				
				this.fromTextBox.Text = "";
				this.contentTextBox.Text = "";

				this.charsUsedLabel.Visible = false;
				this.charsRemainingLabel.Visible = false;
			}
		}


		/// <summary>
		/// The count comes from Content.CalculateSmsLengthFromDisplayText rather than the raw text
		/// length. For example, if SmsMaxLength were 160 and the count 170, the remaining value
		/// would be -10, so a warning is shown instead of a negative number.
		/// </summary>
		private void OnContentTextChanged()
		{
			this.Modified = true;

			int charsUsed = Content.CalculateSmsLengthFromDisplayText(this.contentTextBox.Text);
			int charsRemaining = App.Instance.SmsMaxLength - charsUsed;

			StringBuilder charsUsedText = new StringBuilder();
			charsUsedText.Append("Characters Used: ");
			charsUsedText.Append(charsUsed.ToString());
			
			StringBuilder charsRemainingText = new StringBuilder();
			if (charsRemaining >= 0)
			{
				charsRemainingText.Append("Characters Remaining: ");
				charsRemainingText.Append(charsRemaining.ToString());
			}
			else
			{
				charsRemainingText.Append("WARNING: character count cannot exceed ");
				charsRemainingText.Append(App.Instance.SmsMaxLength.ToString());
			}

			this.charsUsedLabel.Text = charsUsedText.ToString();
			this.charsRemainingLabel.Text = charsRemainingText.ToString();

			// Removes the highlight left by a failed save on the first edit after it.
			if (this.illegalCharactersHighlighted == true)
			{
				Content.HighlightIllegalCharacters(this.contentTextBox, false);
				this.illegalCharactersHighlighted = false;
			}
		}


		private void OnTemplateNameTextChanged()
		{
			this.Modified = true;
		}

		private void OnFromTextChanged()
		{
			this.Modified = true;
		}
		

		/// <summary>
		/// Opens the merge field picker modally and inserts the chosen field only on OK. The picker
		/// is disposed on either result.
		/// </summary>
		private void OnInsertMergeField()
		{
			SelectMergeFieldDialog selectMFDialog = new SelectMergeFieldDialog();
			DialogResult result = selectMFDialog.ShowDialog(this);
			
			if (result == DialogResult.OK)
			{
				MergeField mergeField = selectMFDialog.SelectedMergeField;
				MergeFieldManager.Instance.InsertMergeFieldIntoRichTextBox(this.contentTextBox, mergeField);
			}
			selectMFDialog.Dispose();
		}


		/// <summary>
		/// Both validations run before the template is touched, so a failure leaves it unchanged.
		/// Any exception, from validation or from Save, is shown to the user and returns false,
		/// which keeps the dialog open.
		/// </summary>
		private bool OnSave()
		{
			bool success = false;

			try
			{
				// Validate From and Content fields

				Originator.Validate(this.fromTextBox.Text);
				Content.Validate(this.contentTextBox);
				
				// In New mode no template exists yet, so one is created here and handed back to
				// the caller through Template.
				if (this.template == null)
					this.template = new MessageMTTemplate();
				
				this.template.Name = this.templateNameTextBox.Text;
				this.template.Originator = new Originator(this.fromTextBox.Text);

				// Content is stored in the storage representation, while the box keeps showing the
				// display form.
				string content = MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToStorageRepresentation(this.contentTextBox);
				this.template.Content = new Content(content);
			
				this.template.Save();

				// Clearing Modified before okButton_Click calls Close stops the Closing handler
				// from asking about unsaved changes.
				this.Modified = false;
				success = true;
			}
			catch(ContentInvalidException contentInvExcp)
			{
				App.Instance.UserError(this, contentInvExcp.Message);
				// Sets the flag so the next content edit clears the highlighting, then returns
				// focus to the dialog.
				this.illegalCharactersHighlighted = true;
				
				this.Select();
			}
			catch(Exception excp)
			{
				App.Instance.UserError(this, excp.Message);
			}

			return success;
		}


		private void OnMessageMTTemplateSelected()
		{
			// Removing the selected item (OnEdit, OnDelete) raises this with no selection.
			if (this.templateNameComboBox.SelectedIndex == -1)
				return;

			// Loads the full template by the ID stored in the item. If LoadByID returns null, the
			// From and Content boxes keep their previous text.
			int templateID = int.Parse(ComboBoxUtils.Instance.GetSelectedObjectDataText(this.templateNameComboBox));
			this.template = MessageMTTemplate.LoadByID(templateID);

			if (this.template != null)
			{
				this.fromTextBox.Text = this.template.Originator.Text;
				this.contentTextBox.Text = this.template.Content.Text;
				MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToDisplayRepresentation(this.contentTextBox);
			}
		}


		/// <summary>
		/// The nested dialog edits a freshly loaded copy, so this dialog's own template refreshes
		/// only when the selection change reloads it.
		/// </summary>
		private void OnEdit()
		{
			if (this.templateNameComboBox.SelectedIndex != -1)
			{
				int templateID = int.Parse(ComboBoxUtils.Instance.GetSelectedObjectDataText(this.templateNameComboBox));
				MessageMTTemplate template = MessageMTTemplate.LoadByID(templateID);

				if (template != null)
				{
					EditMessageMTTemplateDialog changeMessageMTTemplateDialog = new EditMessageMTTemplateDialog();
					changeMessageMTTemplateDialog.EditMode = EditModeType.Edit;
					changeMessageMTTemplateDialog.Template = template;
				
					DialogResult result = changeMessageMTTemplateDialog.ShowDialog(this);

					if (result == DialogResult.OK)
					{
						// need to refresh name in combo box here

						ComboBoxObject cbo = (ComboBoxObject) this.templateNameComboBox.SelectedItem;

						if (cbo.DisplayText != changeMessageMTTemplateDialog.Template.Name)
							cbo.DisplayText = changeMessageMTTemplateDialog.Template.Name;

						// Removing and re-adding the item lets the sorted combo place the new name
						// correctly. Reselecting it raises SelectedIndexChanged, which reloads the
						// saved From and Content.
						this.templateNameComboBox.Items.Remove(cbo);
						this.templateNameComboBox.Items.Add(cbo);
						this.templateNameComboBox.SelectedItem = cbo;
					}
					changeMessageMTTemplateDialog.Dispose();
				}
			}
		}


		/// <summary>
		/// Asks for confirmation, then reloads by ID and deletes only if the template is still
		/// found. After the item is removed nothing is selected, so
		/// CheckTemplateCountAndUpdateControls selects the first remaining item, or disables the
		/// controls if none remain.
		/// </summary>
		private void OnDelete()
		{
			if (this.templateNameComboBox.SelectedIndex != -1)
			{
				DialogResult result = App.Instance.UserYesNo(this, "Are you sure you want to permanently delete this message template?");

				if (result == DialogResult.Yes)
				{
					int templateID = int.Parse(ComboBoxUtils.Instance.GetSelectedObjectDataText(this.templateNameComboBox));
					MessageMTTemplate template = MessageMTTemplate.LoadByID(templateID);
					
					if (template != null)
					{
						template.Delete();
						this.templateNameComboBox.Items.Remove(this.templateNameComboBox.SelectedItem);
						this.CheckTemplateCountAndUpdateControls();
					}
				}
			}
		}


		/// <summary>
		/// Opens a nested dialog in New mode with empty fields; setting ContentText also
		/// initialises its counters. On OK the saved template is added as a combo item and
		/// selected, which loads it into this dialog's fields.
		/// </summary>
		private void OnNew()
		{
			EditMessageMTTemplateDialog changeMessageMTTemplateDialog = new EditMessageMTTemplateDialog();
			changeMessageMTTemplateDialog.EditMode = EditModeType.New;
			changeMessageMTTemplateDialog.FromText = "";
			changeMessageMTTemplateDialog.ContentText = "";

			DialogResult result = changeMessageMTTemplateDialog.ShowDialog(this);

			if (result == DialogResult.OK)
			{
				MessageMTTemplate template = changeMessageMTTemplateDialog.Template;

				ComboBoxObject cbo = new ComboBoxObject(template.Name, template.ID.ToString());
				this.templateNameComboBox.Items.Add(cbo);
				this.templateNameComboBox.SelectedItem = cbo;

				this.CheckTemplateCountAndUpdateControls();
			}
			changeMessageMTTemplateDialog.Dispose();
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Each mode sets the same controls. Organise mode swaps OK and Cancel for Close and makes
		/// Close the accept button. Edit mode fills the fields from template. Organise and Use
		/// modes fill the list.
		/// </summary>
		private void EditMessageMTTemplateDialog_Load(object sender, System.EventArgs e)
		{
			switch(this.editMode)
			{
				case EditModeType.Organise:
					this.Text = "Organise Message Templates";

					this.organiseTemplatesLabel.Visible = true;
					this.newTemplateLabel.Visible = false;
					this.editTemplateLabel.Visible = false;
					this.useTemplateLabel.Visible = false;

					this.templateNameTextBox.Visible = false;
					this.templateNameComboBox.Visible = true;
					this.editButton.Visible = true;
					this.newButton.Visible = true;
					this.deleteButton.Visible = true;

					this.insertMergeFieldButton.Visible = false;
					this.fromTextBox.Enabled = false;
					this.contentTextBox.Enabled = false;

					this.okButton.Visible = false;
					this.cancelButton.Visible = false;
					this.closeButton.Visible = true;
					this.AcceptButton = this.closeButton;
					
					this.LoadTemplatesForSelection();
					break;

				case EditModeType.New:
					this.Text = "New Message Template";

					this.organiseTemplatesLabel.Visible = false;
					this.newTemplateLabel.Visible = true;
					this.editTemplateLabel.Visible = false;
					this.useTemplateLabel.Visible = false;
			
					this.templateNameTextBox.Visible = true;
					this.templateNameComboBox.Visible = false;
					this.editButton.Visible = false;
					this.newButton.Visible = false;
					this.deleteButton.Visible = false;

					this.insertMergeFieldButton.Visible = true;
					this.fromTextBox.Enabled = true;
					this.contentTextBox.Enabled = true;

					this.okButton.Visible = true;
					this.cancelButton.Visible = true;
					this.closeButton.Visible = false;
					this.AcceptButton = this.okButton;
				
					break;

				case EditModeType.Edit:
					this.Text = "Edit Message Template";

					this.organiseTemplatesLabel.Visible = false;
					this.newTemplateLabel.Visible = false;
					this.editTemplateLabel.Visible = true;
					this.useTemplateLabel.Visible = false;
			
					this.templateNameTextBox.Visible = true;
					this.templateNameComboBox.Visible = false;
					this.editButton.Visible = false;
					this.newButton.Visible = false;
					this.deleteButton.Visible = false;

					this.insertMergeFieldButton.Visible = true;
					this.fromTextBox.Enabled = true;
					this.contentTextBox.Enabled = true;

					this.okButton.Visible = true;
					this.cancelButton.Visible = true;
					this.closeButton.Visible = false;
					this.AcceptButton = this.okButton;
				
					this.templateNameTextBox.Text = this.template.Name;
					this.fromTextBox.Text = this.template.Originator.Text;
					this.contentTextBox.Text = this.template.Content.Text;
					MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToDisplayRepresentation(this.contentTextBox);
					this.OnContentTextChanged();
					break;

				case EditModeType.Use:
					this.Text = "Use Message Template";

					this.organiseTemplatesLabel.Visible = false;
					this.newTemplateLabel.Visible = false;
					this.editTemplateLabel.Visible = false;
					this.useTemplateLabel.Visible = true;
			
					this.templateNameTextBox.Visible = false;
					this.templateNameComboBox.Visible = true;
					this.editButton.Visible = false;
					this.newButton.Visible = false;
					this.deleteButton.Visible = false;

					this.insertMergeFieldButton.Visible = false;
					this.fromTextBox.Enabled = false;
					this.contentTextBox.Enabled = false;

					this.okButton.Visible = true;
					this.cancelButton.Visible = true;
					this.closeButton.Visible = false;
					this.AcceptButton = this.okButton;
				
					this.LoadTemplatesForSelection();
					break;
			}

			// Filling the fields above raised the TextChanged handlers, so Modified is reset to
			// show that nothing has been edited yet.
			this.Modified = false;
		}


		private void insertMergeFieldButton_Click(object sender, System.EventArgs e)
		{
			this.OnInsertMergeField();
		}


		private void contentTextBox_TextChanged(object sender, System.EventArgs e)
		{
			this.OnContentTextChanged();
		}


		private void templateNameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			this.OnTemplateNameTextChanged();
		}


		private void fromTextBox_TextChanged(object sender, System.EventArgs e)
		{
			this.OnFromTextChanged();
		}


		/// <summary>
		/// RichTextBox raises Protected when the user tries to change protected text; here it
		/// deletes the merge field through MergeFieldManager.
		/// </summary>
		private void contentTextBox_Protected(object sender, System.EventArgs e)
		{
			MergeFieldManager.Instance.DeleteMergeFieldFromRichTextBox(this.contentTextBox);
		}


		/// <summary>
		/// The OK button has no DialogResult of its own, so the dialog closes only when success is
		/// true. A failed save or a No answer keeps it open. None and Organise modes leave success
		/// false.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			bool success = false;

			switch(this.editMode)
			{
				case EditModeType.New:
				case EditModeType.Edit:
					success = this.OnSave();
					break;

				case EditModeType.Use:
					DialogResult result = App.Instance.UserYesNo(this, "Are you sure you want to use this template for your message?");

					if (result == DialogResult.Yes)
						success = true;
					else
						success = false;
					
					break;
			}

			if (success == true)
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
		}



		/// <summary>
		/// Only New and Edit modes prompt, and only when Modified is true. Answering No cancels the
		/// close. This covers the Cancel button, Escape and the title bar close box.
		/// </summary>
		private void EditMessageMTTemplateDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			switch(this.editMode)
			{
				case EditModeType.New:
				case EditModeType.Edit:
					if (this.Modified == true)
					{
						DialogResult result = App.Instance.UserYesNo(this, "Are you sure you want to leave without saving changes?");

						if (result == DialogResult.No)
						{
							e.Cancel = true;
							return;
						}
					}
					break;
			}
		}


		private void templateNameComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.OnMessageMTTemplateSelected();
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void editButton_Click(object sender, System.EventArgs e)
		{
			this.OnEdit();
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			this.OnDelete();
		}

		private void newButton_Click(object sender, System.EventArgs e)
		{
			this.OnNew();
		}

		/// <summary>
		/// Blocks new characters once the raw text length reaches SmsMaxLength, but lets Delete
		/// (127) and Backspace through. For example, at full length pressing a letter shows the
		/// warning, and e.Handled drops the key. This checks raw length, while the counters use
		/// CalculateSmsLengthFromDisplayText.
		/// </summary>
		private void contentTextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar != (char)127 &&
				e.KeyChar != Convert.ToChar(Keys.Back) &&
				this.contentTextBox.Text.Length >= App.Instance.SmsMaxLength)
			{
				App.Instance.UserWarning(this, " character count cannot exceed " + App.Instance.SmsMaxLength.ToString());
				e.Handled = true;
			}
		}

		/// <summary>
		/// Selecting all on entry means typing replaces the whole name.
		/// </summary>
		private void templateNameTextBox_Enter(object sender, System.EventArgs e)
		{
			this.templateNameTextBox.SelectAll();
		}

		/// <summary>
		/// Selecting all on entry means typing replaces the whole From text.
		/// </summary>
		private void fromTextBox_Enter(object sender, System.EventArgs e)
		{
			this.fromTextBox.SelectAll();
		}
		#endregion
	}
}
