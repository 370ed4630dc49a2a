using System;
using System.IO;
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
		/// Runs SQL on the database directly, past the program's own data access.
		/// </summary>
		public static object Scalar(string sql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + Path))
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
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
		/// A fresh database and the main window's start sequence on the window's own controls; the
		/// window is not shown, so the sender's thread and the activation prompt stay out.
		/// </summary>
		public static SmsPressForm Start()
		{
			Create();
			SmsPressForm form = new SmsPressForm();
			// The tree's selection and the list's selected items need the controls' handles.
			IntPtr handle = form.Handle;
			handle = Control<TreeView>(form, "foldersTreeView").Handle;
			handle = Control<ListView>(form, "documentsListView").Handle;
			App.Instance.Initialize(form);
			App.Instance.UpdateDatabase();
			MergeFieldManager.Instance.Initialize();
			FolderManager.Instance.Initialize(form, Control<TreeView>(form, "foldersTreeView"), Control<ListView>(form, "documentsListView"));
			FolderManager.Instance.LoadAllFolders();
			Control<ListView>(form, "documentsListView").ListViewItemSorter = new MessageMTListViewSorter();
			return form;
		}

		public static T Control<T>(Form form, string name)
		{
			return Ui.Field<T>(form, name);
		}
	}
}
