/*
 * Wraps one merge-field row and derives two strings from it: the display form (delimiter + name +
 * delimiter) and the storage form (delimiter + "MF" + id + delimiter). Both forms use the display
 * delimiters. A single combo-box item per field is created lazily and reused across combo boxes,
 * and it shows the field's current name.
 */
using System.Data.OleDb;
using System.Windows.Forms;
using Melbevik.SmsPress;

namespace Melbevik.SmsPress
{
	public class MergeField
	{
		// Fields

		private int id;
		private string name;
		private string displayRepresentation;
		private string storageRepresentation;
		private bool isCustom;
		private MergeFieldComboBoxItem comboBoxItem;

		// Properties

		public int ID
		{
			get{return this.id;}
		}
		public string Name
		{
			get{return this.name;}
			// Renaming rebuilds only the display form; the storage form depends on the id alone
			// and does not change.
			set
			{
				this.name = value;
				this.InitializeDisplayRepresentation();
			}
		}
		public string DisplayRepresentation
		{
			get{return this.displayRepresentation;}
		}
		public string StorageRepresentation
		{
			get{return this.storageRepresentation;}
		}
		public bool IsCustom
		{
			get{return this.isCustom;}
		}

		// Constructor

		public MergeField(OleDbDataReader	dataReader)
		{
			// The reader's row must hold the id as an int in column 0, the name as a string in
			// column 1 and the custom flag as a boolean in column 2.
			this.id = dataReader.GetInt32(0);
			this.name = dataReader.GetString(1);
			this.isCustom = dataReader.GetBoolean(2);
			this.InitializeDisplayRepresentation();
			this.InitializeStorageRepresentation();
		}
		private void	InitializeDisplayRepresentation()
		{
			this.displayRepresentation = MergeFieldManager.MergeFieldDisplayLeftDelimiter + this.name + MergeFieldManager.MergeFieldDisplayRightDelimiter;
		}
		private void	InitializeStorageRepresentation()
		{
			// For id 7, this produces the left delimiter, then "MF7", then the right delimiter.
			this.storageRepresentation = MergeFieldManager.MergeFieldDisplayLeftDelimiter + "MF" + this.id.ToString() + MergeFieldManager.MergeFieldDisplayRightDelimiter;
		}
		/// <summary>
		/// Every combo box receives the same item object, so a rename shows up wherever that item
		/// is listed.
		/// </summary>
		public void AddToComboBox(ComboBox comboBox)
		{
			if (this.comboBoxItem == null)
			{
				this.comboBoxItem = new MergeFieldComboBoxItem(this);
			}
			comboBox.Items.Add(this.comboBoxItem);
		}
	}
	public class MergeFieldComboBoxItem
	{
		// Fields

		private MergeField mergeField;

		// Properties

		public MergeField MergeField
		{
			get{return this.mergeField;}
		}

		// Constructor

		public MergeFieldComboBoxItem(MergeField mergeField)
		{
			this.mergeField = mergeField;
		}

		// Instance methods
		public override string ToString()
		{
			return this.mergeField.Name;
		}
	}
}
