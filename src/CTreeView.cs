/*
 * Fills a TreeView with the non-deleted groups from T_Group, nesting each group under its
 * ParentGroup_ID. Rows arrive in group_id order, and a table keyed by group id text maps each
 * added group to its node. A child row therefore finds its parent node only when the parent row
 * came earlier.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data.OleDb;
using oLib.DBLibrary;

namespace Melbevik.SmsPress 
{
	/// <summary>
	/// Summary description for CTreeView.
	/// </summary>
	public class CTreeView
	{
		public void PopulateTree(TreeView oTv)
		{
			string sConnString = DatabaseManager.Instance.ConnectionString;
			
			string strSql;
			OleDbDataReader oDr;
			Hashtable oHash = new Hashtable();			
			DBHandler dbHandler = new OLEDBHandler(sConnString);
			oTv.Nodes.Clear();

			strSql = "Select * From T_Group where deleted=0 order by group_id ";
			oDr = (OleDbDataReader)dbHandler.ExecSQL(strSql);

			while(oDr.Read())
			{
				TreeNode oNode;
				// Parent id 0 marks a root. Roots get Tag "0", while child nodes carry their own
				// group id in Tag.
				if (int.Parse(oDr.GetValue(oDr.GetOrdinal("ParentGroup_ID")).ToString())==0)
				{
					oNode = oTv.Nodes.Add(oDr.GetValue(oDr.GetOrdinal("GroupName")).ToString());
					oNode.Tag="0";
					try
					{
						oHash.Add(oDr.GetValue(oDr.GetOrdinal("Group_Id")).ToString(), oNode);	
					}
					catch(Exception oEx)
					{
						MessageBox.Show(oEx.Message);
					}
				}
				else
				{
					try
					{
						//get the parent node then add oNode to its node collection
						TreeNode oParent = (TreeNode)oHash[oDr.GetValue(oDr.GetOrdinal("ParentGroup_ID")).ToString()];
						// When the parent is not in the table, the lookup gives null and this line
						// throws. The catch then shows the message and skips the row.
						oNode = oParent.Nodes.Add(oDr.GetValue(oDr.GetOrdinal("GroupName")).ToString());
						oNode.Tag=oDr.GetValue(oDr.GetOrdinal("Group_Id")).ToString();
						oHash.Add(oDr.GetValue(oDr.GetOrdinal("Group_Id")).ToString(), oNode);
					}
					catch(Exception oEx)
					{
						MessageBox.Show(oEx.Message);
					}
				}//else
			}//while
			oDr.Close();
			dbHandler = null;
			oHash=null;
			// Only the first root node is expanded, when there is one.
			if(oTv.Nodes.Count > 0)
			{
				oTv.Nodes[0].ExpandAll();
			}
		}

		public void Initialize()
		{
		}
	}
}
