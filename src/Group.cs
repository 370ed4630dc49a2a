/*
 * Loads, creates, renames, soft-deletes and lists SMS groups stored in T_Group, along with their
 * contact links in T_GroupContacts and nested-group links in T_DistributionGroup, by building
 * OleDb SQL text with names wrapped in double quotes. Constructing with an id reads the group name
 * and its live contacts into GroupName and recipientList. Both AddGroup overloads look the trimmed
 * name up first, insert the group with parentGroup_Id 1 when it is missing, query it again to
 * learn its Group_id, and then insert link rows. ObjDataSet is shared by GetDetail, the array
 * AddGroup and IsGroupExist. Most failures show a message box and return false or Abort rather
 * than throwing.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using oLib.DBLibrary;

namespace Melbevik.SmsPress
{
	public class Group
	{
		/// <summary>
		/// Stays 0 until the Group(int) constructor or the ID setter assigns it.
		/// </summary>
		private int id = 0;
		private string name = "";
		private DBHandler dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
		/// <summary>
		/// Holds the "GroupDetail" table filled by GetDetail and the "Group" table that AddGroup
		/// and IsGroupExist clear and refill.
		/// </summary>
		private DataSet ObjDataSet = new DataSet();
		/// <summary>
		/// Only GetDetail fills this list, and only with ContactRecipient objects.
		/// </summary>
		public ArrayList recipientList = new ArrayList();

		public Group()
		{
		}
		/// <summary>
		/// Queries the database immediately, so the name and recipients are loaded once
		/// construction returns.
		/// </summary>
		public Group(int Id)
		{
			id=Id;
			GetDetail();
		}
		public int ID
		{
			get {return id;}
			set {id=value;}
		}
		public string GroupName
		{ 
			get{return name;}
			set{name =value;}
		}
		/// <summary>
		/// Doubles each double quote so the text stays inside one double-quoted SQL literal; for
		/// example, a"b becomes a""b, and null is passed through.
		/// </summary>
		private static string EscapeText(string text)
		{
			return text == null ? null : text.Replace("\"", "\"\"");
		}
		/// <summary>
		/// Reads the group row for id, then every contact with deleted=0 that T_GroupContacts links
		/// to this group, and appends each one to recipientList as a Contact recipient.
		/// </summary>
		private void GetDetail()
		{
			String qry = "Select * from T_Group where Group_Id=" + this.id;
			this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			OleDbDataAdapter da = (OleDbDataAdapter)dbHandler.getSQLDataAdapter(qry);
			this.dbHandler=null;
			da.Fill(this.ObjDataSet,"GroupDetail");
			// When no row matches, GroupName keeps its previous value, which is "" on a new
			// instance.
			if(this.ObjDataSet.Tables["GroupDetail"].Rows.Count >=1)
			{
				GroupName= this.ObjDataSet.Tables["GroupDetail"].Rows[0]["GroupName"].ToString();
			}
			qry="Select * from T_Contact where deleted=0 and id in( Select Contact_Id from T_GroupContacts Where Group_id=" + this.id +")";
			this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			OleDbDataReader dr = (OleDbDataReader)dbHandler.ExecSQL(qry);
			while(dr.Read())
			{
				Recipient recipient = CreateRecipient(Recipient.RecipientType.Contact, dr);
				recipientList.Add(recipient);
			}
			dr.Close();
			this.dbHandler=null;
		}
		/// <summary>
		/// Returns null for any type other than Contact or Distribution; the new recipient reads
		/// its fields from the reader's current row.
		/// </summary>
		public Recipient CreateRecipient(Recipient.RecipientType type, OleDbDataReader dataReader)
		{
			Recipient recipient = null;
			switch (type) 
			{
				case Recipient.RecipientType.Contact:
					recipient = new ContactRecipient(dataReader);
					break;
				case Recipient.RecipientType.Distribution:
					recipient = new DistributionRecipient(dataReader);
					break;
			}
			return recipient;
		}
		/// <summary>
		/// With linkAllFromFirstId false every id in ContactId is linked. With linkAllFromFirstId true only ContactId[0] is
		/// read, and every contact whose Id is at or above it is linked, so the array must then
		/// hold at least one element.
		/// </summary>
		public bool AddGroup(string GroupName, int[] ContactId,bool linkAllFromFirstId)
		{
			string qry;
			OleDbDataAdapter da;
			//Check If Group Already Exists

			DBHandler dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			// The inserts below run through objCmd on this open connection, while the lookups go
			// through dbHandler adapters.
			OleDbConnection myConn  =  DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand objCmd = new OleDbCommand();
			objCmd.Connection = myConn;
			myConn.Open();
			try
			{
				qry="select * from T_Group Where GroupName=\"" + EscapeText(GroupName.Trim()) + "\"";
				dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				da = (OleDbDataAdapter)dbHandler.getSQLDataAdapter(qry);

			}
			catch (Exception Exp)	
			{
				MessageBox.Show("Error in getting Group detail.\n" + Exp.Message,"SMS Press");
				return false;
			}
			// The shared ObjDataSet is emptied first, so rows from an earlier lookup on this
			// instance do not count as "already exists".
			this.ObjDataSet.Clear();
			da.Fill(this.ObjDataSet,"Group");
			// A matching name means the method returns false without inserting anything.
			if(this.ObjDataSet.Tables["Group"].Rows.Count >=1)
			{
				myConn.Close();
				MessageBox.Show("GRoup " + GroupName.Trim() + " already exist. Pleae try some other group name","SMS Press");
				return false;
			}
			else
			{
				try
				{
					// Each group created here gets parentGroup_Id 1.
					qry="Insert Into T_group(parentGroup_Id,GroupName) values(1,\"" + EscapeText(GroupName.Trim()) +"\")";
					objCmd.CommandText=qry;
					objCmd.ExecuteNonQuery();
				}

				catch (Exception Exp)
				{
					MessageBox.Show("Some error when trying to insert group detail" + Exp.Message, "SMS Press");
					return false;
				}
				try
				{
					// Reloads the row that was just inserted by its name so that its generated
					// Group_id can be read; it goes into the emptied "Group" table.
					qry="select * from T_Group Where GroupName=\"" + EscapeText(GroupName.Trim()) + "\"";
					da = (OleDbDataAdapter)dbHandler.getSQLDataAdapter(qry);
					da.Fill(this.ObjDataSet,"Group");

				}
				catch (Exception Exp)	
				{
					MessageBox.Show("Error in getting existing group detail. Please try again.\n" + Exp.Message,"SMS Press");
					return false;
				}
				
				if(linkAllFromFirstId==false)
				{
					for(int i=0;i < ContactId.Length ;i=i+1)
					{
						try
						{
							// Rows[0] is the new group, the only row in the emptied "Group" table.
							qry= "Insert Into T_GroupContacts(Group_Id,Contact_Id) values(" + this.ObjDataSet.Tables["Group"].Rows[0]["Group_id"] + "," + ContactId[i] + ")";
							objCmd.CommandText=qry;
							objCmd.ExecuteNonQuery();
						}

						catch (Exception Exp)
						{
							MessageBox.Show("Some error when trying to insert groupcontact detail.\n" + Exp.Message, "SMS Press");
							return false;
						}
					}
					// Only this branch shows a success message; the range branch returns true
					// without one.
					MessageBox.Show("Group " + GroupName.Trim() + " added successfully.");
				}
				else
				{
					try
					{
						// If ContactId[0] is 40, every t_Contact row whose Id is 40 or higher is
						// linked to the new group with a single insert-select.
						qry="Insert Into T_GroupContacts(COntact_id,Group_id) Select id," +  this.ObjDataSet.Tables["Group"].Rows[0]["Group_id"] + " From t_Contact Where Id >=" + ContactId[0];
						objCmd.CommandText=qry;
						objCmd.ExecuteNonQuery();
					}

					catch (Exception Exp)
					{
						MessageBox.Show("Some error when trying to insert groupcontact detail.\n" + Exp.Message, "Error");
						return false;
					}
				}
			}
			objCmd = null;
			myConn.Close();
			myConn=null;
			return true;
		}
		/// <summary>
		/// Links one contact to the named group, creating the group first when it does not exist.
		/// It uses a local DataSet, so ObjDataSet is left unchanged.
		/// </summary>
		public bool AddGroup(string GroupName, int ContactId)
		{
			string qry;
			int GId=0;
			OleDbDataAdapter da;
			
			//Check If Group Already Exists

			DBHandler dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			OleDbConnection myConn  =  DatabaseManager.Instance.CreateOleDbConnection();
			OleDbCommand objCmd = new OleDbCommand();
			objCmd.Connection = myConn;
			DataSet tDataSet = new DataSet();
			myConn.Open();
			try
			{
				qry="select * from T_Group Where GroupName=\"" + EscapeText(GroupName.Trim()) + "\"";
				dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				da = (OleDbDataAdapter)dbHandler.getSQLDataAdapter(qry);

			}
			catch (Exception Exp)	
			{
				MessageBox.Show("Error in getting Group detail.\n" + Exp.Message,"SMS Press");
				return false;
			}
			da.Fill(tDataSet,"Group");
			// No match by name means the group must be created before the link is inserted.
			if(tDataSet.Tables["Group"].Rows.Count <1)
			{
				try
				{
					qry="Insert Into T_group(parentGroup_Id,GroupName) values(1,\"" + EscapeText(GroupName.Trim()) +"\")";
					objCmd.CommandText=qry;
					objCmd.ExecuteNonQuery();
				}

				catch (Exception Exp)
				{
					MessageBox.Show("Some error when trying to insert group detail" + Exp.Message, "SMS Press");
					return false;
				}
				try
				{
					qry="select * from T_Group Where GroupName=\"" + EscapeText(GroupName.Trim()) + "\"";
					objCmd.CommandText=qry;
					OleDbDataReader dr = objCmd.ExecuteReader();
					if(dr.Read())
					{
						// Reads the first column of the reloaded row as the new group's id; if no
						// row is read, GId stays 0.
						GId=dr.GetInt32(0);
					}
					dr.Close();
					myConn.Close();
					objCmd=null;
					myConn=null;
					// The link insert at the end runs on this freshly opened connection.
					myConn =  DatabaseManager.Instance.CreateOleDbConnection();
					objCmd = new OleDbCommand();
					objCmd.Connection = myConn;
					tDataSet=new DataSet();
					myConn.Open();
				}

				catch (Exception Exp)	
				{
					MessageBox.Show("Error in getting existing group detail. Please try again.\n" + Exp.Message,"SMS Press");
					return false;
				}
			}
			else
			{
				// For an existing group, the id is parsed from the text of the first matching
				// row's Group_id.
				GId=int.Parse(tDataSet.Tables["Group"].Rows[0]["Group_id"].ToString());
			}
			try
			{
				// Nothing checks whether this group/contact pair is already linked before the
				// insert.
				qry= "Insert Into T_GroupContacts(Group_Id,Contact_Id) values(" + GId + "," + ContactId + ")";
				objCmd.CommandText=qry;
				objCmd.ExecuteNonQuery();
			}

			catch (Exception Exp)
			{
				MessageBox.Show("Some error when trying to insert groupcontact detail.\n" + Exp.Message, "SMS Press");
				return false;
			}
			myConn.Close();
			objCmd=null;
			myConn=null;
			tDataSet=null;
			return true;
		}
		/// <summary>
		/// Renames the group, deletes all of its contact and distribution links, and rebuilds them
		/// from the list view items. Any exception shows its message and returns Abort.
		/// </summary>
		public DialogResult updateGroup(int GId,string name,ListView lvRecipients)
		{
			string qry;
			try
			{
				qry="Update T_Group Set GroupName=\"" + EscapeText(name) + "\" where Group_id=" + GId + "";
				this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				dbHandler.ExecSQLNoRec(qry);
				qry="Delete From T_GroupContacts where Group_Id=" + GId + "";
				this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				dbHandler.ExecSQLNoRec(qry);
				qry="Delete From T_DistributionGroup where parentGroup_Id=" + GId + "";
				dbHandler.ExecSQLNoRec(qry);
				foreach(ListViewItem dpItem in lvRecipients.Items)
				{
					// Items with image index 0 are cast to RecipientListViewItem and linked by
					// contact id; every other item is treated as a distribution list named by its
					// text.
					if(dpItem.ImageIndex==0) //Contact
					{
						RecipientListViewItem item = (RecipientListViewItem)dpItem;
						qry="Insert Into T_GroupContacts(Group_Id,Contact_Id) values(" + GId + "," + item.Recipient.ID + ")";
					}
					else //Distribution List
					{
						// Links every T_Group row whose GroupName equals the item text, so two
						// groups with that name add two rows and no matching name adds none.
						qry="Insert INto T_DistributionGroup(parentGroup_id,Group_Id) select "  +GId +",Group_id From T_Group Where GroupName=\"" + EscapeText(dpItem.Text) + "\""; 
					}
					this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
					dbHandler.ExecSQLNoRec(qry);
				}
				MessageBox.Show("Group updated Successfully.");
				return DialogResult.OK;
			}
			catch(Exception Exp)
			{
				MessageBox.Show(Exp.Message,"Erro While Updating Group");
				return DialogResult.Abort;
			}
		}
		/// <summary>
		/// Sets Deleted=1 on every group with this exact name, without asking for confirmation, and
		/// returns OK.
		/// </summary>
		public DialogResult DeleteGroup(string GroupName)
		{
			string qry;
			qry="Update T_Group set Deleted=1 where GroupName=\"" + EscapeText(GroupName) + "\"";
			this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			dbHandler.ExecSQLNoRec(qry);
			return DialogResult.OK;
		}
		public DialogResult DeleteGroup(int GroupId)
		{
			string qry;
			// Cancel leaves the database untouched and returns Cancel.
			if(MessageBox.Show("Are you sure you want to delete selected group?","Delete Group",MessageBoxButtons.OKCancel) ==DialogResult.OK)
			{
				qry="Update T_Group set Deleted=1 where Group_Id=" + GroupId;
				this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				dbHandler.ExecSQLNoRec(qry);
				MessageBox.Show("Group Deleted Successfully.");
				return DialogResult.OK;
			}
			else
				return DialogResult.Cancel;
		}
		/// <summary>
		/// Binds the combo box to the non-deleted groups in name order, showing GroupName and using
		/// Group_Id as the value.
		/// </summary>
		public void FillListBox(System.Windows.Forms.ComboBox CBox)
		{
			DBHandler dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			DataSet dataSet1  =  new DataSet();
			OleDbDataAdapter OleDataAdpt = (OleDbDataAdapter)dbHandler.getSQLDataAdapter("Select * from T_Group where Deleted=0 Order by GroupName");
			OleDataAdpt.Fill(dataSet1, "Group");
			CBox.DataSource=dataSet1.Tables["Group"];
			CBox.ValueMember="Group_Id";
			CBox.DisplayMember="GroupName";
		}
		/// <summary>
		/// Matches the trimmed name against every T_Group row, including rows marked Deleted=1.
		/// </summary>
		public bool IsGroupExist(string GroupName)
		{
			string qry;
			OleDbDataAdapter da;
			try
			{
				qry="select * from T_Group Where GroupName=\"" + EscapeText(GroupName.Trim()) + "\"";
				this.dbHandler =  new  OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				da = (OleDbDataAdapter)dbHandler.getSQLDataAdapter(qry);

			}
			catch (Exception )	
			{
				MessageBox.Show("Error in getting Group detail","Error");
				// If building the lookup fails, the method reports that the group exists, so
				// callers treat the name as taken.
				return true;
			}
			this.ObjDataSet.Clear();
			da.Fill(this.ObjDataSet,"Group");
			if(this.ObjDataSet.Tables["Group"].Rows.Count >=1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

	}
}
