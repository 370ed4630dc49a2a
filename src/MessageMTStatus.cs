/*
 * Maps StatusType values to display names read from T_MESSAGE_MT_STATUS. The table is loaded on
 * first use into a static list shared by all callers.
 */
namespace Melbevik.SmsPress
{
	using System.Collections;
	using System.Data;
	using System.Data.OleDb;

	public class MessageMTStatus
	{
		private string name;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public enum StatusType
		{
			Invalid = 0,
			New,
			Draft,
			SendPending,
			Done,
			SendFailed,
		}

		public MessageMTStatus(string name)
		{
			this.name = name;
		}

		public static string GetName(StatusType statusType)
		{
			// If the table has no rows the list stays empty, so the next call queries again.
			if(messageMTStatusList.Count == 0)
			{
				LoadAll();
			}
			
			// Lookup by position: New (1) reads row 0, Draft (2) reads row 1, and so on, so the
			// query's row order must match the enum. Invalid (0) gives index -1 and throws.
			MessageMTStatus messageMTStatus = (MessageMTStatus)messageMTStatusList[(int)statusType - 1];

			return messageMTStatus.Name;
		}

		private static void LoadAll()
		{
			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			dbConn.Open();
			string strSQL = "";
			strSQL += "SELECT NAME FROM T_MESSAGE_MT_STATUS";
			OleDbCommand dbCmd = new OleDbCommand(strSQL, dbConn);
			dbCmd.CommandType = CommandType.Text;
			OleDbDataReader dbReader = dbCmd.ExecuteReader();
			
			while(dbReader.Read())
			{
				MessageMTStatus messageMTStatus = new MessageMTStatus(dbReader.GetString(0));
				messageMTStatusList.Add(messageMTStatus);
			}

			dbReader.Close();
			dbConn.Close();
		}

		private static ArrayList messageMTStatusList = new ArrayList();
	}
}
