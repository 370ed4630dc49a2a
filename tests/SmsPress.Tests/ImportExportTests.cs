/*
 * Runs the address book's import wizard on a small generated file, checks the contacts and group
 * memberships it leaves in the database, and exports them back out. Each test starts the
 * application, saves one contact whose number is repeated in the file, and opens the address book;
 * Dispose closes it. Import writes the file with the chosen delimiter, steps through every wizard
 * page by calling its handlers in order, and returns the rows the wizard marked in error. The
 * tests check those rows alongside SQL reads made through Names.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Melbevik.SmsPress;
using Xunit;

namespace SmsPress.Tests
{
	[Collection("Database")]
	public class ImportExportTests : IDisposable
	{
		private readonly SmsPressForm main = TestDatabase.Start();
		private readonly frmAddressBook book;
		private readonly string file = Path.Combine(TestDatabase.Folder, "contacts.csv");

		public ImportExportTests()
		{
			// This contact's number reappears in the file's fourth line, so every import meets one
			// duplicate.
			ContactRecipient ann = new ContactRecipient();
			ann.FirstName = "Ann";
			ann.LastName = "Lee";
			ann.Msisdn = new Msisdn("447700900001");
			ann.Save();
			book = TestDatabase.OpenAddressBook(main);
		}

		public void Dispose()
		{
			book.Close();
		}

		/// <summary>
		/// File > Import... in the address book, through every step of the wizard; the delimiter is
		/// Comma or typed as Other, and the groups are a new one or taken from the file's Groups
		/// column. A remap, when given, is made after going back from the check to the mapping.
		/// Returns the rows the wizard marked as in error.
		/// </summary>
		private ArrayList Import(string delimiter, string groups, string duplicates, Action<Form> remap = null)
		{
			// The third line has letters in its mobile, and the fourth has a quote in its last
			// name and two groups joined by |; every comma becomes the delimiter, so no field may
			// hold one.
			File.WriteAllLines(file, new[] {
				"First Name,Last Name,Mobile Number,Groups",
				"Carl,Ash,447700900011,Friends",
				"Dan,Bad,44770abcde,Friends",
				"Eve,O\"Hara,447700900001,Friends|Night Shift Workers",
				"Fay,Ok,447700900012,Night Shift Workers" }.Select(line => line.Replace(",", delimiter)));
			ArrayList errorRows = null;
			Ui.WhileShown(() => Ui.Call(book, "menuItem13_Click"), form =>
			{
				Ui.Answering(new[] { "Yes", "OK" }, () =>
				{
					Ui.Field<TextBox>(form, "tbFilePath").Text = file;
					if (delimiter != ",")
					{
						Ui.Field<RadioButton>(form, "rbOther").PerformClick();
						Ui.Field<TextBox>(form, "tbDelimiter").Text = delimiter;
					}
					// Three Next calls reach the groups page, where the group choice is a radio
					// button picked by its field name.
					Ui.Call(form, "btnNext_Click");
					Ui.Call(form, "btnNext_Click");
					Ui.Call(form, "btnNext_Click");
					Ui.Field<RadioButton>(form, groups).Checked = true;
					Ui.Field<TextBox>(form, "tbGroup").Text = "Imported";
					Ui.Field<ComboBox>(form, "lstFileGroup").SelectedItem = "Groups";
					Ui.Call(form, "btnNext_Click");
					// Going back twice returns from the check page to the mapping, and two Next
					// calls come back to the check.
					if (remap != null)
					{
						Ui.Call(form, "btnBack_Click");
						Ui.Call(form, "btnBack_Click");
						remap(form);
						Ui.Call(form, "btnNext_Click");
						Ui.Call(form, "btnNext_Click");
					}
					// The error rows are copied before the last Next, which finishes the wizard.
					errorRows = new ArrayList(Ui.Field<ArrayList>(form, "ErrorRows"));
					Ui.Field<RadioButton>(form, duplicates).Checked = true;
					Ui.Call(form, "btnNext_Click");
				});
				return true;
			});
			return errorRows;
		}

		private static string[] Names(string where, params object[] values)
		{
			// The filter is appended to the SQL text while its values are bound to the ? markers;
			// first names come back sorted and joined with commas, and are then split into an
			// array.
			string names = (string)TestDatabase.Scalar(
				"SELECT group_concat(First_Name, ',') FROM (SELECT First_Name FROM T_CONTACT WHERE Deleted = 0 " + where + " ORDER BY First_Name)", values);
			return names.Split(',');
		}

		private static string[] GroupMembers(string group)
		{
			return Names("AND ID IN (SELECT Contact_Id FROM T_GroupContacts gc JOIN T_Group g ON g.Group_Id = gc.Group_Id WHERE g.GroupName = ?)", group);
		}

		[Fact]
		public void ImportMarksAndSkipsTheInvalidRowIgnoresTheDuplicateAndFillsTheNewGroup()
		{
			ArrayList errorRows = Import(",", "rbNewGroup", "rbIgnore");

			Assert.Equal(new[] { "1|0", "2|1" }, errorRows.Cast<string>().OrderBy(row => row).ToArray());
			// The row with letters is skipped and the duplicate ignored, so the saved contact
			// keeps its name and only the two valid new rows are added.
			Assert.Equal(new[] { "Ann", "Carl", "Fay" }, Names(""));
			Assert.Equal(new[] { "Carl", "Fay" }, GroupMembers("Imported"));
		}

		[Fact]
		public void ImportOfAFileWithAnotherDelimiterUpdatesTheDuplicateAndTakesTheGroupsFromAColumn()
		{
			Import(":", "rbPickGroup", "rbUpdate");

			// Updating the duplicate rewrites the saved contact's row with the file's values, so
			// its old first name disappears.
			Assert.Equal(new[] { "Carl", "Eve", "Fay" }, Names(""));
			Assert.Equal("O\"Hara", TestDatabase.Scalar("SELECT Last_Name FROM T_CONTACT WHERE MSISDN = ?", "447700900001"));
			Assert.Equal(new[] { "Carl", "Eve" }, GroupMembers("Friends"));
			Assert.Equal(new[] { "Eve", "Fay" }, GroupMembers("Night Shift Workers"));
		}

		[Fact]
		public void ImportTakesTheMappingAsChangedAfterGoingBack()
		{
			// Cell [2, 3] of the mapping grid is set to the file's Last Name column; the assertion
			// shows that this column then fills Nick_Name.
			Import(",", "rbNewGroup", "rbIgnore", form => Ui.Field<DataGrid>(form, "dataGridFields")[2, 3] = "Last Name");

			Assert.Equal("Ash", TestDatabase.Scalar("SELECT Nick_Name FROM T_CONTACT WHERE First_Name = ?", "Carl"));
		}

		[Fact]
		public void GroupLookupOnOneObjectAnswersEachWholeNameAfresh()
		{
			DistributionRecipient groups = new DistributionRecipient();
			// The same object is asked twice; a match on one name must not make the other name
			// count as found.
			Assert.True(groups.IsGroupExist("General Contacts"));
			Assert.False(groups.IsGroupExist("Night Shift Workers"));
		}

		[Fact]
		public void ExportWritesTheChosenFieldsOfEachContactOnOneLineWithAllItsGroups()
		{
			Import(":", "rbPickGroup", "rbUpdate");
			// The import file is removed so the export writes a new one in its place.
			File.Delete(file);

			Ui.WhileShown(() => Ui.Call(book, "menuItem14_Click"), form =>
			{
				Ui.Field<TextBox>(form, "tbFilePath").Text = file;
				CheckedListBox fields = Ui.Field<CheckedListBox>(form, "lstCbFieldName");
				foreach (string field in new[] { "First Name", "Last Name", "Mobile No", "Group Name" })
				{
					fields.SetItemChecked(fields.Items.IndexOf(field), true);
				}
				Ui.Answering("OK", () =>
				{
					Ui.Call(form, "btnNext_Click");
					Ui.Call(form, "btnNext_Click");
				});
				return true;
			});

			// The header uses database column names, and each contact's groups are joined by | on
			// its single line.
			Assert.Equal(new[] {
				"First_Name,Last_Name,msisdn,GroupName",
				"Eve,O\"Hara,447700900001,Friends|Night Shift Workers",
				"Carl,Ash,447700900011,Friends",
				"Fay,Ok,447700900012,Night Shift Workers" }, File.ReadAllLines(file));
		}
	}
}
