using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Drawing;

namespace Melbevik.SmsPress {
	/// <summary>
	/// Manages fixed and custom merge fields.
	/// </summary>
	public sealed class MergeFieldManager {
		#region Static members
		/// <summary>
		/// SmsPress merge field display representation left delimiter.
		/// </summary>
		public static readonly string MergeFieldDisplayLeftDelimiter = @"{";
		/// <summary>
		/// SmsPress merge field display representation right delimiter.
		/// </summary>
		public static readonly string MergeFieldDisplayRightDelimiter = @"}";
		/// <summary>
		/// SmsPress merge field value maximum length.
		/// </summary>
		public static readonly int MergeFieldValueMaxLength = 15;
		/// <summary>
		/// Regex matching expression for SmsPress merge field display representations.
		/// </summary>	
		public static readonly string MergeFieldDisplayMatchPattern = @"\" + MergeFieldDisplayLeftDelimiter + @"MF(\d)+?\" + MergeFieldDisplayRightDelimiter;
		#endregion
		
		#region Public properties
		/// <summary>
		/// Single shared instance; Initialize must run before any other member is used, since the
		/// field lists stay null until then.
		/// </summary>
		public static MergeFieldManager Instance = new MergeFieldManager();
		public int FixedFieldCount { get { return this.fixedFields.Count; } }
		public int CustomFieldCount { get { return this.customFields.Count; } }
		#endregion
		
		#region Constructors/Destructors
		private MergeFieldManager() {}
		#endregion
		
		#region Methods
		/// <summary>
		/// Initializes the merge field manager.
		/// </summary>
		public void Initialize() {
			// Fresh lists on each call, so calling Initialize again reloads from the database
			// rather than appending duplicates.
			this.fixedFields = new ArrayList();
			this.customFields = new ArrayList();
			LoadMergeFields();
		}
		/// <summary>
		/// Returns given index's fixed field, null if out of range.
		/// </summary>
		/// <param name="index">Merge field index.</param>
		/// <returns>Merge field, null if out of range.</returns>
		public MergeField GetFixedField(int index) {
			// Out-of-range or negative indexes return null rather than throwing, so callers must
			// check for null.
			if ((this.fixedFields.Count > 0) && (index >= 0) && (index < this.fixedFields.Count)) {
				return (MergeField)this.fixedFields[index];
			} else {
				return null;
			}
		}
		/// <summary>
		/// Returns given index's custom field, null if out of range.
		/// </summary>
		/// <param name="index">Merge field index.</param>
		/// <returns>Merge field, null if out of range.</returns>
		public MergeField GetCustomField(int index) {
			if ((this.customFields.Count > 0) && (index >= 0) && (index < this.customFields.Count)) {
				return (MergeField)this.customFields[index];
			} else {
				return null;
			}
		}
		/// <summary>
		/// Sets custom field's name to the specified value.
		/// </summary>
		/// <param name="index">Merge field ID.</param>
		/// <param name="name">Name.</param>
		public void SetCustomFieldName(int index, string name) {
			MergeField mergeField = GetCustomField(index);
			// Skips the database round trip when the index is out of range or the name is
			// unchanged.
			if ((mergeField != null) && (mergeField.Name != name)) {
				string sqlText = "";
				
				OleDbConnection connection = DatabaseManager.Instance.CreateOleDbConnection();
				OleDbCommand command = new OleDbCommand();
				command.Connection = connection;
				connection.Open();
				
				sqlText += "UPDATE T_CONTACT_MERGE_FIELD SET ";
				sqlText += "NAME = @Name ";
				sqlText += "WHERE ID = @ID";
				command.CommandText = sqlText;
				command.CommandType = System.Data.CommandType.Text;
				// The parameter size caps the stored name at MergeFieldValueMaxLength (15)
				// characters.
				command.Parameters.Add(new OleDbParameter("@Name", OleDbType.VarWChar, MergeFieldManager.MergeFieldValueMaxLength)); command.Parameters["@Name"].Value = name;
				command.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer)); command.Parameters["@ID"].Value = mergeField.ID;
				// OLE DB binds parameters by position, not by name, so they must be added in the
				// order they appear in the SQL text.
				command.ExecuteNonQuery();
				
				connection.Close();
	
				// The in-memory name changes only after the UPDATE succeeds, so a failed write
				// leaves the cached field matching the database.
				mergeField.Name = name;
			}			
		}
		/// <summary>
		/// Load merge fields from the database.
		/// </summary>
		private void LoadMergeFields() {
			this.fixedFields.Clear();
			this.customFields.Clear();
			OleDbConnection connection = DatabaseManager.Instance.CreateOleDbConnection();
			connection.Open();
			// Ordering by ID keeps both lists in ID order, and that order is the one used for
			// combo boxes and for every conversion pass.
			string sqlText = "SELECT * FROM T_CONTACT_MERGE_FIELD ORDER BY ID ASC";
			OleDbCommand command = new OleDbCommand(sqlText, connection);
			command.CommandType = System.Data.CommandType.Text;
			OleDbDataReader dataReader = command.ExecuteReader();
			while (dataReader.Read() == true) {
				MergeField mergeField = new MergeField(dataReader);
				// Each row goes into exactly one list, so an index passed to GetCustomField counts
				// only custom rows.
				if (mergeField.IsCustom == true) {
					this.customFields.Add(mergeField);
				} else {
					this.fixedFields.Add(mergeField);
				}
			}
			dataReader.Close();
			connection.Close();
		}
		/// <summary>
		/// Adds merge fields to a supplied combo box.
		/// </summary>
		/// <param name="comboBox">Combo box.</param>
		public void AddMergeFieldsToComboBox(ComboBox comboBox) {
			comboBox.BeginUpdate();
			foreach (MergeField mergeField in this.fixedFields) {
				mergeField.AddToComboBox(comboBox);
			}
			foreach (MergeField mergeField in this.customFields) {
				mergeField.AddToComboBox(comboBox);
			}
			// Selects the first entry only when at least one field was added; an empty combo box
			// is left with no selection.
			if (comboBox.Items.Count > 0) {
				comboBox.SelectedIndex = 0;
			}
			comboBox.EndUpdate();
		}		
		/// <summary>
		/// Inserts the specified merge field at the current position in a specified rich text buffer.
		/// </summary>
		/// <param name="textBox">Rich text buffer at which to perform the insert operation.</param>
		/// <param name="mergeField">Merge field.</param>
		public void InsertMergeFieldIntoRichTextBox(RichTextBox textBox, MergeField mergeField) {
			textBox.SuspendLayout();
			textBox.Select();
			int startPos = textBox.SelectionStart;
			string displayRepresentation = mergeField.DisplayRepresentation;
			int displayRepresentationLength = displayRepresentation.Length;
			int newStartPos = startPos;

			// Check if content length exceeds maximum
			if (textBox.Text.Trim().Length + displayRepresentationLength > App.Instance.SmsMaxLength) {
				App.Instance.UserWarning(null, " character count cannot exceed " + App.Instance.SmsMaxLength);
				textBox.ResumeLayout();
				return;
			}
			
			// Perform insert and set formatting
			textBox.SelectedText = displayRepresentation;
			// newStartPos equals startPos here, so the newly inserted token is reselected for
			// formatting.
			textBox.SelectionStart = newStartPos; textBox.SelectionLength = displayRepresentationLength;
			Font f = textBox.SelectionFont;
			FontStyle fs = GetMergeFieldDisplayFontStyle();			
			textBox.SelectionFont = new Font(f.FontFamily, f.Size, fs);
			textBox.SelectionColor = GetMergeFieldDisplayFontColor();			
			// Protection makes the token behave as one unit in the editor;
			// DeleteMergeFieldFromRichTextBox relies on this flag to find it.
			textBox.SelectionProtected = true;			

			// Set cursor to new position
			textBox.SelectionStart = startPos + displayRepresentationLength; textBox.SelectionLength = 0;

			textBox.ResumeLayout();
		}
		/// <summary>
		/// Deletes merge field at current position.
		/// </summary>
		/// <param name="textBox">Rich text buffer.</param>
		public void DeleteMergeFieldFromRichTextBox(RichTextBox textBox) {
			try {
				textBox.SuspendLayout();

				// Collapsing the selection first means SelectionProtected below reflects the caret
				// position only.
				textBox.SelectionLength = 0;
				int selStart = textBox.SelectionStart;
				string contents = textBox.Text;
				bool caretBeforeMergeField = false;
				bool caretAfterMergeField = false;

				if (selStart < contents.Length) {
					if (contents.Substring(selStart, 1) == MergeFieldManager.MergeFieldDisplayLeftDelimiter) {
						caretBeforeMergeField = true;
					}
				}
				if (caretBeforeMergeField == false && selStart > 0) {
					if (contents.Substring(selStart-1, 1) == MergeFieldManager.MergeFieldDisplayRightDelimiter) {
						caretAfterMergeField = true;
					}
				}
				
				// Plain text is never touched: a deletion happens only beside a delimiter or
				// inside protected text.
				if (caretAfterMergeField || caretBeforeMergeField || textBox.SelectionProtected) {
					// Locate merge field
					int i;
					int mergeFieldStartPos;
					if (caretBeforeMergeField == true) {
						mergeFieldStartPos = selStart;
					} else {					
						// Scans left for "{". If none is found, i ends at -1 and the failing
						// selection is absorbed by the catch below.
						for (i = System.Math.Min(selStart, contents.Length - 1); i >= 0 && contents.Substring(i, 1) != MergeFieldManager.MergeFieldDisplayLeftDelimiter; i--) {}
						mergeFieldStartPos = i;
					}
					int mergeFieldEndPos;
					if (caretAfterMergeField == true) {
						mergeFieldEndPos = selStart - 1;
					} else {
						// Scans right for "}". If none is found, i ends at the text length, one
						// past the last character.
						for (i = selStart; i <= contents.Length - 1 && contents.Substring(i, 1) != MergeFieldManager.MergeFieldDisplayRightDelimiter; i++) {}
						mergeFieldEndPos = i;
					}
					// Inclusive span. For example, "{MF3}" from 10 to 14 has length 14 - 10 + 1 =
					// 5.
					int mergeFieldLength = mergeFieldEndPos - mergeFieldStartPos + 1;

					// Delete merge field
					textBox.SelectionStart = mergeFieldStartPos;
					textBox.SelectionLength = mergeFieldLength;
					// Protection has to be cleared before the selected text can be replaced.
					textBox.SelectionProtected = false;
					// Restores the default font and colour so text typed at this spot is not bold
					// and blue.
					textBox.SelectionFont = textBox.Font;
					textBox.SelectionColor = textBox.ForeColor;
					textBox.SelectedText = "";
				}
				// Layout resumes whether or not a field was deleted.
				textBox.ResumeLayout();
			} catch (Exception) {
			}
		}
		/// <summary>
		/// Converts a supplied rich text buffer's merge fields to their display representations.
		/// </summary>
		/// <param name="textBox">Rich text buffer.</param>
		public void ConvertRichTextBoxMergeFieldsToDisplayRepresentation(RichTextBox textBox) {
			textBox.SuspendLayout();

			foreach (MergeField mergeField in this.fixedFields) {
				ConvertRichTextBoxMergeFieldToDisplayRepresentation(mergeField, textBox);
			}
			foreach (MergeField mergeField in this.customFields) {
				ConvertRichTextBoxMergeFieldToDisplayRepresentation(mergeField, textBox);
			}
			
			textBox.ResumeLayout();
		}
		/// <summary>
		/// Converts a supplied merge field of a supplied rich text buffer to its display representation.
		/// </summary>
		/// <param name="field">Merge Field.</param>
		/// <param name="textBox">Rich text buffer.</param>
		private void ConvertRichTextBoxMergeFieldToDisplayRepresentation(MergeField field, RichTextBox textBox) {
			string text = textBox.Text;
			// Text is re-read after each replacement, because the display and storage forms can
			// differ in length and that shifts later indexes.
			int curIndex = text.IndexOf(field.StorageRepresentation);

			while (curIndex >= 0) {
				textBox.SelectionStart = curIndex; textBox.SelectionLength = field.StorageRepresentation.Length;
				textBox.SelectedText = field.DisplayRepresentation;
				text = textBox.Text;
				textBox.SelectionStart = curIndex; textBox.SelectionLength = field.DisplayRepresentation.Length;
				Font f = textBox.SelectionFont;
				FontStyle fs = GetMergeFieldDisplayFontStyle();			
			    textBox.SelectionFont = new Font(f.FontFamily, f.Size, fs);
				textBox.SelectionColor = GetMergeFieldDisplayFontColor();			
				textBox.SelectionProtected = true;			
			
				// Searches from the start again each time; the loop ends only when no storage form
				// remains.
				curIndex = text.IndexOf(field.StorageRepresentation);
			}
		}
		/// <summary>
		/// Converts a supplied rich text buffer's merge fields to their storage representations.
		/// </summary>
		/// <param name="textBox">Rich text buffer.</param>
		public string ConvertRichTextBoxMergeFieldsToStorageRepresentation(RichTextBox textBox) {
			// Works on a copy of the plain text, so the box itself and its formatting stay
			// unchanged.
			string text = textBox.Text;

			foreach (MergeField mergeField in this.fixedFields) {
				ConvertTextMergeFieldToStorageRepresentation(mergeField, ref text);
			}
			foreach (MergeField mergeField in this.customFields) {
				ConvertTextMergeFieldToStorageRepresentation(mergeField, ref text);
			}
			return text;
		}
		/// <summary>
		/// Converts a supplied merge field of a supplied text string to its storage representation.
		/// </summary>
		/// <param name="field">Merge Field.</param>
		/// <param name="text">Text in which to perform the conversion.</param>
		private void ConvertTextMergeFieldToStorageRepresentation(MergeField field, ref string text) {
			text = text.Replace(field.DisplayRepresentation, field.StorageRepresentation);						
		}
		/// <summary>
		/// Converts a supplied text string's merge fields to their recipient merge field values.
		/// </summary>
		/// <param name="recipient">Contact recipient.</param>
		/// <param name="text">Text in which to perform the conversion.</param>
		public void ConvertTextMergeFieldsToRecipientMergeFieldValues(ContactRecipient recipient, ref string text) {
			foreach (MergeField mergeField in this.fixedFields) {
				ConvertTextMergeFieldToRecipientMergeFieldValue(mergeField, recipient, ref text);
			}
			foreach (MergeField mergeField in this.customFields) {
				ConvertTextMergeFieldToRecipientMergeFieldValue(mergeField, recipient, ref text);
			}
		}
		/// <summary>
		/// Converts a supplied merge field of a supplied text string to its value for a supplied contact recipient.
		/// </summary>		
		/// <param name="field">Merge Field.</param>
		/// <param name="recipient">Contact recipient.</param>
		/// <param name="text">Text in which to perform the conversion.</param>
		private void ConvertTextMergeFieldToRecipientMergeFieldValue(MergeField field, ContactRecipient recipient, ref string text) {
			string mergeFieldValue;
			// Values are chosen by database ID: IDs 1 to 5 are the recipient's custom fields, 6 to
			// 11 are the fixed contact details, and any other ID is replaced with an empty string.
			switch (field.ID) {
				case 1:
					mergeFieldValue = recipient.CustomField1;
					break;
				case 2:
					mergeFieldValue = recipient.CustomField2;
					break;
				case 3:
					mergeFieldValue = recipient.CustomField3;
					break;
				case 4:
					mergeFieldValue = recipient.CustomField4;
					break;
				case 5:
					mergeFieldValue = recipient.CustomField5;
					break;
				case 6:
					mergeFieldValue = recipient.FirstName;
					break;
				case 7:
					mergeFieldValue = recipient.LastName;
					break;
				case 8:
					mergeFieldValue = recipient.NickName;
					break;
				case 9:
					mergeFieldValue = recipient.Msisdn.Text;
					break;
				case 10:
					mergeFieldValue = recipient.Email;
					break;
				case 11:
					mergeFieldValue = recipient.Company;
					break;
				default:
					mergeFieldValue = "";
					break;
			}
			// Every occurrence of the token is replaced; a null value for a recipient field is
			// passed through to Replace unchanged.
			text = text.Replace(field.StorageRepresentation, mergeFieldValue);						
		}
		/// <summary>
		/// Strips merge fields from a specified text string.
		/// </summary>
		/// <param name="text">Text from which to strip merge fields.</param>
		public string StripMergeFieldsFromText(string text) {
			string returnText = text;
			foreach (MergeField mergeField in this.fixedFields) {
				returnText = StripMergeFieldFromText(mergeField, returnText);
			}
			foreach (MergeField mergeField in this.customFields) {
				returnText = StripMergeFieldFromText(mergeField, returnText);
			}
			return returnText;
		}
		/// <summary>
		/// Strips a specified merge fields from a specified text string.
		/// </summary>
		/// <param name="text">Text from which to strip merge fields.</param>
		public string StripMergeFieldFromText(MergeField field, string text) {
			string returnText = text;
			// Removes display forms only; storage forms are left in the text.
			returnText = returnText.Replace(field.DisplayRepresentation, "");
			return returnText;
		}
		/// <summary>
		/// Returns merge field display font style.
		/// </summary>
		/// <returns>Font style.</returns>
		private FontStyle GetMergeFieldDisplayFontStyle() {
			return FontStyle.Bold;
		}
		/// <summary>
		/// Returns merge field display color.
		/// </summary>
		/// <returns>Merge field display color.</returns>
		private Color GetMergeFieldDisplayFontColor() {
			return Color.Blue;
		}
		#endregion

		#region Variables
		private ArrayList fixedFields;
		private ArrayList customFields;
		#endregion
	}
}
