/*
 * Holds the one shared OLE DB connection string and hands out connections built from it. On first
 * read the string is built from the RelativePath registry value under the Database subkey, joined
 * to the startup folder with the Jet 4.0 provider. While that value is missing the property
 * returns null and tries again on the next read.
 */
using System.Data.OleDb;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for DatabaseManager.
	/// </summary>
	public sealed class DatabaseManager
	{
		public static readonly DatabaseManager Instance = new DatabaseManager();
		public const string RegistrySubKey = "Database";

		private string connectionString;

		public string ConnectionString
		{
			get
            {
                if (this.connectionString == null)
                {
                    string relPath = RegistryManager.Instance.GetStringValue("RelativePath", null, RegistrySubKey);
                    if (relPath != null)
                    {
                        this.connectionString = "provider=Microsoft.JET.OLEDB.4.0; data source=" + System.Windows.Forms.Application.StartupPath + "\\" + relPath;
                    }
                }
                return this.connectionString;
            }
		}

		private DatabaseManager()
		{
		}

		public OleDbConnection CreateOleDbConnection()
		{
			return new OleDbConnection(this.ConnectionString);		
		}
	}
}
