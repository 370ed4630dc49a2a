using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Melbevik.SmsPress;

namespace SmsPress.Tests
{
	/// <summary>
	/// Makes a fresh database from src/SmsPress.sql beside the tests and points the program at it:
	/// under the test host the program's own folder is the host's, not the tests'.
	/// </summary>
	public static class TestDatabase
	{
		public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

		public static void Create()
		{
			Create(File.ReadAllText(System.IO.Path.Combine(Folder, "SmsPress.sql")));
		}

		public static readonly string Path = System.IO.Path.Combine(Folder, "SmsPress.db");

		/// <summary>
		/// Runs SQL on the database directly, past the program's own data access; the values are
		/// bound to its ? markers in order. It keeps the WAL journal that the program's
		/// connections share.
		/// </summary>
		public static object Scalar(string sql, params object[] values)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path + ";Journal Mode=Wal"))
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				foreach (object value in values)
				{
					command.Parameters.Add(new SqliteParameter { Value = value });
				}
				connection.Open();
				return command.ExecuteScalar();
			}
		}

		public static void Create(string script)
		{
			string path = Path;
			foreach (string file in new[] { path, path + "-wal", path + "-shm" })
			{
				File.Delete(file);
			}
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + path))
			using (SqliteCommand command = new SqliteCommand(script, connection))
			{
				connection.Open();
				command.ExecuteNonQuery();
			}
			typeof(DatabaseManager).GetField("connectionString", BindingFlags.NonPublic | BindingFlags.Instance)
				.SetValue(DatabaseManager.Instance, "provider=Microsoft.JET.OLEDB.4.0; data source=" + path);
		}

		/// <summary>
		/// A fresh database and the main window's own Load, whose activation wizard is left as a
		/// user would (Cancel, then Yes); the sender's thread is then stopped as the window's
		/// Closed handler does.
		/// </summary>
		public static SmsPressForm Start()
		{
			Create();
			SmsPressForm form = new SmsPressForm();
			Ui.WhileShown(() => form.Show(), wizard =>
			{
				Ui.Answering("Yes", () => wizard.Close());
				return true;
			});
			Ui.Call(form, "SmsPressForm_Closed");
			return form;
		}

		/// <summary>
		/// Tools > Address Book in the main window. The book is a window of its own: one shown as a
		/// modal dialog is closed again, so none is found.
		/// </summary>
		public static frmAddressBook OpenAddressBook(SmsPressForm main)
		{
			Ui.WhileShown(() => Ui.Call(main, "addressBookMenuItem_Click"), book =>
			{
				book.Close();
				return true;
			});
			return Application.OpenForms.OfType<frmAddressBook>().Single();
		}

		public static T Control<T>(Form form, string name)
		{
			return Ui.Field<T>(form, name);
		}
	}
}
