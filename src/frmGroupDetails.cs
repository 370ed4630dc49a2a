/*
 * Lets the user create or edit a named group of contacts, on top of the base find form opened in
 * "group" mode. The id constructor loads the group's name and members through
 * DistributionRecipient, and the Load handler moves lblContactCount into lblMemberCount's place.
 * button1_Click trims and checks the name, rejects a name already held by another non-deleted
 * T_Group row, asks before saving an empty group, saves lstSelected, and closes with OK.
 * button2_Click closes with Cancel.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for frmGroupDetails.
	/// </summary>
	public partial class frmGroupDetails : frmFindControl
	{
		#region Private Declarations

		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblMemberCount;
		private System.Windows.Forms.TextBox tbGroup;

		private System.ComponentModel.IContainer components;
		private DistributionRecipient distributionRecipient;
		/// <summary>
		/// Zero means add mode. Only the id constructor sets it, so the parameterless constructor
		/// leaves the form adding a new group.
		/// </summary>
		private int groupId = 0;
		#endregion 

		public frmGroupDetails() : base ("group" )
		{
			InitializeComponent();
		}
		public frmGroupDetails(int GroupId): base ("group",GroupId)
		{
			InitializeComponent();
			groupId=GroupId;
			// Runs after InitializeComponent, because it writes into tbGroup.
			DisplayGroupInformation();

		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private void frmGroupDetails_Load(object sender, System.EventArgs e)
		{
			// Shows the base form's contact count where the member count label sits, and hides the
			// member count label.
			lblContactCount.Visible=true;
			lblContactCount.Top=lblMemberCount.Top;
			lblContactCount.Left=lblMemberCount.Left;

			lblMemberCount.Visible=false;
		
		}
		
		private void DisplayGroupInformation()
		{
			// get group
			DistributionRecipient distributionRecipient = new DistributionRecipient(groupId);

			tbGroup.Text=distributionRecipient.Name;

			// Hands the stored members to the base form's list, then calls CheckSelectedItem.
			this.RecipientsList = distributionRecipient.recipientList;

			CheckSelectedItem();
		}
		
		private void button2_Click(object sender, System.EventArgs e)
		{
			DialogResult=DialogResult.Cancel;
			Close();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
            string groupName = tbGroup.Text.Trim();

            // Because of the Trim, a name of only spaces counts as empty.
            if (groupName.Length <= 0) // checking for group name is there
            {
                App.Instance.UserInfo(this, "Please enter group name.");
                return;
            }
            
            // Substring(0,1) cannot throw here, because the check above makes sure the name has at
            // least one character.
            if (groupName.Substring(0,1)=="*")
            {
                App.Instance.UserInfo(this, "Group name cannot start with \"*\".");
                return;
           
            }
			oLib.DBLibrary.DBHandler dbhandler = new oLib.DBLibrary.OLEDBHandler(DatabaseManager.Instance.ConnectionString);		
			DataSet ds = new DataSet();
			string sql ="";
			if (groupId == 0) // we are in add mode
			{
				//then check the values
                sql = "select * from T_Group Where deleted=0 and  GroupName=?";
				// OLE DB binds "?" placeholders by position, so the single added value fills the
				// GroupName slot whatever it is named.
				System.Data.OleDb.OleDbDataAdapter da = (System.Data.OleDb.OleDbDataAdapter)(dbhandler.getSQLDataAdapter(sql));
				da.SelectCommand.Parameters.AddWithValue("@GroupName", groupName);
				da.Fill(ds,"Group");

				// One or more matching non-deleted rows means the name is already taken.
				if (ds.Tables["Group"].Rows.Count >=1)
				{		
                    App.Instance.UserError(this, "Group " + tbGroup.Text.Trim() + " already exist. Please use another name.");
					return;
				}

				if (lstSelected.Items.Count <=0) // if list is empty
				{
                    // Answering No leaves the form open and saves nothing. Any other answer goes
                    // on to save.
                    if (App.Instance.UserYesNo(this, "Group does not contain any contact. Are you sure to save this group?") == System.Windows.Forms.DialogResult.No)
					{ 
						return; 
					}
				}

				//OK save the record
				//Create a new group
				if(distributionRecipient==null)
					distributionRecipient = new DistributionRecipient();

				// Both modes save with ParentGroupId 1.
				distributionRecipient.ParentGroupId=1;
				distributionRecipient.Name = tbGroup.Text.Trim();
				distributionRecipient.Save(lstSelected);
                App.Instance.UserInfo(this, "Group " + tbGroup.Text.Trim() + " added successfully.");
			}
			else  // Edit MODE
			{
                // Leaving out this group's own id lets an edited group keep its current name.
                // groupId is an int, so joining it into the SQL text adds only digits.
                sql = "select * from T_Group Where deleted=0 and  GroupName=? and group_id<>" + groupId;
				System.Data.OleDb.OleDbDataAdapter da = (System.Data.OleDb.OleDbDataAdapter)(dbhandler.getSQLDataAdapter(sql));
				da.SelectCommand.Parameters.AddWithValue("@GroupName", groupName);
				da.Fill(ds,"Group");

				if (ds.Tables["Group"].Rows.Count >=1)
				{		
                    App.Instance.UserError(this, "Group " + tbGroup.Text.Trim() + " already exist. Please try some other name.");
					return;
				}

				if (lstSelected.Items.Count <=0) // if list is empty
				{
                    if (App.Instance.UserYesNo(this, "Group does not contain any contact. Are you sure to save this group?") == System.Windows.Forms.DialogResult.No)
					{ 
						return; 
					}
				}
				// Loads the existing group by id, then overwrites its name and members from the
				// form.
				DistributionRecipient recipient = new DistributionRecipient(groupId);
				recipient.Name = tbGroup.Text.Trim();
				recipient.ParentGroupId=1;
				recipient.Save(lstSelected);
                App.Instance.UserInfo(this, "Group " + tbGroup.Text.Trim() + " updated successfully.");

			}

			// Reached only after a save in either mode. Every earlier return leaves the dialog
			// open.
			DialogResult=DialogResult.OK;
			Close();
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			Common.ShowContactForm();
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			Common.ShowPropertyForm();
		}

	}
}
