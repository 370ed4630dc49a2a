/*
 * Drives the address book window of a freshly started application through its private handlers,
 * filling each dialog while it is open and checking both the lists on screen and the rows in the
 * test database. Each test gets a new main form and opens the book in the constructor, and Dispose
 * closes it. Controls and handlers are reached by their field and method names through Ui, so
 * renaming a designer field or handler breaks these tests. Contacts and groups are made through
 * the same dialogs a user would use, so later steps read what earlier ones wrote.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Melbevik.SmsPress;
using Xunit;

namespace SmsPress.Tests
{
	/// <summary>
	/// Sharing the Database collection keeps these tests from running in parallel with the other
	/// classes that use the same test database.
	/// </summary>
	[Collection("Database")]
	public class AddressBookTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so the started main form exists when
		/// the address book is opened from it.
		/// </summary>
		private readonly SmsPressForm main = TestDatabase.Start();
		private readonly frmAddressBook book;

		public AddressBookTests()
		{
			book = TestDatabase.OpenAddressBook(main);
		}

		public void Dispose()
		{
			book.Close();
		}

		private ListView Contacts
		{
			get { return Ui.Field<ListView>(book, "recipientsListView"); }
		}

		private TreeView Groups
		{
			get { return Ui.Field<TreeView>(book, "treeView1"); }
		}

		/// <summary>
		/// Item texts are sorted so that assertions do not depend on the order the list shows them
		/// in.
		/// </summary>
		private static string[] Texts(ListView list)
		{
			return list.Items.Cast<ListViewItem>().Select(item => item.Text).OrderBy(text => text).ToArray();
		}

		private static void Fill(frmContactDetails form, string firstName, string lastName, string mobile, string email)
		{
			Ui.Field<TextBox>(form, "tbFirstName").Text = firstName;
			Ui.Field<TextBox>(form, "tbLastName").Text = lastName;
			Ui.Field<TextBox>(form, "tbMobile").Text = mobile;
			Ui.Field<TextBox>(form, "tbEmail").Text = email;
		}

		/// <summary>
		/// New Contact in the address book, with the contact form filled in and OK pressed.
		/// </summary>
		private void AddContact(string firstName, string lastName, string mobile, string email = "")
		{
			// The dialog opened by OnNewContact is filled and confirmed from inside the callback,
			// while it is still shown.
			Ui.WhileShown(() => Ui.Call(book, "OnNewContact"), form =>
			{
				Fill((frmContactDetails)form, firstName, lastName, mobile, email);
				Ui.Call(form, "btnOK_Click");
				return true;
			});
		}

		/// <summary>
		/// Every item is set, so an item that was selected before but is not named ends up
		/// unselected; a name must match an item's whole text.
		/// </summary>
		private void Select(ListView list, params string[] texts)
		{
			foreach (ListViewItem item in list.Items)
			{
				item.Selected = texts.Contains(item.Text);
			}
		}

		/// <summary>
		/// File > New Group, with the members picked from the results and OK pressed.
		/// </summary>
		private void NewGroup(string name, params string[] members)
		{
			Ui.WhileShown(() => Ui.Call(book, "menuItem7_Click"), form =>
			{
				Select(Ui.Field<ListView>(form, "lstResults"), members);
				// The picked results are moved to the member list before the name is typed and the
				// form is confirmed, with any prompts answered Yes and then OK.
				Ui.Call(form, "btnTo_Click");
				Ui.Field<TextBox>(form, "tbGroup").Text = name;
				Ui.Answering(new[] { "Yes", "OK" }, () => Ui.Call(form, "button1_Click"));
				return true;
			});
		}

		private TreeNode Group(string name)
		{
			// Only the root's direct children are searched; Single throws when no group, or more
			// than one, has the name.
			return Groups.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text == name);
		}

		[Fact]
		public void ContactIsAddedWithItsInternationalNumberEditedAndDeleted()
		{
			AddContact("John", "Smith", "07700900123", "john.smith@example-company.co.uk");
			Assert.Equal(new[] { "John Smith" }, Texts(Contacts));
			// The third column shows the number in international form: the leading 0 of
			// 07700900123 is replaced by 44, giving 447700900123.
			Assert.Equal("447700900123", Contacts.Items[0].SubItems[2].Text);
			Assert.Equal("john.smith@example-company.co.uk", TestDatabase.Scalar("SELECT Email FROM T_CONTACT"));

			Select(Contacts, "John Smith");
			Ui.WhileShown(() => Ui.Call(book, "Edit_Contact"), form =>
			{
				Ui.Field<TextBox>(form, "tbFirstName").Text = "Jon";
				Ui.Call(form, "btnOK_Click");
				return true;
			});
			Assert.Equal(new[] { "Jon Smith" }, Texts(Contacts));

			Select(Contacts, "Jon Smith");
			Ui.Answering("Yes", () => Ui.Call(book, "OnDelete"));
			Assert.Empty(Contacts.Items);
			// Deleting only flags the row, so it is the count of rows with Deleted = 0 that drops
			// to zero.
			Assert.Equal(0L, Convert.ToInt64(TestDatabase.Scalar("SELECT COUNT(*) FROM T_CONTACT WHERE Deleted = 0")));
		}

		[Fact]
		public void ContactFormRefusesAnInvalidEmailAndALetterMobileWithTheCodesMessages()
		{
			// The form is built without being shown; btnOK_Click refuses the bad e-mail and then
			// the bad mobile, and leaves DialogResult at None, so the form would stay open.
			frmContactDetails form = new frmContactDetails();
			Fill(form, "John", "Smith", "07700900123", "john@");
			Assert.Equal(new[] { "Please enter valid Email Address." }, Ui.Answering("OK", () => Ui.Call(form, "btnOK_Click")));

			Fill(form, "John", "Smith", "07700abc", "");
			Assert.Equal(new[] { "Please enter valid Mobile number." }, Ui.Answering("OK", () => Ui.Call(form, "btnOK_Click")));
			Assert.Equal(DialogResult.None, form.DialogResult);
		}

		[Fact]
		public void GroupOfTwoIsShownRenamedTrimmedAndDeletedKeepingItsContacts()
		{
			// The new name holds quotes and spaces, so this checks that such text is stored and
			// read back intact.
			const string Renamed = "Team \"A\" Morning Customers";
			AddContact("Ann", "Lee", "07700900001");
			AddContact("Bob", "Ray", "07700900002");

			NewGroup("Team", "Ann Lee", "Bob Ray");
			Groups.SelectedNode = Group("Team");
			// Selecting a group node lists its members in the contacts list.
			Assert.Equal(new[] { "Ann Lee", "Bob Ray" }, Texts(Contacts));

			Groups.Focus();
			Ui.WhileShown(() => Ui.Call(book, "Edit_Group"), form =>
			{
				ListView members = Ui.Field<ListView>(form, "lstSelected");
				// The member row is matched on part of its text, and that whole text is then
				// passed to Select, which needs an exact match.
				Select(members, members.Items.Cast<ListViewItem>().Single(item => item.Text.Contains("Bob")).Text);
				Ui.Call(form, "btnRemove_Click");
				Ui.Field<TextBox>(form, "tbGroup").Text = Renamed;
				Ui.Answering("OK", () => Ui.Call(form, "button1_Click"));
				return true;
			});
			// The address book must still be open after the group editor closes.
			Assert.True(book.Visible);
			Groups.SelectedNode = Group(Renamed);
			Assert.Equal(new[] { "Ann Lee" }, Texts(Contacts));

			// A right-click on the group, Delete in its menu and Yes, then the button comes up.
			TreeNode group = Groups.SelectedNode;
			// The root is selected first, so the group that gets deleted is the one under the
			// right-click, two pixels inside its bounds, and not the selected node.
			Groups.SelectedNode = Groups.Nodes[0];
			MouseEventArgs rightClick = new MouseEventArgs(MouseButtons.Right, 1, group.Bounds.X + 2, group.Bounds.Y + 2, 0);
			Ui.Call(Groups, "OnMouseDown", rightClick);
			Ui.Answering(new[] { "Yes", "OK" }, () => Ui.Call(book, "menuItem46_Click"));
			Ui.Call(Groups, "OnMouseUp", rightClick);
			Assert.DoesNotContain(Groups.Nodes[0].Nodes.Cast<TreeNode>(), node => node.Text == Renamed);
			// Deleting the group leaves both of its contacts undeleted.
			Assert.Equal(2L, Convert.ToInt64(TestDatabase.Scalar("SELECT COUNT(*) FROM T_CONTACT WHERE Deleted = 0")));
		}

		[Fact]
		public void SubGroupRowIsEditedThenDeletedFromItsParentsList()
		{
			AddContact("Ann", "Lee", "07700900001");
			NewGroup("Team", "Ann Lee");
			// An existing group is picked from the results like a contact, which makes it a member
			// of the new group.
			NewGroup("Club", "Team");
			Groups.SelectedNode = Group("Club");
			Assert.Equal(new[] { "Team" }, Texts(Contacts));

			Select(Contacts, "Team");
			// Editing a group row in the list opens the group editor with that group's own
			// members.
			Ui.WhileShown(() => Ui.Call(book, "Edit_Contact"), form =>
			{
				Assert.Equal(new[] { "Ann Lee" }, Texts(Ui.Field<ListView>(form, "lstSelected")));
				Ui.Answering("OK", () => Ui.Call(form, "button1_Click"));
				return true;
			});
			Select(Contacts, "Team");
			Ui.Answering("Yes", () => Ui.Call(book, "DoDelete"));
			// Deleting the sub-group from its parent's list flags the group itself as deleted.
			Assert.Equal(1L, Convert.ToInt64(TestDatabase.Scalar("SELECT Deleted FROM T_Group WHERE GroupName = ?", "Team")));
			Assert.Empty(Contacts.Items);
		}

		[Fact]
		public void GroupsLoadAsAFolderTreeUnderTheRoot()
		{
			NewGroup("Team");
			// The folders are reloaded, so the new group is read back from the database under a
			// single root.
			ContactManager.Instance.LoadAllFolders();
			FolderTreeNode root = (FolderTreeNode)Groups.Nodes.Cast<TreeNode>().Single();
			Assert.Equal("General Contacts", root.Folder.Name);
			Assert.Equal("Team", ContactManager.Instance.GetFixedFolder(Folder.FolderType.Custom).Name);
		}

		[Fact]
		public void BookOpenedForSmsAndFindInBrowseModeListTheContacts()
		{
			AddContact("Ann", "Lee", "07700900001");
			// The address book built with true lists the same contacts as the one opened from the
			// main form.
			frmAddressBook forSms = new frmAddressBook(true);
			forSms.Show();
			Assert.Equal(new[] { "Ann Lee" }, Texts(Ui.Field<ListView>(forSms, "recipientsListView")));
			forSms.Close();

			frmFindControl browse = new frmFindControl("browse");
			browse.Show();
			// In browse mode the find form's Delete button is enabled.
			Assert.True(Ui.Field<Button>(browse, "btnDelete").Enabled);
			browse.Close();
		}

		[Fact]
		public void FindByPartOfANameListsTheMatch()
		{
			AddContact("Ann", "Lee", "07700900001");
			AddContact("Bob", "Ray", "07700900002");

			frmFind find = new frmFind();
			find.Show();
			Ui.Field<TextBox>(find, "tbSearch").Text = "nn";
			// Only one contact's name holds the typed text, so only that contact is listed.
			Ui.Field<ComboBox>(find, "cmbFilter").SelectedIndex = 1;
			Ui.Call(find, "button3_Click");
			Assert.Equal(new[] { "Ann Lee" }, Texts(Ui.Field<ListView>(find, "lstResults")));
			find.Close();
		}

		[Fact]
		public void SendSmsOnTwoContactsOpensTheEditorWithBoth()
		{
			AddContact("Ann", "Lee", "07700900001");
			AddContact("Bob", "Ray", "07700900002");
			Select(Contacts, "Ann Lee", "Bob Ray");

			string to = null;
			Ui.WhileShown(() => Ui.Call(book, "SendSMS"), form =>
			{
				to = Ui.Field<TextBox>(form, "toTextBox").Text;
				form.Close();
				return true;
			});
			// Each selected contact is written into the editor's To box, followed by a semicolon.
			Assert.Equal("Ann Lee; Bob Ray;", to);
		}
	}
}
