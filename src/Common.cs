using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Helpers shared by the address book, find, contact, group, import and export forms.
	/// </summary>
	public sealed class Common
	{
		// The contact fields in the order of the import and export wizards' rows 0 to 10. Rows 6 to
		// 10 are the custom fields, whose display names are the merge fields' names.
		private static readonly string[] DatabaseFieldNames = {
			"First_Name", "Last_Name", "Nick_Name", "Email", "msisdn", "company",
			"custom_field_1", "custom_field_2", "custom_field_3", "custom_field_4", "custom_field_5" };

		private static readonly string[] FieldDisplayNames = {
			"First Name", "Last Name", "Nick Name", "Email Address", "Mobile Number", "Company" };

		private Common()
		{
		}

		/// <summary>
		/// Sets the view by name: "small", "large", "list" or "detail".
		/// </summary>
		public static void ChangeListView(ListView listView, string view)
		{
			switch (view)
			{
				case "small":
					listView.View = View.SmallIcon;
					break;
				case "large":
					listView.View = View.LargeIcon;
					break;
				case "list":
					listView.View = View.List;
					break;
				case "detail":
					listView.View = View.Details;
					break;
			}
		}

		/// <summary>
		/// Binds the groups that are not deleted, the whole address book (group 1) first.
		/// </summary>
		public static void FillListBox(ComboBox comboBox)
		{
			new FindManager().FillListBox(comboBox);
		}

		public static string GetDatabaseFieldName(int fieldIndex)
		{
			return DatabaseFieldNames[fieldIndex];
		}

		/// <summary>
		/// The field row whose database or display name is the given column header, else -1.
		/// </summary>
		public static int IsFieldName(string columnName)
		{
			string name = columnName.Trim();
			for (int i = 0; i < DatabaseFieldNames.Length; i++)
			{
				string displayName = (i < FieldDisplayNames.Length) ?
					FieldDisplayNames[i] : MergeFieldManager.Instance.GetCustomField(i - FieldDisplayNames.Length).Name.Trim();
				if (string.Compare(name, DatabaseFieldNames[i], true) == 0 || string.Compare(name, displayName, true) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		public static bool IsValidEmail(string email)
		{
			return Regex.IsMatch(email, @"^[\w.+'-]+@[\w-]+(\.[\w-]+)+$");
		}

		public static void ShowGroupForm()
		{
			new frmGroupDetails().ShowDialog();
		}

		public static void ShowContactForm()
		{
			new frmContactDetails().ShowDialog();
		}

		public static void ShowPropertyForm()
		{
			ShowContactForm();
		}

		public static void ShowSearchForm()
		{
			new frmFind().ShowDialog();
		}

		public static void DoSendSMS()
		{
			new EditMessageForm().ShowDialog();
		}

		/// <summary>
		/// Copy, paste and delete act on the control that has the focus.
		/// </summary>
		public static void DoCopy()
		{
			SendKeys.Send("^c");
		}

		public static void DoPaste()
		{
			SendKeys.Send("^v");
		}

		public static void DoDelete()
		{
			SendKeys.Send("{DEL}");
		}
	}
}
