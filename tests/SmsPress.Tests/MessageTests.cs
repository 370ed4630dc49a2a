/*
 * Drives the message editor and the main form's folder views against a freshly started application
 * for each test. Messages are written in EditMessageForm and saved or sent through its handlers.
 * They are read back by showing a fixed folder in the main form and selecting its first item,
 * which also fills the preview pane. Template tests open the templates dialog from the Tools menu
 * handler and drive the nested editing dialogs while it is open. Answers to message boxes are
 * scripted, and where their texts are returned they are compared with the expected messages.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Melbevik.SmsPress;
using Xunit;

namespace SmsPress.Tests
{
	[Collection("Database")]
	public class MessageTests
	{
		private readonly SmsPressForm form = TestDatabase.Start();

		private ListView List
		{
			get { return TestDatabase.Control<ListView>(form, "documentsListView"); }
		}

		/// <summary>
		/// Shows a fixed folder as the tree's selection does.
		/// </summary>
		private Folder Show(Folder.FolderType type)
		{
			// The folder's node is selected in the tree and its documents are loaded explicitly;
			// the folder is returned so callers can cast it to its own type.
			Folder folder = FolderManager.Instance.GetFixedFolder(type);
			TestDatabase.Control<TreeView>(form, "foldersTreeView").SelectedNode = folder.Node;
			form.LoadFolderDocuments(folder);
			return folder;
		}

		private static EditMessageForm Editor(MessageMTDocument doc)
		{
			// A null document opens the editor on a new message.
			EditMessageForm editor = new EditMessageForm();
			editor.MessageDoc = doc;
			editor.Show();
			return editor;
		}

		private static void Type(EditMessageForm editor, string from, string to, string content)
		{
			Ui.Field<TextBox>(editor, "fromTextBox").Text = from;
			Ui.Field<TextBox>(editor, "toTextBox").Text = to;
			Ui.Field<RichTextBox>(editor, "contentTextBox").Text = content;
		}

		private MessageMTDocument SelectFirst()
		{
			// Selecting the item fills the main form's preview; Items[0] throws when the folder is
			// empty.
			List.Items[0].Selected = true;
			return (MessageMTDocument)((DocumentListViewItem)List.Items[0]).Document;
		}

		[Fact]
		public void DraftWithUkNumbersMergeFieldAndDeliveryIsListedPreviewedAndReopensTheSame()
		{
			Show(Folder.FolderType.Drafts);
			EditMessageForm editor = Editor(null);
			CheckBox ukFormat = Ui.Field<CheckBox>(editor, "cbUKFormat");
			// The UK format check box's container must end above the status bar, so that the bar
			// does not cover it.
			Assert.True(ukFormat.Parent.Bottom <= Ui.Field<StatusBar>(editor, "statusBar").Top);
			Type(editor, "Alice", "07700900123;07700900456", "Hello ");
			// With UK format on, each number that starts with 0 is stored with 44 in place of the
			// 0, as the listed 447700900123 shows.
			ukFormat.Checked = true;
			RichTextBox content = Ui.Field<RichTextBox>(editor, "contentTextBox");
			// The caret is moved to the end so the default merge field, accepted with OK, lands
			// after the typed text.
			content.SelectionStart = content.Text.Length;
			Ui.WhileShown(() => Ui.Call(editor, "OnInsertMergeField"), dialog =>
			{
				Ui.Field<Button>(dialog, "okButton").PerformClick();
				return true;
			});
			Ui.WhileShown(() => Ui.Call(editor, "OnDelivery"), dialog =>
			{
				Ui.Field<RadioButton>(dialog, "afterRadioButton").Checked = true;
				Ui.Field<DateTimePicker>(dialog, "dateTimePicker").Value = new DateTime(2027, 1, 2, 9, 30, 0);
				Ui.Field<Button>(dialog, "okButton").PerformClick();
				return true;
			});
			Ui.Call(editor, "OnSave");

			Show(Folder.FolderType.Drafts);
			Assert.Single(List.Items);
			ListViewItem item = List.Items[0];
			Assert.Equal("Alice", item.Text);
			// Both numbers, typed with a bare semicolon between them, appear in the To column; on
			// reopening they are shown joined by a semicolon and a space.
			Assert.Contains("447700900123", item.SubItems[1].Text);
			Assert.Contains("447700900456", item.SubItems[1].Text);
			Assert.Equal("Draft", item.SubItems[3].Text);

			MessageMTDocument doc = SelectFirst();
			Assert.Equal("Alice", TestDatabase.Control<Label>(form, "fromLabel").Text);
			Assert.Equal("Hello {First Name}", TestDatabase.Control<RichTextBox>(form, "previewRichTextBox").Text);

			EditMessageForm reopened = Editor(doc);
			Assert.Equal("447700900123; 447700900456", Ui.Field<TextBox>(reopened, "toTextBox").Text);
			Assert.Equal("Hello {First Name}", Ui.Field<RichTextBox>(reopened, "contentTextBox").Text);
			// The delivery text gives the time first, then the day, the abbreviated month and the
			// year.
			Assert.Equal("After 09:30:00, 02-Jan-2027", Ui.Field<TextBox>(reopened, "deliverTextBox").Text);
		}

		[Fact]
		public void NumberTypedTwiceIsSavedOnceAndAFailedSaveOnCloseKeepsTheEditorOpen()
		{
			EditMessageForm editor = Editor(null);
			Type(editor, "Alice", "447700900123;447700900123", "Hello");
			Ui.Answering("OK", () => Ui.Call(editor, "OnSave"));
			// The number typed twice is stored as a single recipient row.
			Assert.Equal(1L, Convert.ToInt64(TestDatabase.Scalar("SELECT COUNT(*) FROM T_MESSAGE_MT_RECIPIENT")));

			Type(editor, "Alice", "07700900123", "Hello again");
			// Closing asks whether to save; answering Yes tries the save, the number starting with
			// 0 is refused without UK format, and the editor stays open with the typed text.
			Assert.Equal(new[] { "Do you want to save changes?", "Mobile Number 07700900123 is not valid.\n International numbers cannot start with 0" },
				Ui.Answering(new[] { "Yes", "OK" }, () => editor.Close()));
			Assert.True(editor.Visible);
			Assert.Equal("Hello again", Ui.Field<RichTextBox>(editor, "contentTextBox").Text);
		}

		[Fact]
		public void DeletingAMergeFieldLeavesThePlainTextBesideIt()
		{
			EditMessageForm editor = Editor(null);
			RichTextBox content = Ui.Field<RichTextBox>(editor, "contentTextBox");
			content.Text = "Hello ";
			content.SelectionStart = content.Text.Length;
			Ui.WhileShown(() => Ui.Call(editor, "OnInsertMergeField"), dialog =>
			{
				Ui.Field<Button>(dialog, "okButton").PerformClick();
				return true;
			});

			// With the caret at 0, before the plain text, nothing is removed; at 6, the length of
			// the text before the field, only the field is removed.
			content.SelectionStart = 0;
			MergeFieldManager.Instance.DeleteMergeFieldFromRichTextBox(content);
			Assert.Equal("Hello {First Name}", content.Text);
			content.SelectionStart = "Hello ".Length;
			MergeFieldManager.Instance.DeleteMergeFieldFromRichTextBox(content);
			Assert.Equal("Hello ", content.Text);
		}

		[Fact]
		public void SendRefusesAnEmptyTextAndADisallowedSenderWithTheCodesMessages()
		{
			EditMessageForm editor = Editor(null);
			Type(editor, "Alice", "447700900123", "");
			// The expected texts come from the exceptions' own messages, so the test follows any
			// change to them.
			Assert.Equal(new[] { new ContentZeroLengthException().Message },
				Ui.Answering("OK", () => Ui.Call(editor, "OnSend")));

			Type(editor, "Al#ce!", "447700900123", "Hello");
			Assert.Equal(new[] { new OriginatorInvalidException().Message },
				Ui.Answering("OK", () => Ui.Call(editor, "OnSend")));

			// Neither refused send may leave a message in the Outbox.
			Show(Folder.FolderType.Outbox);
			Assert.Empty(List.Items);
		}

		[Fact]
		public void SentMessageWaitsInTheOutboxIsDeletedToDeletedItemsAndEmptiedAway()
		{
			EditMessageForm editor = Editor(null);
			Type(editor, "Alice", "447700900123", "Hello");
			Ui.Call(editor, "OnSend");

			Show(Folder.FolderType.Outbox);
			// Sending puts the message in the Outbox as pending, shown as Send Pending in the
			// fourth column.
			Assert.Equal(MessageMTStatus.StatusType.SendPending, SelectFirst().Status);
			Assert.Equal("Send Pending", List.Items[0].SubItems[3].Text);

			// Deleting the selected document moves it out of the Outbox and into Deleted Items.
			Assert.True(FolderManager.Instance.DeleteDocuments(false));
			Assert.Empty(List.Items);
			DeletedItemsFolder deletedItems = (DeletedItemsFolder)Show(Folder.FolderType.DeletedItems);
			Assert.Single(List.Items);

			// Emptying Deleted Items, once confirmed, removes the message from there as well.
			Ui.Answering("Yes", () => deletedItems.Empty(List));
			Show(Folder.FolderType.DeletedItems);
			Assert.Empty(List.Items);
		}

		/// <summary>
		/// Tools > Message Templates, with the action run while its dialog is open.
		/// </summary>
		private void Templates(Action<Form> action)
		{
			Ui.WhileShown(() => Ui.Call(form, "messageTemplatesMenuItem_Click"), templates =>
			{
				action(templates);
				templates.Close();
				return true;
			});
		}

		/// <summary>
		/// The command names the templates dialog's new or edit handler, which opens the dialog
		/// being filled.
		/// </summary>
		private static void EditTemplate(Form templates, string command, string name)
		{
			Ui.WhileShown(() => Ui.Call(templates, command), dialog =>
			{
				Ui.Field<TextBox>(dialog, "templateNameTextBox").Text = name;
				Ui.Field<TextBox>(dialog, "fromTextBox").Text = "Office";
				Ui.Field<RichTextBox>(dialog, "contentTextBox").Text = "See you at nine";
				Ui.Call(dialog, "okButton_Click");
				return true;
			});
		}

		[Fact]
		public void TemplateIsCreatedEditedUsedInTheEditorAndDeleted()
		{
			Templates(templates =>
			{
				EditTemplate(templates, "newButton_Click", "Meeting");
				EditTemplate(templates, "editButton_Click", "Meeting 2");
				// After the edit, the name box shows the renamed template.
				Assert.Equal("Meeting 2", Ui.Field<ComboBox>(templates, "templateNameComboBox").Text);
			});

			EditMessageForm editor = Editor(null);
			Ui.WhileShown(() => Ui.Call(editor, "OnUseMessageTemplate"), dialog =>
			{
				// The prompt raised by choosing the template is answered Yes, and its sender and
				// text are then copied into the editor.
				Ui.Answering("Yes", () => Ui.Call(dialog, "okButton_Click"));
				return true;
			});
			Assert.Equal("Office", Ui.Field<TextBox>(editor, "fromTextBox").Text);
			Assert.Equal("See you at nine", Ui.Field<RichTextBox>(editor, "contentTextBox").Text);

			Templates(templates =>
			{
				Ui.Answering("Yes", () => Ui.Call(templates, "deleteButton_Click"));
				Assert.Empty(Ui.Field<ComboBox>(templates, "templateNameComboBox").Items);
				// Deleting the last template empties the list but leaves the dialog open.
				Assert.True(templates.Visible);
			});
			Assert.False(MessageMTTemplate.MessageTemplatesExist);
		}

		[Fact]
		public void SignatureSetToAppendStartsEveryNewMessage()
		{
			Signature signature = new Signature();
			signature.SignatureText = "Regards, Alice";
			signature.Append = true;
			signature.Save();

			// A signature set to append starts a new message's text with a newline followed by the
			// signature.
			Assert.Equal("\nRegards, Alice", Ui.Field<RichTextBox>(Editor(null), "contentTextBox").Text);
		}

		[Fact]
		public void TypedNumberMayStartWithAPlusButNotHoldLetters()
		{
			// A leading plus passes validation, while letters make it throw.
			Msisdn.Validate("+447700900123");
			Assert.Throws<MsisdnFormatException>(() => Msisdn.Validate("44770090abc"));
		}
	}
}
