/*
 * Tests of product activation against the program's database, run in the "Database" xUnit
 * collection so they never run in parallel with other tests of that collection. RpcServerFixture
 * starts the RpcServer process once for the class, and each test gets a main form from
 * TestDatabase.Start. The tests drive the forms through the Ui helpers, calling private handlers
 * by name. They check the message texts that Ui.Answering returns for the dialogs raised while its
 * action runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Melbevik.SmsPress;
using Xunit;

namespace SmsPress.Tests
{
	/// <summary>
	/// The server stand-in, started on the port that the tests' settings name.
	/// </summary>
	public sealed class RpcServerFixture : IDisposable
	{
		private readonly Process server;

		public RpcServerFixture()
		{
			int port = new Uri(System.Configuration.ConfigurationSettings.AppSettings["PollResourceLocation"]).Port;
			server = Process.Start(new ProcessStartInfo("mono", "RpcServer.exe " + port)
			{
				WorkingDirectory = TestDatabase.Folder,
				UseShellExecute = false,
				RedirectStandardOutput = true
			});
			// ReadLine blocks until the server prints its first line, so no test starts before the
			// server is listening.
			Assert.StartsWith("RpcServer listening", server.StandardOutput.ReadLine());
		}

		public void Dispose()
		{
			// Process.Kill throws on a process that has already exited, so the kill is skipped in
			// that case.
			if (!server.HasExited)
			{
				server.Kill();
			}
		}
	}

	[Collection("Database")]
	public class ActivationTests : IClassFixture<RpcServerFixture>
	{
		private const string WellFormedKey = "0123abcd0123456789ab0123456789ab";

		private readonly SmsPressForm main = TestDatabase.Start();

		private static void TypeKey(Form wizard, string key)
		{
			// The five boxes take 8+4+4+4+12 = 32 characters. For "0123abcd" the first box gets
			// all 8 characters and the rest get "", because key.Length is not greater than start
			// 8.
			int[] lengths = { 8, 4, 4, 4, 12 };
			for (int part = 0, start = 0; part < lengths.Length; start += lengths[part], part++)
			{
				Ui.Field<TextBox>(wizard, "productKey" + (part + 1) + "TextBox").Text =
					key.Length > start ? key.Substring(start, Math.Min(lengths[part], key.Length - start)) : "";
			}
		}

		[Fact]
		public void WizardStaysOnTheProductKeyPageForABadOrUnknownKeyAndLeavesWhenAsked()
		{
			string[] shortKey = null;
			string[] unknownKey = null;
			string[] leave = null;
			// This starts as true, so Assert.False below shows that DoProductActivation really
			// returned false.
			bool activated = true;
			Ui.WhileShown(() => activated = App.Instance.DoProductActivation(main, true), wizard =>
			{
				Assert.Equal("Enter Product Key", Ui.Field<Label>(wizard, "panelNameLabel").Text);

				TypeKey(wizard, "0123abcd");
				shortKey = Ui.Answering("OK", () => Ui.Call(wizard, "nextButton_Click")).ToArray();
				TypeKey(wizard, WellFormedKey);
				unknownKey = Ui.Answering("OK", () => Ui.Call(wizard, "nextButton_Click")).ToArray();
				// After an unrecognised key the wizard is still on the product key page.
				Assert.True(Ui.Field<Panel>(wizard, "productKeyPanel").Visible);

				leave = Ui.Answering("Yes", () => wizard.Close()).ToArray();
				return true;
			});

			Assert.StartsWith("The Product Key was not valid.", shortKey.Single());
			Assert.StartsWith("The Product Key was not recognised.", unknownKey.Single());
			Assert.Contains("Are you sure you want to leave the Wizard?", leave.Single());
			Assert.False(activated);
			Assert.Null(App.Instance.User.ActivationKey);
			// Leaving the wizard also leaves the saved setting empty.
			Assert.Contains("key=\"ActivationKey\" value=\"\"", File.ReadAllText(Path.Combine(TestDatabase.Folder, "SMSPress.exe.config")));
		}

		[Fact]
		public void SendingAndCreditsAskForActivationFirstAndTheOutboxKeepsItsMessage()
		{
			EditMessageForm editor = new EditMessageForm();
			Ui.Call(editor, "editMessageForm_Load");
			Ui.Field<TextBox>(editor, "fromTextBox").Text = "Alice";
			Ui.Field<TextBox>(editor, "toTextBox").Text = "447700900123";
			Ui.Field<RichTextBox>(editor, "contentTextBox").Text = "Hello";
			Ui.Call(editor, "OnSend");

			// Each command is refused with the activation prompt, answered "No", and must not
			// touch the queued message.
			foreach (string command in new[] { "sendReceiveMenuItem_Click", "checkMessageCreditsMenuItem_Click", "buyMessageCreditsMenuItem_Click" })
			{
				Assert.StartsWith("This product must be activated online before you can use this feature.",
					Ui.Answering("No", () => Ui.Call(main, command)).Single());
			}

			// Convert.ToInt64 accepts the scalar whether it comes back as Int32 or Int64.
			Assert.Equal((long)MessageMTStatus.StatusType.SendPending, Convert.ToInt64(TestDatabase.Scalar(
				"SELECT F_MESSAGE_MT_STATUS_ID FROM T_MESSAGE_MT WHERE F_FOLDER_ID = 4")));
		}

		[Fact]
		public void ProductKeyIsThirtyTwoHexadecimalCharacters()
		{
			User.ValidateProductKeyFormat(WellFormedKey);
			// Same length as the valid key but ending in 'g', so only the hexadecimal check can
			// reject it.
			Assert.Throws<UserProductKeyFormatException>(() => User.ValidateProductKeyFormat("0123abcd0123456789ab0123456789ag"));
		}
	}
}
