/*
 * Represents a distribution group from T_Group together with its members. Built from a group id,
 * it loads the group name, then its non-deleted contacts through T_GroupContacts and its child
 * groups through T_DistributionGroup, all into recipientList. Child groups made from a data reader
 * get only their id, parent and name, not their own members. Save(ListView) stores the group row
 * through Save() and then rewrites both link tables from the rows of a list view. IsGroupExist and
 * AddGroup look groups up by trimmed name.
 */
using System;
using System.Windows.Forms;
using System.Data.OleDb;
using oLib.DBLibrary;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for DistributionRecipient.
	/// </summary>
	public class DistributionRecipient : Recipient
	{
		#region Fields

        private string name;
        private int parentId;

		public string Name
		{
			get {return name;}
			set {name = value;}
		}

        public int ParentGroupId
        {
            get { return parentId; }
            set { parentId = value; }       
        }
		#endregion
		
        oLib.DBLibrary.DBHandler dbHandler = new oLib.DBLibrary.OLEDBHandler(DatabaseManager.Instance.ConnectionString);
        System.Data.DataSet ObjDataSet = new System.Data.DataSet();
        /// <summary>
        /// Filled only by GetDetail, so it stays empty for groups made by the other constructors.
        /// </summary>
        public System.Collections.ArrayList recipientList = new System.Collections.ArrayList();
        #region Constructors		
		public DistributionRecipient() : base()
		{

		} 
        /// <summary>
        /// Loads the group and its direct members immediately, querying the database during
        /// construction.
        /// </summary>
        public DistributionRecipient(int Gid)
        {
            this.ID = Gid;
            GetDetail();
        }
	
        /// <summary>
        /// Expects column 0 to be the group id, 1 the parent id and 2 the name, which is the shape
        /// of the child-group query in GetDetail. GetString on column 2 needs that column to hold
        /// text.
        /// </summary>
        public DistributionRecipient(OleDbDataReader dataReader)
        {
            ID = dataReader.GetInt32(0);
            parentId = dataReader.GetInt32(1);
            Name = GetTextFieldFromDataReader(dataReader, 2);
        }
        private void GetDetail()
        {
            //Get group details
            string strSql = "Select * from T_Group where Group_Id=" + ID;
            dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);

            OleDbDataAdapter adapter = (OleDbDataAdapter)dbHandler.getSQLDataAdapter(strSql);
            dbHandler = null;
            adapter.Fill(ObjDataSet, "GroupDetail");

            // If no row matches, name stays null, and Save() will then skip storing the group.
            if (ObjDataSet.Tables["GroupDetail"].Rows.Count >= 1)
            {
                name = ObjDataSet.Tables["GroupDetail"].Rows[0]["GroupName"].ToString();
            }
            //end group details 
            
            //Get contacts
            strSql = "Select * from T_Contact where deleted=0 and id in( Select Contact_Id from T_GroupContacts Where deleted=0 and Group_id=" + ID + ")";
            dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
            OleDbDataReader dr = (OleDbDataReader)dbHandler.ExecSQL(strSql);

            Recipient recipient;

            // Each row becomes a ContactRecipient, which takes its id from column 0 of this Select
            // *.
            while (dr.Read())
            {
                recipient = CreateRecipient(Recipient.RecipientType.Contact, dr);
                recipientList.Add(recipient);
            }
            dr.Close();
            dbHandler = null;

            //Get Groups
            strSql = "Select T_group.Group_id,T_group.parentGroup_id,T_group.GroupName from T_Group Inner Join T_DistributionGroup On T_Group.Group_id = T_DistributionGroup.group_id Where T_group.deleted=0 and T_DistributionGroup.parentgroup_id=" + ID;
            dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
            dr = (OleDbDataReader)dbHandler.ExecSQL(strSql);

            Recipient rec;

            // Only direct child groups are added here; their own members are not loaded.
            while (dr.Read())
            {
                rec = CreateRecipient(Recipient.RecipientType.Distribution, dr);
                recipientList.Add(rec);
            }
            dr.Close();
            dbHandler = null;
        }

        /// <summary>
        /// Returns null for any type other than Contact or Distribution.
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
        private string GetTextFieldFromDataReader(OleDbDataReader dataReader, int fieldIndex)
        {
            if (!dataReader.IsDBNull(fieldIndex))
            {
                return dataReader.GetString(fieldIndex);
            }
            else
            {
                return null;
            }
        }
		#endregion

        public override Recipient.RecipientType GetRecipientType()
        {
            return Recipient.RecipientType.Distribution;
        }

		public override string GetDisplayText()
		{
			return this.name;
		}

		protected override void CreateListViewItem()
		{
			base.ListViewItem = new DistributionListViewItem(this);
		}
      
        /// <summary>
        /// Stores the group, then makes the link tables match the list. It deletes all of this
        /// group's contact and child-group links and inserts one per row. Every row must be a
        /// RecipientListViewItem, or the cast throws partway through, after the old links are
        /// already gone. A row whose recipient is not a contact is stored as a child group, and a
        /// recipient listed twice gets two link rows.
        /// </summary>
        public void Save(ListView lstRecipients)
        {
            DBHandler dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
            string sSql = "";

            Save();
            // A group that Save did not store has no ID, so it gets no links.
            if (ID == 0)
            {
                return;
            }
            //Delete old contacts and group list
            sSql = "Delete From T_GroupContacts where Group_Id=" + ID;
            dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
            dbHandler.ExecSQLNoRec(sSql);

            sSql = "Delete From T_DistributionGroup where parentGroup_Id=" + ID;
            dbHandler.ExecSQLNoRec(sSql);
            
            
            foreach (ListViewItem lvwItem in lstRecipients.Items)
            {
                RecipientListViewItem item = (RecipientListViewItem)lvwItem;
                
                if(item.Recipient.GetRecipientType() == RecipientType.Contact)
                    sSql = "Insert Into T_GroupContacts(Group_Id,Contact_Id) values(" + ID + "," + item.Recipient.ID + ")";

                else
                    sSql = "Insert Into T_DistributionGroup(parentGroup_Id,Group_Id) values(" + ID + "," + item.Recipient.ID + ")";

                dbHandler.ExecSQLNoRec(sSql);
            }
            dbHandler = null;
        }
		
		private void AddTextFieldParamToCommand(OleDbCommand command, string paramName, string textField)
		{
			command.Parameters.Add(new System.Data.OleDb.OleDbParameter(paramName, System.Data.OleDb.OleDbType.VarWChar));
			if(textField != null && textField.Trim().Length > 0)
			{
				command.Parameters[paramName].Value = textField;
				return;
			}
			command.Parameters[paramName].Value = System.DBNull.Value;
		}
		public override void Save()
		{
		    //Save groups
            if(name == null || name.Trim().Length==0)
            {               
                return ;
            }
            new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
			string strSql;
			OleDbConnection oConn;
			OleDbCommand oCmd;
            		
            oConn = DatabaseManager.Instance.CreateOleDbConnection();
			oCmd = new OleDbCommand();
			oCmd.Connection = oConn;
			oConn.Open();
            if(ID!=0)
			{
				strSql = "";
                strSql += "UPDATE T_Group SET ";
                strSql += "parentGroup_id = @ParentID,";
                strSql += "GroupName = @GroupName ,";
                strSql += "Deleted=0 ";
                strSql += "WHERE Group_ID = " + ID;
                oCmd.CommandText = strSql;
				oCmd.CommandType = System.Data.CommandType.Text;
				AddTextFieldParamToCommand(oCmd, "@ParentId", parentId.ToString());
				AddTextFieldParamToCommand(oCmd, "@GroupName", name);
				oCmd.Parameters.Add(new System.Data.OleDb.OleDbParameter("@ID",System.Data.OleDb.OleDbType.Integer));
				oCmd.Parameters["@ID"].Value = ID;
				oCmd.ExecuteNonQuery();
			}
			else
			{
				strSql = "";
				strSql += "INSERT INTO T_Group ";
				strSql += "(";
				strSql += "parentGroup_Id, GroupNAME,Deleted ";
				strSql += ") ";
				strSql += "VALUES ";
				strSql += "(@Parentid,";				
				strSql += "@GroupName";
				strSql += ",0)";

				oCmd.CommandText = strSql;
				oCmd.CommandType = System.Data.CommandType.Text;
				AddTextFieldParamToCommand(oCmd, "@ParentId", parentId.ToString());
				AddTextFieldParamToCommand(oCmd, "@GroupName", name);			
				oCmd.ExecuteNonQuery();
				oCmd.CommandText = "SELECT @@IDENTITY";
				OleDbDataReader dr = oCmd.ExecuteReader();
                if (dr.Read())
                {
                    ID = dr.GetInt32(0);
                }
                dr.Close();
            }
		   oConn.Close();
		}

		public override void Delete()
		{
			// Only a stored group (ID above 0) is touched: its row is flagged DELETED=1 and its
			// contact links are removed.
			if(this.ID > 0)
			{
                OleDbConnection oCon = DatabaseManager.Instance.CreateOleDbConnection();
				OleDbCommand oCmd = new OleDbCommand();
				oCmd.Connection = oCon;
				oCon.Open();
				string sSql = "UPDATE T_Group SET DELETED=1 WHERE Group_ID = @GroupId";
				oCmd.CommandText = sSql;
				oCmd.CommandType = System.Data.CommandType.Text;
                AddTextFieldParamToCommand(oCmd, "@GroupId", ID.ToString());
				oCmd.ExecuteNonQuery();
                
                //Delete from Groupcontacts
                sSql = "Delete From T_GroupContacts WHERE Group_ID = @GroupId";
                oCmd.CommandText = sSql;
                AddTextFieldParamToCommand(oCmd, "@GroupId", ID.ToString());
                oCmd.ExecuteNonQuery();
                oCon.Close();
            }
		}
       
        /// <summary>
        /// Names are stored whole, so the lookup uses the whole name.
        /// </summary>
        public bool IsGroupExist(string GroupName)
        {
            // A blank name counts as not existing, and no query is run.
            if (GroupName.Trim().Length == 0)
            { return false; }
            string sRefSql;

            OleDbDataAdapter adapter;
            try
            {
                sRefSql = "select * from T_Group Where deleted=0 and GroupName=@GroupName";
                OleDbCommand oSelect = new OleDbCommand(sRefSql, DatabaseManager.Instance.CreateOleDbConnection());
                AddTextFieldParamToCommand(oSelect, "@GroupName", GroupName.Trim());
                adapter = new OleDbDataAdapter(oSelect);
            }
            catch (Exception)
            {
                // Any failure while building the query is reported as the group already existing.
                return true;
            }
            // The shared data set is emptied first, so rows from earlier calls on this object do
            // not count.
            ObjDataSet.Clear();
            adapter.Fill(ObjDataSet, "Group");
            if (ObjDataSet.Tables["Group"].Rows.Count >= 1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Puts a contact into the group with the given name. If no non-deleted group has that
        /// trimmed name, it first creates one under parent id 1. It shows a message box and returns
        /// false when a step fails, and returns true otherwise, including when no link was made
        /// because an id was 0. When several groups share the name, the first row returned is used.
        /// </summary>
        public bool AddGroup(string GroupName,int ContactId)
        {
            //Add contact to a new existing group. Save the data.
            string strSql;
            int GroupId = 0;
            if (GroupName.Trim().Length == 0)
            { return false; }

            OleDbDataAdapter adapter;

		    OleDbConnection oConn = DatabaseManager.Instance.CreateOleDbConnection();
		    OleDbCommand oCmd = new OleDbCommand();
		    oCmd.Connection = oConn;
            System.Data.DataSet ds = new System.Data.DataSet();
            oConn.Open();

            try
            {
                strSql = "select * from T_Group Where deleted=0 and GroupName=@GroupName";
                OleDbCommand oSelect = new OleDbCommand(strSql, oConn);
                AddTextFieldParamToCommand(oSelect, "@GroupName", GroupName.Trim());
                adapter = new OleDbDataAdapter(oSelect);
            }
            catch (Exception exp)
            {
                MessageBox.Show("Error in getting Group detail.\n" + exp.Message, "SMS Press");
                return false;
            }
            adapter.Fill(ds, "Group");
            if (ds.Tables["Group"].Rows.Count < 1)
            {
                //Add new group
                try
                {
                    strSql = "Insert Into T_group(parentGroup_Id,GroupName) values(1,@GroupName)";
                    oCmd.CommandText = strSql;
                    AddTextFieldParamToCommand(oCmd, "@GroupName", GroupName.Trim());
                    oCmd.ExecuteNonQuery();
                }
                catch (Exception exp)
                {
                    MessageBox.Show("Some error when trying to insert group detail" + exp.Message, "SMS Press");
                    return false;
                }

                try
                {
                    // The insert's @GroupName parameter is still on oCmd, so it binds to this
                    // select's placeholder by position and finds the new group.
                    strSql = "select * from T_Group Where deleted=0 and GroupName=@GroupName";
                    oCmd.CommandText = strSql;
    		        OleDbDataReader dr = oCmd.ExecuteReader();

                    if (dr.Read())
                    {
                        GroupId = dr.GetInt32(0);
                    }
                    dr.Close();
                    oConn.Close();
                    oCmd = null;
                    oConn = null;
                    // A fresh connection and command replace the ones used for the insert and
                    // lookup before the link is written.
                    oConn = DatabaseManager.Instance.CreateOleDbConnection();
                    oCmd = new OleDbCommand();
                    oCmd.Connection = oConn;
                    ds = new System.Data.DataSet();
                    oConn.Open();
                }
                catch (Exception exp)
                {
                    MessageBox.Show("Error in getting existing group detail. Please try again.\n" + exp.Message, "SMS Press");
                    return false;
                }
            }
            else
            {
                GroupId = int.Parse(ds.Tables["Group"].Rows[0]["Group_id"].ToString());
            }
            try
            {
                if (GroupId > 0 && ContactId > 0)
                {
                    // Removing any existing link before inserting keeps the contact from being
                    // listed twice in the group.
                    strSql = "Delete From T_GroupContacts where Group_Id=" + GroupId + " and Contact_id=" + ContactId ;
                    oCmd.CommandText = strSql;
                    oCmd.ExecuteNonQuery();

                    strSql = "Insert Into T_GroupContacts(Group_Id,Contact_Id) values(" + GroupId + "," + ContactId + ")";
                    oCmd.CommandText = strSql;
                    oCmd.ExecuteNonQuery();
                }
            }
            catch(Exception exp)
            {
                MessageBox.Show("Some error when trying to insert groupcontact detail.\n" + exp.Message, "SMS Press");
                return false;
            }
            oConn.Close();
            oCmd = null;
            oConn = null;
            ds = null;
            return true;
        }
	}
}
