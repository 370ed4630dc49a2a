/*
 * Runs a five-step wizard that reads a delimited text file into a DataTable, lets the user map its
 * columns onto eleven address-book fields, picks how contacts are grouped, then flags bad and
 * already-stored mobile numbers before inserting rows into T_Contact. currentPanel drives the
 * steps: btnNext_Click checks the current step, then SetPanel shows the next panel and runs its
 * loader. Step 2 parses the file, step 3 builds the mapping grid, step 4 lists file columns for
 * group picking, and step 5 resolves the mapping, loads stored numbers and marks error rows.
 * FileDataTable, ErrorRows, DatabaseFieldName, CSVFileColumnNo, MsisdnColumnNo and
 * DuplicateMobileNo are shared across these steps and are filled in that order before
 * UpdateDatabase runs. Nested column styles colour preview cells from ErrorRows and host a combo
 * box for editing the mapping.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using oLib.DBLibrary;
namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for frmImportWizard.
	/// </summary>
	public partial class frmImportWizard : Form
	{
        
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Data.DataSet myDataSet;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox tbFilePath;
		private System.Windows.Forms.Panel panelMapping;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private	System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panelFinish;
		private System.Windows.Forms.Panel panelBrowse;
		public	System.Data.DataTable ObjComboBoxTable;
		private System.Windows.Forms.DataGrid dataGridFields;
		private System.Windows.Forms.ComboBox lstFileGroup;
		private System.Windows.Forms.RadioButton rbPickGroup;
		private System.Windows.Forms.TextBox tbGroup;
		private System.Windows.Forms.ComboBox lstGroup;
		private System.Windows.Forms.RadioButton	rbNewGroup;
		private System.Windows.Forms.RadioButton rbGroup;
		private System.Windows.Forms.RadioButton	rbContact;
		private DataGridComboBoxColumn ComboTextCol;
		private System.Windows.Forms.Panel panelCSVDataShow;
		private System.Windows.Forms.DataGrid DgCSVFile;
		private System.Windows.Forms.GroupBox gbDelimiter;
		private System.Windows.Forms.RadioButton rbComma;
		private System.Windows.Forms.RadioButton rbTab;
		private System.Windows.Forms.RadioButton rbSpace;
		private System.Windows.Forms.RadioButton rbSemicolon;
		private System.Windows.Forms.RadioButton rbOther;
		private System.Windows.Forms.TextBox tbDelimiter;
		private System.Windows.Forms.Label lblDelimiter;
		private	DBHandler dbHandler;
		private System.Windows.Forms.GroupBox gbColor;
		private System.Windows.Forms.Label lblRowInError;
		private System.Windows.Forms.Label lblDuplicateCell;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox gbAction;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.RadioButton rbYes;
		private System.Windows.Forms.RadioButton rbNo;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton rbIgnore;
		private System.Windows.Forms.RadioButton rbUpdate;
		/// <summary>
		/// Wizard step, 1 to 5. Next and Back move it by one before calling SetPanel, and SetPanel
		/// winds it back when step 2 cannot load the file.
		/// </summary>
		public int currentPanel=1;
		/// <summary>
		/// Entries are strings "row|code" or "row|code|cols". row indexes FileDataTable; code 0
		/// marks an invalid row, 1 a number already stored, and 3 a row whose only problem is
		/// over-long values; cols lists, joined by ':', the file column indexes whose values exceed
		/// their field size. Example: "4|1|2:5".
		/// </summary>
		ArrayList ErrorRows=new ArrayList();
		/// <summary>
		/// Parallel with CSVFileColumnNo: entry i names the T_Contact column fed from file column
		/// CSVFileColumnNo[i]. Both are filled by GetDataBaseColumnName.
		/// </summary>
		ArrayList DatabaseFieldName=new ArrayList();
		/// <summary>
		/// Holds boxed ints, which is why every use goes through int.Parse(ToString()).
		/// </summary>
		ArrayList CSVFileColumnNo=new ArrayList();
		/// <summary>
		/// Rows parsed from the import file, all values as strings. SkipRecords replaces it without
		/// the skipped rows, and UpdateDatabase removes each row it inserts, so afterwards it holds
		/// only rows whose number was already stored.
		/// </summary>
		DataTable    FileDataTable=new DataTable("FileData");
		/// <summary>
		/// Receives a copy of every row UpdateDatabase inserts.
		/// </summary>
		DataTable	TempFileDataTable=new DataTable("Temp");
		/// <summary>
		/// Mobile numbers found in T_Contact at step 5, plus every number inserted since, so a
		/// number repeated further down the file is treated as already stored.
		/// </summary>
		ArrayList DuplicateMobileNo=new ArrayList();
		/// <summary>
		/// Index of the file column mapped to Mobile Number. GetAllDuplicateMobileNo sets it, and
		/// the checks, inserts and updates read it.
		/// </summary>
		int MsisdnColumnNo=0;
		int TotalRecords=0;
		/// <summary>
		/// Counts records with at least one value cut to its field size, at most once per record
		/// thanks to isTruncateCount.
		/// </summary>
		int TruncatedRecords=0;
		/// <summary>
		/// Rows not inserted because their number was already stored.
		/// </summary>
		int DuplicateCount=0;
		/// <summary>
		/// Rows dropped by SkipRecords.
		/// </summary>
		int TotalRecordSkiped=0;
		/// <summary>
		/// Set to true before each record is written. GetDatabaseFieldSizeValue clears it on the
		/// first cut, so a record with three long values adds only 1 to TruncatedRecords.
		/// </summary>
		bool isTruncateCount=true;
		private System.ComponentModel.Container components = null;
		public frmImportWizard()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
		}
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
        /// <summary>
        /// Starts on the file-selection step. lstGroup is filled here because step 4 later parses
        /// its SelectedValue as a group id.
        /// </summary>
        private void frmImportWizard_Load(object sender, System.EventArgs e)
        {
            SetPanel(1);
            Common.FillListBox(lstGroup);
        }
		private void button5_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Hides every panel and the group boxes that float over them, so SetPanel can show only
		/// what the next step needs.
		/// </summary>
		private void HideAllPanels()
		{
			panelMapping.Visible=false;
			panelFinish.Visible=false;
			panelCSVDataShow.Visible=false;
			panelBrowse.Visible=false;
			gbColor.Visible=false;
			gbAction.Visible=false;
			lblDelimiter.Visible=false;
			gbDelimiter.Visible=false;

		}
		/// <summary>
		/// Shows the panel for step which and runs that step's loader. Steps past 4 reuse
		/// panelCSVDataShow as the review screen. Every panel lands at the same spot, left 142 and
		/// top 18, with the form height fixed at 320.
		/// </summary>
		private void SetPanel(int which)
		{
			Panel c = null;
			switch(which)
			{
				case 1:
					c=panelBrowse;
					HideAllPanels();
					break;
				case 2:
					// Parses the file with the chosen delimiter. On failure currentPanel, already
					// raised by the caller, is lowered again and the current panel stays visible.
					if(CheckAndPopulateGrid())
					{
						c=panelCSVDataShow;
						HideAllPanels();
						gbDelimiter.Visible=true;
						lblDelimiter.Visible=true;
					}
					else
					{
						currentPanel--;
						return;
					}
					break;
				case 3:
					c=panelMapping;
					// The preview grid stops showing FileDataTable while the mapping step is open.
					DgCSVFile.DataSource=null;
					HideAllPanels();
					// Rebuilt on every entry, so mapping choices made earlier fall back to the
					// automatic matches made by AddCustomDataTableStyle.
					SetUp();
					break;
				case 4:
					c=panelFinish;
					HideAllPanels();
					PopulateCSVFileListBox();
					break;
				// Order matters here: GetDataBaseColumnName fills the field and column lists,
				// GetAllDuplicateMobileNo sets MsisdnColumnNo and loads stored numbers, and
				// CheckDataBeforeImporting needs both to build ErrorRows.
				default:
					c=panelCSVDataShow;
					HideAllPanels();
					gbColor.Visible=true;
					gbAction.Visible=true;
					GetDataBaseColumnName();
					GetAllDuplicateMobileNo();
					CheckDataBeforeImporting();
					break;
			}
			// c is always set at this point, because the only branch that leaves it null returns
			// first.
			c.BackColor = System.Drawing.SystemColors.Control;
			c.Visible=true;
			Height=320;
			c.Left=142;

			c.Top=18;
			// The file preview step sits higher, at top 10.
			if (currentPanel==2)
			{
				c.Top=10;
			}
			if (currentPanel==1)
				btnBack.Enabled=false;
			else
				btnBack.Enabled = true;
		}
		/// <summary>
		/// Steps back one. Returning to step 2 drops the coloured column style that step 5 put on
		/// the preview, so the reparsed file shows in plain columns.
		/// </summary>
		private void btnBack_Click(object sender, System.EventArgs e)
		{
			SetPanel(currentPanel=currentPanel-1);
			if(currentPanel==2)
			{
				DgCSVFile.TableStyles.Clear();
			}
			// Restores the label that step 5 changed to Finish.
			if (currentPanel<5)
				btnNext.Text = "Next >";
		}
		/// <summary>
		/// Checks the current step before moving on: step 2 needs a character when Other is chosen
		/// as delimiter, step 3 needs the mobile column mapped, step 4 needs a usable new group
		/// name, and step 5 runs the import.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			if(currentPanel==2 && rbOther.Checked && tbDelimiter.Text.Trim()=="")
			{
				App.Instance.UserError(this,"Please enter some charecter for other separator");
				return ;
			}
			else if(currentPanel ==3 && IsMobileNoFieldSelected()==false)
			{
				App.Instance.UserInfo(this,"Mobile number is mandatory.Please select textfield for mobile number.");
				return;
			}
			else if(currentPanel==4)
			{
				string gname=tbGroup.Text.Trim();
				if(rbNewGroup.Checked)
				{
					if(gname.Length<=0)
					{
						App.Instance.UserWarning(this,"Group name cannot be blank.");
						return;
					}
					else if(gname.Substring(0,1)=="*")
					{
						App.Instance.UserWarning(this,"Group name cannot start with \"*\".");
						return;
					}
					DistributionRecipient item=new DistributionRecipient();
					if(item.IsGroupExist(gname))
					{
						App.Instance.UserWarning(this,"Gorup " + gname +" already exists.Please try another group name or select group from existing group list option.");
						return;
					}
				}
			}
			else if(currentPanel==5 && gbColor.Visible==true)
			{
				btnNext.Enabled=false;
				btnBack.Enabled=false;
				if(UpdateDatabase()==true)
				{
					// TotalRecords counts every file row, including the ones later skipped or
					// found as duplicates.
					if(TruncatedRecords>0)
						App.Instance.UserInfo(this,TruncatedRecords + " of the " + TotalRecords + " contacts being imported will have some data truncated." );
					if(TotalRecordSkiped >0)
						App.Instance.UserInfo(this,TotalRecordSkiped + " of the " + TotalRecords + " contacts being imported will be skipped due to some incompatible data." );

					App.Instance.UserInfo(this,"Imported process successfully completed.");
					this.DialogResult=DialogResult.OK;
					this.Close();
				}
			}

			// Steps 1 to 4 advance. At step 5 the counter stays put, so an import that returns
			// false leaves the user on the review screen.
			if (currentPanel!=5)
			{
				SetPanel(currentPanel=currentPanel+1);
			}
			if(currentPanel==5)
				btnNext.Text="Finish";

		}
		/// <summary>
		/// Drops from FileDataTable the rows that the review options exclude. With rbNo checked,
		/// any entry carrying a column list of over-long values is skipped. With rbIgnore checked,
		/// code 1 rows (number already stored) are skipped. Code 0 rows are always skipped.
		/// Example: "2|0" and "5|3|1" with rbNo give skip indexes 5 and 2.
		/// </summary>
		private void SkipRecords()
		{
			ArrayList RecordIndex=new ArrayList();
			for(int i=ErrorRows.Count-1;i>=0;i--)
			{
				char[]  splitter = {'|'}; 
				string[] Items={""};
				Items=ErrorRows[i].ToString().Split(splitter);

				if(rbNo.Checked==true && Items.Length>2)
				{
					RecordIndex.Add(int.Parse(Items[0].ToString()));
					TotalRecordSkiped++;
				}
				else if(rbIgnore.Checked==true && int.Parse(Items[1].ToString())==1)
				{
					RecordIndex.Add(int.Parse(Items[0].ToString()));
					TotalRecordSkiped++;
				}
				else if(int.Parse(Items[1].ToString())==0)
				{
					RecordIndex.Add(int.Parse(Items[0].ToString()));
					TotalRecordSkiped++;
				}
			}
			DataTable Temp=new DataTable();
			Temp.TableName="FileData";
			// Clone copies only the schema, so the surviving rows are copied in one by one below.
			Temp=FileDataTable.Clone();

			// A row is kept only when its index is missing from RecordIndex; copyTable is true for
			// rows being dropped.
			for(int i=0;i<FileDataTable.Rows.Count;i++)
			{
				bool copyTable=false;
				for(int j=0;j<RecordIndex.Count;j++)
				{
					if(int.Parse(RecordIndex[j].ToString())==i)
					{
						copyTable=true;
						break;
					}
				}
				if(copyTable==false)
				{
					DataRow Drow=Temp.NewRow();
					object[] Rs=FileDataTable.Rows[i].ItemArray;
					Drow.ItemArray=Rs;
					Temp.Rows.Add(Drow);
				}
			}
			FileDataTable.Rows.Clear();
			FileDataTable=Temp.Copy();
		}
		/// <summary>
		/// Records the row total, drops skipped rows, resolves the target group, then inserts every
		/// remaining row whose number is not already stored. Afterwards it can update the stored
		/// contacts and link new contacts to the chosen group. It returns false when a group check
		/// or a database call fails, after re-enabling the buttons or closing the form.
		/// </summary>
		private bool UpdateDatabase()
		{
			int Gid=0,rowid=0,contactid=0;
			bool pickgroup=true;
			// Schema only; rows are added as they are inserted.
			TempFileDataTable=FileDataTable.Clone();
			// Taken before SkipRecords, so the closing messages compare against the full file.
			TotalRecords=FileDataTable.Rows.Count;
			SkipRecords();
			if(rbGroup.Checked==true)
			{
				// An existing group: its id comes from the list's bound value.
				Gid=int.Parse(lstGroup.SelectedValue.ToString());
			}
			// A new group is saved only when rows remain to import. The step 4 name checks run
			// again just before saving with ParentGroupId 1, and Gid takes the saved item's ID.
			if(rbNewGroup.Checked==true && FileDataTable.Rows.Count>0)
			{
				DistributionRecipient item=new DistributionRecipient();
				string groupname=tbGroup.Text.Trim();
				if(item.IsGroupExist(groupname))
				{
					App.Instance.UserWarning(this,"Gorup " + groupname +" already exists.Please try another group name or select group from existing group list option.");
					btnNext.Enabled=true;
					btnBack.Enabled=true;
					return false;
				}
				if(groupname.Length<=0)
				{
					App.Instance.UserWarning(this,"Group name cannot be blank.");
					btnNext.Enabled=true;
					btnBack.Enabled=true;
					return false;
				}
				else if(groupname.Substring(0,1)=="*")
				{
					App.Instance.UserWarning(this,"Group name cannot start with \"*\".");
					btnNext.Enabled=true;
					btnBack.Enabled=true;
					return false;
				}
				else if(rbNewGroup.Checked==true && FileDataTable.Rows.Count>0)
				{
					DistributionRecipient item2=new DistributionRecipient();
					item2.Name=tbGroup.Text.Trim();
					item2.ParentGroupId=1;
					item2.Save();
					Gid=item2.ID;
				}
			}
			
			// The column list is built once for all rows. With mapped fields A and B it reads
			// "Insert Into T_Contact(A,B) values(".
			string sqlfield="Insert Into T_Contact(";
			string sql="";
			string tempvalue="";
			for(int i=0;i<DatabaseFieldName.Count;i++)
			{
				if(i==0)
					sqlfield +=DatabaseFieldName[i].ToString();
				else
					sqlfield = sqlfield + ","+ DatabaseFieldName[i].ToString();
			}
			sqlfield += ") values(";
			// When groups come from a file column, each distinct value is split on '|'. Every part
			// that is not yet a group and does not start with '*' is saved as a new group before
			// any contact is inserted, so the per-row AddGroup calls find it.
			if(rbPickGroup.Checked==true && FileDataTable.Rows.Count>0)
			{
				ArrayList  SelectedGroup=new ArrayList();
				string fieldname=lstFileGroup.Text;
				//Get All Group name
				foreach(DataRow dr in FileDataTable.Rows)
				{
					if(!SelectedGroup.Contains(dr[fieldname].ToString()))
				    	SelectedGroup.Add(dr[fieldname].ToString());
				}
				DistributionRecipient item1=new DistributionRecipient();
				for(int i=0;i<SelectedGroup.Count;i++)
				{
					
					string GroupName=SelectedGroup[i].ToString().Trim();
					if(GroupName.Length>0)
					{
						char[]  splitter = {'|'}; 
						string[] Items={""};
						// The value is split only when '|' occurs after the first character:
						// "Sales|North" gives two groups, while "|North" stays whole.
						if(GroupName.IndexOf("|",0)>0)
						{
							Items=GroupName.Split(splitter);
						}
						else
							Items[0]=GroupName;
						for(int j=0;j<Items.Length;j++)
						{
							if(item1.IsGroupExist(Items[j].ToString().Trim())==false && Items[j].ToString().Trim().StartsWith("*")==false)
							{
								DistributionRecipient item2=new DistributionRecipient();
								item2.Name=Items[j].ToString();
								item2.ParentGroupId=1;
								item2.Save();
							}
						}
					}
				}
				
			}
			
			// After a row is inserted it is removed from FileDataTable and rowid is lowered, so
			// the same index then points at the next row. Rows left behind are the ones whose
			// number was already stored.
			for(rowid=0;rowid>=0 && rowid<FileDataTable.Rows.Count;rowid++)
			{
				DataRow drow=FileDataTable.Rows[rowid];
				bool IsMobileNoExists=false;
				
				// Finds the mapping slot that holds the mobile column and looks its value up in
				// DuplicateMobileNo, after cutting it to field size and doubling any quotes.
				for(int i=0;i<CSVFileColumnNo.Count;i++)
				{
					if(int.Parse(CSVFileColumnNo[i].ToString())==MsisdnColumnNo)
					{
						IsMobileNoExists=DuplicateMobileNo.Contains(GetDatabaseFieldSizeValue(drow[int.Parse(CSVFileColumnNo[i].ToString())].ToString(),DatabaseFieldName[i].ToString()));
						break;
					}
				}
				if(IsMobileNoExists)
				{
					DuplicateCount++;
				}
				else
				{
					// Builds the value list in mapping order. Empty or blank values become null;
					// the others are cut to field size and wrapped in double quotes. Example:
					// "Ann" and "" give "\"Ann\",null".
					int i=0;
				    for(i=0;i<CSVFileColumnNo.Count;i++)
				    {
					    tempvalue=CheckForNull(drow[int.Parse(CSVFileColumnNo[i].ToString())].ToString());
					    if(i == 0)
					    {
						    if(tempvalue != null)
							    sql= '"' + GetDatabaseFieldSizeValue(tempvalue,DatabaseFieldName[i].ToString()) + '"';
						    else
							    sql= "null";
					    }
					    else
					    {
						    if(tempvalue!=null)
							    sql+= ",\"" + GetDatabaseFieldSizeValue(tempvalue,DatabaseFieldName[i].ToString())+ '"';
						    else
							    sql+=",null";
					    }

				    }
				    string sqlall=sqlfield+sql+")";
					// Lets this record add at most one to TruncatedRecords.
					isTruncateCount=true;
				    try
				    {
					    OleDbConnection con1 =DatabaseManager.Instance.CreateOleDbConnection();
					    OleDbCommand cmd1 = new OleDbCommand();
					    cmd1.Connection=con1;
					    con1.Open();
					    cmd1.CommandText=sqlall;
					    cmd1.ExecuteNonQuery();
					    cmd1=null;
					    con1.Close();
						// Recording the inserted number makes a later row with the same number
						// count as already stored.
						DuplicateMobileNo.Add(drow[MsisdnColumnNo].ToString());
						// For a single target group only the first inserted contact's id is read,
						// as the largest Id among non-deleted contacts just after the insert. The
						// final T_GroupContacts insert links every contact with an Id at or above
						// it.
						if(this.rbGroup.Checked == true || this.rbNewGroup.Checked == true)
						{
							if(pickgroup)
							{
							sqlall="Select Max(Id) As Cid from T_Contact where Deleted=0";
							dbHandler=new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
							OleDbDataAdapter	ContactDataAdapter=(OleDbDataAdapter)dbHandler.getSQLDataAdapter(sqlall);
							DataSet ContactDataSet=new DataSet();
							ContactDataAdapter.Fill(ContactDataSet,"Contact");
							if(ContactDataSet.Tables[0].Rows.Count >=1)
							{
								contactid=int.Parse(ContactDataSet.Tables[0].Rows[0][0].ToString());
							}
							dbHandler=null;
							ContactDataAdapter=null;
							ContactDataSet=null;
							pickgroup=false;
							}
						}
						// For groups taken from the file, the largest non-deleted Id is read again
						// as this row's new contact. Each '|' part that is non-empty and does not
						// start with '*' is passed to AddGroup, and a false result stops the
						// import.
						if(rbPickGroup.Checked==true)
						{
							string partname=drow[lstFileGroup.Text].ToString();
							if(partname!="")
							{
								DistributionRecipient item=new DistributionRecipient();
								try
								{
									OleDbConnection con =DatabaseManager.Instance.CreateOleDbConnection();
									OleDbCommand cmd = new OleDbCommand();
									cmd.Connection=con;
									con.Open();
									int cid=0;
									sqlall="Select Max(Id) As Cid from T_Contact Where Deleted=0";
									cmd.CommandText=sqlall;
									OleDbDataReader drContact=cmd.ExecuteReader();

									if(drContact.Read())
										cid=drContact.GetInt32(0);
									
									drContact.Close();
									cmd=null;
									con.Close();
									string myfieldname=partname;
									char[]  splitter = {'|'}; 
									string[] Items={""};
									if(myfieldname.IndexOf("|",0)>0)
									{
										Items=myfieldname.Split(splitter);
									}
									else
										Items[0]=myfieldname;

									for(i=0;i<Items.Length;i++)
									{
										if(Items[i].Length>0 &&Items[i].StartsWith("*")==false && item.AddGroup(Items[i].Trim(),cid)==false )
										{
											btnNext.Enabled=true;
											btnBack.Enabled=true;
											return false;
										}
									}
									item=null;
								}
								catch(Exception)
								{	
									App.Instance.UserError(this,"Error while trying to access contact .\n" );
									this.Close();
									return false;
								}
							}
						}
						// The row is copied to TempFileDataTable before it is removed, since
						// removal detaches it from FileDataTable.
						DataRow Drow=TempFileDataTable.NewRow();
						object[] Rs=drow.ItemArray;
						Drow.ItemArray=Rs;
						TempFileDataTable.Rows.Add(Drow);
						FileDataTable.Rows.Remove(drow);
						rowid--;
					}
					catch(Exception ex)
					{
						App.Instance.UserError(this,"Error in importing contacts.\n" + ex.Message );
						this.Close();
						return false;
					}
				}
			}
			// Rows still in FileDataTable here are those whose number was already stored. They are
			// updated only after the user confirms the count.
			if(rbUpdate.Checked)
			{
				if(FileDataTable.Rows.Count>0 && App.Instance.UserYesNo(this,"Are you sure you want to update "+FileDataTable.Rows.Count+" existing records?")==DialogResult.Yes)
				{
					UpdateDuplicateRecord(Gid);
				}

			}
			// Gid stays 0 when no group was resolved, and contactid stays 0 when nothing was
			// inserted; either one skips the linking.
			if(rbGroup.Checked == true || this.rbNewGroup.Checked == true)
			{
				if(Gid > 1 && contactid != 0)
				{									
					string sqlall ="Insert Into T_GroupContacts(Contact_id,Group_id) Select id," + Gid + " From t_Contact Where Deleted=0 and Id >=" + contactid ;
					dbHandler=new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
					dbHandler.ExecSQLNoRec(sqlall);
					dbHandler=null;
				}
			}
			return true;
		}
	
		/// <summary>
		/// Returns null for null, empty or all-blank input, and otherwise returns the value
		/// untrimmed.
		/// </summary>
		private string CheckForNull(string Val)
		{
			if (Val !=null && Val.Trim().Length > 0)
				return Val;
			else
				return null;
		}
		/// <summary>
		/// Rebuilds ErrorRows by checking every file row, then gives the preview grid its coloured
		/// style and shows the review options in place of the delimiter choices.
		/// </summary>
		private bool CheckDataBeforeImporting() 
		{
			int rowno=0;
			ErrorRows.Clear();
			foreach(DataRow drow in FileDataTable.Rows)
			{
				Regex NotDigitExpr = new Regex("[^0-9]");
				Regex DigitExpr = new Regex("0*[1-9][0-9]*");
				// Cell [0,3] holds the file column mapped to First Name. A value there starting
				// with '*' marks the whole row invalid. Example: "*Ann" gives "row|0".
				string dbfield=dataGridFields[0,3].ToString();
				if (dbfield.Trim() != ""  && drow[dbfield].ToString().Length > 0 && drow[dbfield].ToString().Trim().Substring(0,1)=="*")
				{
					ErrorRows.Add(rowno+"|" + "0");
					rowno++;
					continue;
				}
				// The mobile value must be 7 to 15 characters long, digits only, and contain at
				// least one non-zero digit, so "0000000" and "07-1234" both fail.
				if(drow[MsisdnColumnNo].ToString().Length < 7 || drow[MsisdnColumnNo].ToString().Length >15 || drow[MsisdnColumnNo]==null || drow[MsisdnColumnNo].ToString()=="" ||  NotDigitExpr.IsMatch(drow[MsisdnColumnNo].ToString())== true || DigitExpr.IsMatch(drow[MsisdnColumnNo].ToString())==false)
				{
					ErrorRows.Add(rowno+"|" + "0");
				}
				else
				{
					// Numbers beginning "44" must have '7' as their third character and be exactly
					// 12 characters long: "447123456789" passes, "441234567890" fails.
					if (drow[MsisdnColumnNo].ToString().Substring(0,2)=="44")
					{
						if( drow[MsisdnColumnNo].ToString().Substring(2,1)!="7" || drow[MsisdnColumnNo].ToString().Length!=12)
						{
							ErrorRows.Add(rowno+"|" + "0");
							rowno++;
							continue;
						}

					}
					bool TemVal=false;
					// A number already stored gives a code 1 entry, which SkipRecords, the
					// colouring and the update option all read.
					for(int i=0; i<DuplicateMobileNo.Count; i++)
					{
						if(DuplicateMobileNo[i].ToString() == drow[MsisdnColumnNo].ToString())
						{
							ErrorRows.Add(rowno+"|" + "1");
							TemVal=true;
							break;
						}
					}
					string str="";
					// Gathers the file column indexes whose values are longer than their field
					// size, for example "2:5".
					for(int i=0;i<CSVFileColumnNo.Count;i++)
					{
						if(IsValueIsLong(drow[int.Parse(CSVFileColumnNo[i].ToString())].ToString(),DatabaseFieldName[i].ToString()))
						{
							if(str=="")
								str=CSVFileColumnNo[i].ToString().ToString();
							else
								str=str + ":"+CSVFileColumnNo[i].ToString();
						}
					}
					if(str!="")
					{
						// A code 1 entry just created gets the list appended, so "4|1" becomes
						// "4|1|2:5". Otherwise a new "4|3|2:5" entry is added.
						if(TemVal)
						{
								ErrorRows[ErrorRows.Count-1]=ErrorRows[ErrorRows.Count-1] + "|" + str;
								
						}
						else
						{
							ErrorRows.Add(rowno+"|3|" + str);
						}
					}
				}
				rowno++;
			}
			AddTableStyle();
			// The action and colour legend boxes are placed relative to the preview grid.
			gbAction.Top=DgCSVFile.Top-100;
			gbAction.Left=DgCSVFile.Left+140;
			gbColor.Top=DgCSVFile.Top-25;
			gbColor.Left=+DgCSVFile.Left+140;

			lblDelimiter.Visible=false;
			gbDelimiter.Visible=false;
			gbColor.Visible=true;
			gbAction.Visible=true;
			return false;

		}

		/// <summary>
		/// Walks the eleven mapping rows. For each row with a file column chosen, it adds
		/// Common.GetDatabaseFieldName(row) and the index of the file column with exactly that
		/// name, keeping both lists in step.
		/// </summary>
		private void GetDataBaseColumnName()
		{
			// The mapping may have changed since the last pass, so both lists are built again.
			DatabaseFieldName.Clear();
			CSVFileColumnNo.Clear();
			for(int rid=0; rid<11;rid++)
			{
				string textfieldname=dataGridFields[rid,3].ToString();
				if(textfieldname !="")
				{
					DatabaseFieldName.Add(Common.GetDatabaseFieldName(rid));
					for(int ix=0;ix < this.FileDataTable.Columns.Count;ix++)
					{
						if(textfieldname.ToString()==this.FileDataTable.Columns[ix].ColumnName)
						{
							CSVFileColumnNo.Add(ix);
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Unknown field names get size 0, so any non-empty value counts as too long for them.
		/// </summary>
		private bool IsValueIsLong(string FieldValue,string FieldName)
		{
			int FieldSize=0;
			FieldSize=GetFieldSize(FieldName);
			if(FieldValue.Length >  FieldSize)
				return true;
			else
				return false;
		}
		/// <summary>
		/// The sizes match the Width column that MakeDataSet shows the user.
		/// </summary>
		private int GetFieldSize(string FieldName)
		{
			
			switch(FieldName)
			{
				case "First_Name":return 15;
				case "Last_Name":return 15;
				case "Nick_Name":return 15;
				case "Email":return 50;
				case "msisdn":return 15;
				case "company":return 50;
				case "custom_field_1":return 15;
				case "custom_field_2":return 15;
				case "custom_field_3":return 15;
				case "custom_field_4":return 15;
				case "custom_field_5":return 15;
				default:return 0;
			}
		}
	
		/// <summary>
		/// Cuts the value to the field size, counting the first cut per record, then doubles every
		/// double quote so the value can sit inside a double-quoted SQL literal. Example: a
		/// 20-character name for a size-15 field keeps its first 15 characters.
		/// </summary>
		private string GetDatabaseFieldSizeValue(string FieldValue,string FieldName)
		{
			int FieldSize=0;
			if(FieldValue==null)
				return FieldValue;
			FieldSize=GetFieldSize(FieldName);
			if(FieldValue.Length >  FieldSize)
			{
				if(isTruncateCount)
				{
					TruncatedRecords++;
					isTruncateCount=false;
				}
				FieldValue=FieldValue.Substring(0,FieldSize);
			}
			return FieldValue.Replace("\"","\"\"");
		}
		/// <summary>
		/// Mapping row 4 is Mobile Number, and column 3 holds the chosen file column.
		/// </summary>
		private bool IsMobileNoFieldSelected()
		{
			if(dataGridFields[4,3].ToString()=="")
				return false;
			else
				return true;
		
		}
		/// <summary>
		/// Next is enabled only once a file has been picked.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog myOpenfileDialog=new OpenFileDialog();
			myOpenfileDialog.InitialDirectory = "c:\\";
			myOpenfileDialog.Filter = "CSV files (*.csv)|*.csv";
			myOpenfileDialog.FilterIndex = 0;
			myOpenfileDialog.RestoreDirectory = true;
			if(myOpenfileDialog.ShowDialog()==DialogResult.OK)
			{
				tbFilePath.Text=myOpenfileDialog.FileName;
				btnNext.Enabled=true;
			}
		}
		/// <summary>
		/// The mapping table has to exist before AddCustomDataTableStyle writes its automatic
		/// matches into the TextField column.
		/// </summary>
		private void SetUp()
		{
			MakeDataSet() ;
			dataGridFields.SetDataBinding(myDataSet, "Import");
			AddCustomDataTableStyle() ;
		}
        /// <summary>
        /// Builds the eleven-row mapping table. Rows 0 to 5 are fixed fields, and rows 6 to 10
        /// carry the current names of the five custom fields. The row order is the index used by
        /// GetDataBaseColumnName, IsMobileNoFieldSelected and the [row,3] lookups.
        /// </summary>
        private void MakeDataSet()
        {
            myDataSet = new DataSet("myDataSet");
            DataTable Tbl = new DataTable("Import");
            DataColumn dt_address = new DataColumn("Address Book Field");
            DataColumn dt_type = new DataColumn("Type");
            DataColumn dt_width = new DataColumn("Width");
            DataColumn dt_textfield = new DataColumn("TextField");
            Tbl.Columns.Add(dt_address);
            Tbl.Columns.Add(dt_type);
            Tbl.Columns.Add(dt_width);
            Tbl.Columns.Add(dt_textfield);
            myDataSet.Tables.Add(Tbl);
            for(int i = 1; i < 12; i++)
            {
                DataRow dr = Tbl.NewRow() ;
                Tbl.Rows.Add(dr);
            }
            Tbl.Rows[0]["Address Book Field"]="First Name";
            Tbl.Rows[1]["Address Book Field"]="Last Name";
            Tbl.Rows[2]["Address Book Field"]="Nick Name";
            Tbl.Rows[3]["Address Book Field"]="Email Address";
            Tbl.Rows[4]["Address Book Field"]="Mobile Number";
            Tbl.Rows[5]["Address Book Field"]="Company";
            Tbl.Rows[6]["Address Book Field"]= MergeFieldManager.Instance.GetCustomField(0).Name.Trim();
            Tbl.Rows[7]["Address Book Field"]= MergeFieldManager.Instance.GetCustomField(1).Name.Trim();
            Tbl.Rows[8]["Address Book Field"]= MergeFieldManager.Instance.GetCustomField(2).Name.Trim();
            Tbl.Rows[9]["Address Book Field"]= MergeFieldManager.Instance.GetCustomField(3).Name.Trim();
            Tbl.Rows[10]["Address Book Field"]= MergeFieldManager.Instance.GetCustomField(4).Name.Trim();
			
            Tbl.Rows[0]["Type"]="String";
            Tbl.Rows[1]["Type"]="String";
            Tbl.Rows[2]["Type"]="String";
            Tbl.Rows[3]["Type"]="String";
            Tbl.Rows[4]["Type"]="String";
            Tbl.Rows[5]["Type"]="String";
            Tbl.Rows[6]["Type"]="String";
            Tbl.Rows[7]["Type"]="String";
            Tbl.Rows[8]["Type"]="String";
            Tbl.Rows[9]["Type"]="String";
            Tbl.Rows[10]["Type"]="String";

            // These widths match the limits in GetFieldSize.
            Tbl.Rows[0]["Width"]="15";
            Tbl.Rows[1]["Width"]="15";
            Tbl.Rows[2]["Width"]="15";
            Tbl.Rows[3]["Width"]="50";
            Tbl.Rows[4]["Width"]="15";
            Tbl.Rows[5]["Width"]="50";
            Tbl.Rows[6]["Width"]="15";
            Tbl.Rows[7]["Width"]="15";
            Tbl.Rows[8]["Width"]="15";
            Tbl.Rows[9]["Width"]="15";
            Tbl.Rows[10]["Width"]="15"; 

            Tbl.Rows[0]["TextField"]="";
            Tbl.Rows[1]["TextField"]="";
            Tbl.Rows[2]["TextField"]="";
            Tbl.Rows[3]["TextField"]="";
            Tbl.Rows[4]["TextField"]="";
            Tbl.Rows[5]["TextField"]="";
            Tbl.Rows[6]["TextField"]="";
            Tbl.Rows[7]["TextField"]="";
            Tbl.Rows[8]["TextField"]="";
            Tbl.Rows[9]["TextField"]="";
            Tbl.Rows[10]["TextField"]=""; 
        }

		/// <summary>
		/// File columns that Common.IsFieldName maps to a row index are written straight into that
		/// row's TextField. The other columns become combo choices after a leading empty choice,
		/// which clears a mapping.
		/// </summary>
		private void AddCustomDataTableStyle()
		{
			DataGridTableStyle myTableStyle = new DataGridTableStyle() ;
			myTableStyle.MappingName = "Import" ;
			myTableStyle.AlternatingBackColor=Color.LightGray;
			DataGridTextBoxColumn nameWithNoHeader = new DataGridTextBoxColumn() ;
			nameWithNoHeader.MappingName = "Address Book Field" ;
			nameWithNoHeader.HeaderText = "Address Book Field" ;
			nameWithNoHeader.Width = 120 ;
			nameWithNoHeader.ReadOnly=true;
			myTableStyle.GridColumnStyles.Add(nameWithNoHeader);

			nameWithNoHeader = new DataGridTextBoxColumn() ;
			nameWithNoHeader.MappingName = "Type" ;
			nameWithNoHeader.HeaderText = "Type" ;
			nameWithNoHeader.Width = 50 ;
			myTableStyle.GridColumnStyles.Add(nameWithNoHeader);
			nameWithNoHeader = new DataGridTextBoxColumn() ;
			nameWithNoHeader.MappingName = "Width" ;
			nameWithNoHeader.HeaderText = "Width" ;
			nameWithNoHeader.Width = 50 ;
			myTableStyle.GridColumnStyles.Add(nameWithNoHeader);
			ComboTextCol = new DataGridComboBoxColumn(new ComboValueChanged(this.MyComboValueChanged));
			ComboTextCol.MappingName = "TextField" ;
			ComboTextCol.HeaderText = "TextField" ;
			ComboTextCol.Width = 100 ;
			myTableStyle.GridColumnStyles.Add(ComboTextCol);
			myTableStyle.AllowSorting=false;
		
			myTableStyle.RowHeadersVisible=false;
			// Rows are made tall enough to hold the combo box that covers a cell while it is
			// edited.
			myTableStyle.PreferredRowHeight = ComboTextCol.ColumnComboBox.Height + 3 ; 
			ComboTextCol.ColumnComboBox.Items.Clear();
			ComboTextCol.ColumnComboBox.Items.Add("");
			for(int i=0;i <this.FileDataTable.Columns.Count;i++)
			{
				int index=Common.IsFieldName(FileDataTable.Columns[i].ColumnName);
				if(index >= 0)
				{
					myDataSet.Tables["Import"].Rows[index][3]=FileDataTable.Columns[i].ColumnName;
				}
				else
				{
					ComboTextCol.ColumnComboBox.Items.Add(FileDataTable.Columns[i].ColumnName);
				}
			}
			ComboTextCol.ColumnComboBox.DropDownStyle=ComboBoxStyle.DropDownList;
			dataGridFields.TableStyles.Clear() ;
			dataGridFields.TableStyles.Add(myTableStyle) ;
		}

		/// <summary>
		/// Selecting the first entry means lstFileGroup.Text always names a file column when groups
		/// are later read from the file.
		/// </summary>
		private void PopulateCSVFileListBox()
		{
			this.lstFileGroup.Items.Clear();
			for(int ix=0;ix < this.FileDataTable.Columns.Count;ix++)
			{
				lstFileGroup.Items.Add(FileDataTable.Columns[ix].ColumnName);
			}
			this.lstFileGroup.SelectedIndex=0;
		}
		/// <summary>
		/// Updates each stored contact whose number matches a remaining row, using the same null
		/// and truncation rules as the insert. It also collects the quoted numbers, for example
		/// "\"123\",\"456\"", for relinking groups.
		/// </summary>
		private void UpdateDuplicateRecord(int Gid)
		{
			string Msisdns="";
			string SQL="";
			for(int rowID=0;rowID>=0 && rowID<FileDataTable.Rows.Count;rowID++)
			{
				DataRow drow=FileDataTable.Rows[rowID];
				DBHandler dbHandler=new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				if(Msisdns=="")
					Msisdns = "\"" + drow[MsisdnColumnNo]+ '"';
				else
					Msisdns = Msisdns + ",\"" + drow[MsisdnColumnNo] + '"';
				isTruncateCount=true;
				SQL="Update T_Contact Set ";
				for(int ix=0;ix < DatabaseFieldName.Count;ix++)
				{
					string tempvalue=CheckForNull(drow[int.Parse(CSVFileColumnNo[ix].ToString())].ToString());
					if(ix == 0)
					{
						if(tempvalue != null)
							SQL+=DatabaseFieldName[ix].ToString() + " = \""+ GetDatabaseFieldSizeValue(tempvalue,DatabaseFieldName[ix].ToString())+'"';
						else
							SQL+=DatabaseFieldName[ix].ToString()  +" = null" ;
					}
					else
					{
						if(tempvalue!=null)
							SQL+= "," + DatabaseFieldName[ix].ToString() + " = \""+ GetDatabaseFieldSizeValue(tempvalue,DatabaseFieldName[ix].ToString())+'"';
						else
							SQL+="," + DatabaseFieldName[ix].ToString()+" =null";
					}
				}

				SQL=SQL + " Where deleted=0 and msisdn=\"" + drow[MsisdnColumnNo] + "\"";
				try
				{
					dbHandler.ExecSQLNoRec(SQL);
				}
				catch(Exception)
				{
					App.Instance.UserError(this,"There was a problem while updating records.\n" );
					this.Close();
					return ;
				}
				// With groups taken from the file, the stored contact is read back and each '|'
				// part not starting with '*' is passed to AddGroup together with the first column
				// of the matched row.
				if(rbPickGroup.Checked)
				{
					SQL="Select * From t_Contact Where deleted=0 and MSISdn=\"" + drow[MsisdnColumnNo]+"\"";
					OleDbDataReader dr=(OleDbDataReader)dbHandler.ExecSQL(SQL);
					if(dr.Read())
					{
						string myfieldname=drow[lstFileGroup.Text].ToString();
						// Group values of one character are ignored here.
						if(myfieldname.Trim().Length > 1)
						{
							char[]  splitter = {'|'}; 
							string[] Items={""};
							if(myfieldname.IndexOf("|",0)>0)
							{
								Items=myfieldname.Split(splitter);
							}
							else
								Items[0]=myfieldname;
							for(int i=0;i<Items.Length;i++)
							{
								if(Items[i].ToString().Trim().StartsWith("*")==false)
								{
									DistributionRecipient item=new DistributionRecipient();
									item.AddGroup(Items[i].ToString(),dr.GetInt32(0));
								}
							}
						}
					}
					dr.Close();
				}
				dbHandler=null;
			}
			// For a chosen group, the links for these numbers are deleted and then inserted again,
			// so each updated contact ends up linked to the group once.
			if(this.rbGroup.Checked == true || this.rbNewGroup.Checked == true)
			{
				SQL="";
				if(Gid > 1 )
				{									
					DBHandler item=new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
					SQL ="Delete From T_GroupContacts Where Group_id=" + Gid +
						" and Contact_id in ( select Id from t_Contact Where deleted=0 and Msisdn in (" + Msisdns +"))";
					item.ExecSQLNoRec(SQL);
					SQL ="Insert Into T_GroupContacts(Contact_id,Group_id) Select id," + Gid +
						" From T_Contact Where deleted=0 and msisdn in (" + Msisdns + ")";
					item.ExecSQLNoRec(SQL);
				}
			}

		}
		/// <summary>
		/// The first line gives the column names, trimmed. Each later line fills one row; extra
		/// fields are dropped and missing ones stay DBNull. Example: header "Name,Mobile" and line
		/// "Ann, 0712" give Name "Ann" and Mobile "0712". Quotes get no special treatment, so a
		/// delimiter inside a value splits it. On error the form closes and whatever was read is
		/// returned.
		/// </summary>
		private DataTable DisplayDelimitedFile(char strDelimiter,string strFilePath)
		{
			DataTable objTable=new DataTable();
			StreamReader objReader=null;
			try 
			{
				DataSet objDataSet=new DataSet();
				DataRow objDataRow;
				int iColumnCount=0;
				char[] splitter = {strDelimiter};  
				string[] Items;
				objDataSet.DataSetName="File";
				objDataSet.Tables.Add("FileData");
				objReader=new StreamReader(strFilePath);
				objReader.BaseStream.Seek(0, SeekOrigin.Begin);
				Items = objReader.ReadLine().Split(splitter);
				foreach(string index1 in Items)
				{
					objDataSet.Tables[0].Columns.Add(index1.Trim());
				}
				int i=0;
				objTable=objDataSet.Tables[0];
				// Peek returns -1 at end of stream, so every remaining line is read.
				while(objReader.Peek() > -1)
				{
					objDataRow=objTable.NewRow();
					Items = objReader.ReadLine().Split(splitter);
					foreach(string index2 in Items)
					{
						objDataRow[iColumnCount]=index2.Trim();
						iColumnCount++;
						if(iColumnCount ==objTable.Columns.Count)
							break;
					}
					iColumnCount=0;
					objTable.Rows.Add(objDataRow);
					i++;
				}
				i=0;
			}
			catch(Exception)
			{
				App.Instance.UserError(this,"Error while accessing data from selected import file.\nPlease check your import file and try again.\n" );
				this.Close();
			}
			finally
			{
				if(objReader!=null)
					objReader.Close();
				objReader=null;
			}
			return objTable;
		}
		/// <summary>
		/// Comma is the default. With Other checked, only the first character typed is used as the
		/// delimiter. A file with a header but no data rows is refused.
		/// </summary>
		private bool CheckAndPopulateGrid()
		{
			char strDelimiter=',';
			if (rbComma.Checked==true)
				strDelimiter=',';
			if (rbTab.Checked==true)
				strDelimiter='\t';
			if (rbSpace.Checked==true)
				strDelimiter=' ';
			if (rbSemicolon.Checked==true)
				strDelimiter=';';
			if (rbOther.Checked==true)
			{
				Char[] temp=this.tbDelimiter.Text.ToCharArray();
				strDelimiter=temp[0];
			}
			FileDataTable=DisplayDelimitedFile(strDelimiter,this.tbFilePath.Text.Trim());
			if(this.FileDataTable.Rows.Count <= 0)
			{
				App.Instance.UserError(this,"Import file does not contain any record.Please try again with some other file.");
				return false;
			}
			DgCSVFile.DataSource=FileDataTable;
			return true;
		}
		/// <summary>
		/// Each preview column gets its own index, so MyGetColorRowCol can colour single cells as
		/// well as whole rows.
		/// </summary>
		private void AddTableStyle()
		{
			DataGridTableStyle myTableStyle = new DataGridTableStyle() ;
			myTableStyle.MappingName = "FileData" ;
			DataGridColoredTextBoxColumn nameWithNoHeader;
			int totalcel=FileDataTable.Columns.Count;
			delegateGetColorRowCol getColor = new delegateGetColorRowCol(MyGetColorRowCol);
			for(int lp=0;lp<totalcel;lp++)
			{
				nameWithNoHeader=new DataGridColoredTextBoxColumn(getColor,lp);
				nameWithNoHeader.HeaderText =FileDataTable.Columns[lp].ColumnName;
				nameWithNoHeader.MappingName=FileDataTable.Columns[lp].ColumnName ;
				myTableStyle.GridColumnStyles.Add(nameWithNoHeader);
			}
			myTableStyle.RowHeadersVisible=false;
			DgCSVFile.TableStyles.Clear() ;
			DgCSVFile.TableStyles.Add(myTableStyle);
			DgCSVFile.DataSource=FileDataTable;
		}
		public void MyComboValueChanged(int rowChanging,object newValue)
		{
			Console.WriteLine("index changed {0} {1}",rowChanging,newValue);
		}
		/// <summary>
		/// Locates MsisdnColumnNo by a case-insensitive match on the mapped mobile column name.
		/// Only values that parse as long go into the IN list, and the numbers the query returns
		/// are appended to DuplicateMobileNo.
		/// </summary>
		private void GetAllDuplicateMobileNo()
		{
			int rowID=0;
			string SQL;
			string MobileNo="";
			string MsisdnFieldName=dataGridFields[4,3].ToString();
			rowID=0;
			for(;rowID<FileDataTable.Columns.Count;rowID++)
			{
				if(FileDataTable.Columns[rowID].ColumnName.ToLower()==MsisdnFieldName.ToLower())
					break;
			}
			MsisdnColumnNo=rowID;
			foreach(DataRow drow in FileDataTable.Rows)
			{
				try
				{
					long myphone=long.Parse(drow[rowID].ToString());
				}
				catch(Exception){continue;}
				if(MobileNo=="")
					MobileNo = '"' + drow[rowID].ToString() + '"';
				else
					MobileNo = MobileNo + ",\""+drow[rowID].ToString() + '"';
			}
			if(MobileNo.Trim()!="")
			{
			SQL="Select msisdn from t_Contact Where Deleted=0 and Msisdn In ("+ MobileNo + ")";
			DataSet DContact=null;
			try
			{
				dbHandler=new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
				DContact=new DataSet();
				OleDbDataAdapter	DContactAdapter=(OleDbDataAdapter)dbHandler.getSQLDataAdapter(SQL);
				DContactAdapter.Fill(DContact,"msisdn");
				foreach(DataRow drow in DContact.Tables[0].Rows)
				{
					DuplicateMobileNo.Add(drow[0].ToString());
				}
			}
			catch(Exception)
			{
				App.Instance.UserError(this,"Error while getting duplicate mobile number from database");
			}
			finally
			{
				DContact=null;
				dbHandler=null;
			}
			}
		}

		/// <summary>
		/// Enables only the input that belongs to the checked grouping option; the other inputs are
		/// disabled.
		/// </summary>
		private void CheckRadio()
		{

			if(rbContact.Checked)
			{
				lstGroup.Enabled=false;
				tbGroup.Enabled=false;
				lstFileGroup.Enabled=false;
			}
			if(rbGroup.Checked)
			{
				lstGroup.Enabled=true;
			}
			else
			{
				lstGroup.Enabled=false;
            }

			if(rbNewGroup.Checked)
			{
				tbGroup.Enabled=true;
			}
			else
			{
				tbGroup.Enabled=false;
			}
			if(rbPickGroup.Checked)
			{
				lstFileGroup.Enabled=true;
			}
			else
			{
				lstFileGroup.Enabled=false;
			}

		}
		private void rbGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckRadio();
		}

		private void rbNewGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckRadio();
		}
		private void rbPickGroup_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckRadio();
		}

		private void rbContact_CheckedChanged(object sender, System.EventArgs e)
		{
			CheckRadio();
		}

		private void rbComma_Click(object sender, System.EventArgs e)
		{
			// Reparses the file so the preview follows the new delimiter.
			CheckAndPopulateGrid();
		}

		private void rbOther_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rbOther.Checked==true)
			{
				this.tbDelimiter.Enabled=true;
			}
			else
			{
				this.tbDelimiter.Enabled=false;
			}
		}

		/// <summary>
		/// Reparses on each key except Backspace, and only while the box holds a character.
		/// </summary>
		private void tbDelimiter_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode != Keys.Back)
				{
					if (this.tbDelimiter.Text.Trim().Length > 0 )
					{
						CheckAndPopulateGrid();
					}
				}
			}
			catch(Exception)
			{
				App.Instance.UserError(this,"There is some problem in importing");
				this.Close();
			}
		}

		private static void ContactDataAdapter_OnRowUpdate(object  sender,OleDbRowUpdatedEventArgs e)
		{ 
			OleDbCommand idcmd=new OleDbCommand("SELECT @@IDENTITY",e.Command.Connection);
			e.Row["Id"]= idcmd.ExecuteScalar();
			e.Row.AcceptChanges();
		}

		/// <summary>
		/// Callback that a DataGridColoredTextBoxColumn uses to ask for a cell's back colour.
		/// </summary>
		public delegate System.Drawing.Color delegateGetColorRowCol(int row, int col);

		/// <summary>
		/// Returns white unless the row has an ErrorRows entry, and only the first entry for a row
		/// is used. Code 0 gives pink, code 1 gives blue, and code 3 stays white. Columns named in
		/// the list turn lavender over the row colour. Example: "4|1|2:5" paints row 4 blue with
		/// columns 2 and 5 lavender.
		/// </summary>
		public Color MyGetColorRowCol(int row, int col) 
		{
			Color ReturnColor = Color.White;
			bool RowExists=false;
			string[] Items={""};
			char[]  splitter = {'|'};
			for(int i=0;i<ErrorRows.Count;i++)
			{
				Items=ErrorRows[i].ToString().Split(splitter);
				if(int.Parse(Items[0])==row)
				{
					RowExists=true;
					break;
				}
			}
			if(RowExists)
			{		
					switch(Items[1])
					{
						case "0":
							ReturnColor = Color.LightPink;
							break;
						case "1":
							ReturnColor = Color.LightBlue;
							break;
					}
					if(Items.Length >2)
					{
						char[]  splitter2 = {':'};
						foreach(string str in Items[2].ToString().Split(splitter2))
						{
							if(int.Parse(str.ToString()) == col)
							{
								
								ReturnColor = Color.Lavender;
								break;
							}
						}
					}
			}
			return ReturnColor;
		}



		/// <summary>
		/// Class to handle coloring individual cells in a DataGrid
		/// </summary>
		public class DataGridColoredTextBoxColumn : DataGridTextBoxColumn
		{

			/// <summary>
			/// The colour callback and this column's index are fixed when the style is built.
			/// </summary>
			private delegateGetColorRowCol _getColorRowCol;
			private int _column;

			public DataGridColoredTextBoxColumn(delegateGetColorRowCol getcolorRowCol,int column)
			{
				_getColorRowCol = getcolorRowCol;
				_column = column;
			}

			/// <summary>
			/// Swaps the brushes for the callback colour with black text. If the lookup throws, the
			/// original brushes are kept, and the cell is drawn in either case.
			/// </summary>
			protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
			{

				try	
				{
					backBrush = new SolidBrush(_getColorRowCol(rowNum,_column));
					foreBrush=new SolidBrush(Color.Black);
				}
				catch (Exception)
					{}// if no row, ignore errors

				finally	
				{
					base.Paint(g, bounds, source, rowNum, backBrush,foreBrush, alignToRight);
				}

			}
		}


		/// <summary>
		/// Raised with the edited row and the combo text whenever the selection changes.
		/// </summary>
		public delegate void ComboValueChanged(int changingRow,object newValue);

		/// <summary>
		/// return a style containing a combo box for a column
		/// </summary>
		public class DataGridComboBoxColumn : DataGridTextBoxColumn
		{
			/// <summary>
			/// Set by Edit; LeaveComboBox uses it with _source to write the choice back to the
			/// right row.
			/// </summary>
			private int _rowNum;
			private ComboValueChanged _valueChanging;
			public NoKeyUpCombo ColumnComboBox=null;
			private CurrencyManager _source = null;   
			/// <summary>
			/// Becomes true once the user commits a selection and is cleared when LeaveComboBox or
			/// Commit writes the value.
			/// </summary>
			private bool _isEditing = false;
			private int _comboIndex=0;
			/// <summary>
			/// ItemAdded marks a temporary item that Edit added for the cell's current text. If the
			/// user leaves without changing the selection, that item is removed again.
			/// </summary>
			private bool IndexChanged=false;
			private bool ItemAdded=false;

			/// <summary>
			/// The combo is created once and reused for every cell in the column.
			/// </summary>
			public DataGridComboBoxColumn(ComboValueChanged valueChanging)
			{
				_valueChanging=valueChanging;
				ColumnComboBox =new NoKeyUpCombo();
				ColumnComboBox.Leave += new EventHandler(LeaveComboBox);
				ColumnComboBox.SelectedIndexChanged+=new EventHandler(ComboIndexChanged);
				ColumnComboBox.SelectionChangeCommitted+=new EventHandler(ComboStartEditing);
			}

			void ComboStartEditing(Object sender,EventArgs e)
			{
				_isEditing=true;
				base.ColumnStartedEditing((Control)sender);
			}

			/// <summary>
			/// Remembers the selected index so LeaveComboBox can remove that item.
			/// </summary>
			void ComboIndexChanged(Object sender,EventArgs e)
			{
				_valueChanging(_rowNum,ColumnComboBox.Text);
				_comboIndex=ColumnComboBox.SelectedIndex;
				IndexChanged=true;
			}
			/// <summary>
			/// Writes the chosen text to the cell, then removes the chosen item (never the blank
			/// first entry), so one file column cannot be mapped to two fields. The combo is hidden
			/// in every case.
			/// </summary>
			void LeaveComboBox(Object sender,EventArgs e)
			{
				if (_isEditing)
				{
					SetColumnValueAtRow(_source, _rowNum, ColumnComboBox.Text);
					if(ColumnComboBox.SelectedIndex != 0)
					{
						ColumnComboBox.Items.Remove(ColumnComboBox.Items[_comboIndex]);
					}
					_isEditing=false;
					Invalidate();
				}
				if(!IndexChanged && ItemAdded)
				{
					ItemAdded=false;
					if(ColumnComboBox.FindStringExact(TextBox.Text.Trim())==ColumnComboBox.Items.Count-1)
					{
						ColumnComboBox.Items.RemoveAt(ColumnComboBox.Items.Count-1);
					}
				}
				IndexChanged=false;
				ColumnComboBox.Hide();
			}


			/// <summary>
			/// Places the combo over the cell's text box and shows it. The index handler is
			/// detached while the text is copied, so setting the text in code raises no change.
			/// Text not found in the list, such as an automatic match, is added as a temporary item
			/// so the combo can show it.
			/// </summary>
			protected override void 
				Edit(CurrencyManager source, int rowNum, Rectangle bounds,
				bool readOnly, string instantText, bool cellIsVisible)
			{
				base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
				_rowNum = rowNum;
				_source = source;
				ColumnComboBox.Parent = TextBox.Parent;
				ColumnComboBox.Location = TextBox.Location;
				ColumnComboBox.Size = new Size(TextBox.Size.Width,ColumnComboBox.Size.Height);
				ColumnComboBox.SelectedIndexChanged -= new EventHandler(ComboIndexChanged);
				ColumnComboBox.Text = TextBox.Text;
				ColumnComboBox.SelectedIndexChanged += new EventHandler(ComboIndexChanged);
				bool match=false;
				TextBox.Visible=false;
				if(TextBox.Text.Length >=1)
				{
					for(int i=0;i<ColumnComboBox.Items.Count;i++)
					{
						if(ColumnComboBox.FindStringExact(TextBox.Text.Trim())>-1)
						{
							match=true;
							break;
						}
					}
					if(!match)
					{
						ItemAdded=true;
						ColumnComboBox.Items.Add(TextBox.Text.Trim());
						ColumnComboBox.Text=TextBox.Text;
					}
					IndexChanged=false;
				}
				ColumnComboBox.Visible=true;
				ColumnComboBox.BringToFront();
				ColumnComboBox.Focus();
			}


			/// <summary>
			/// Writes the combo text only when a selection was committed; it always reports
			/// success.
			/// </summary>
			protected override bool Commit(CurrencyManager dataSource, int rowNum)
			{
				if (_isEditing)
				{
					_isEditing = false;
					SetColumnValueAtRow(dataSource, rowNum, ColumnComboBox.Text);
				}
				return true;
			}


		}

		/// <summary>
		/// this combo box is a slightly modified version of the normal combo that will ignore 
		/// the key_up message that the datagrid will use against it
		/// </summary>
		public class NoKeyUpCombo:ComboBox
		{
			/// <summary>
			/// Key-up window messages are dropped here, and every other message goes on to the
			/// normal combo box handling.
			/// </summary>
			private const int WM_KEYUP=0x0101;

			protected override void WndProc(ref Message m)
			{
				if (m.Msg==WM_KEYUP)
					return;
				base.WndProc(ref m);
			}

		}
}
}
