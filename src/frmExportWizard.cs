/*
 * Exports contacts to a CSV file through a two-step wizard: the first panel picks the target file
 * and the second picks which fields to export. When Finish is clicked, it builds a SQL query from
 * the checked fields and fills a DataSet through OLEDBHandler. It then writes a header row and one
 * line per contact, and a contact that belongs to several groups gets its extra group names added
 * to the same line, separated by "|". The text of the Next button tracks which step the wizard is
 * on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.IO;
using oLib.DBLibrary;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for frmExportWizard.
	/// </summary>
	public partial class frmExportWizard : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panelBrowse;
		private System.Windows.Forms.Panel panelFinish;
		private System.Windows.Forms.TextBox tbFilePath;
		private System.Windows.Forms.CheckedListBox lstCbFieldName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmExportWizard()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			PopulateListBox();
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

		private void frmExportWizard_Load(object sender, System.EventArgs e)
		{
			SetPanel(1);
		}

		/// <summary>
		/// The order of these items matters, because each checked index is passed to
		/// Common.GetDatabaseFieldName and the last item, Group Name, is recognised only by its
		/// position.
		/// </summary>
		private void PopulateListBox()
		{
			lstCbFieldName.Items.Add("First Name");
			lstCbFieldName.Items.Add("Last Name");
			lstCbFieldName.Items.Add("Nick Name");
			lstCbFieldName.Items.Add("Email");
			lstCbFieldName.Items.Add("Mobile No");
			lstCbFieldName.Items.Add("Company");
			lstCbFieldName.Items.Add(MergeFieldManager.Instance.GetCustomField(0).Name.Trim());
			lstCbFieldName.Items.Add(MergeFieldManager.Instance.GetCustomField(1).Name.Trim());
			lstCbFieldName.Items.Add(MergeFieldManager.Instance.GetCustomField(2).Name.Trim());
			lstCbFieldName.Items.Add(MergeFieldManager.Instance.GetCustomField(3).Name.Trim());
			lstCbFieldName.Items.Add(MergeFieldManager.Instance.GetCustomField(4).Name.Trim());
			lstCbFieldName.Items.Add("Group Name");
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Step 1 shows the browse panel and step 2 the finish panel; any other value shows the
		/// browse panel without hiding the finish panel.
		/// </summary>
		private void SetPanel(int which)
		{
			// Panels are stacked.  Hide the old one and show the new one.
			Panel newPanel = null;

			switch(which)
			{
				case 1:
					newPanel = panelBrowse;
					panelFinish.Visible = false;
					btnBack.Enabled = false;
					break;
				case 2:
					newPanel = panelFinish;
					panelBrowse.Visible = false;
					btnBack.Enabled = true;
					break;
				default:
					newPanel = panelBrowse;
					break;
			}
			newPanel.BackColor = System.Drawing.SystemColors.Control;
			newPanel.Visible = true;
			this.Height = 320;
			panelBrowse.Left = 142;
			panelBrowse.Top = 18;
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			SetPanel(1);
			btnNext.Text = "Next >";
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{
			// The first click, when the text reads "Next >", skips this block, moves to step 2 and
			// renames the button to Finish.
			if(btnNext.Text == "Finish")
			{
				int i;
				if(lstCbFieldName.CheckedItems.Count > 0)
				{
					try
					{
						DBHandler dbHandler;
						DataSet ds = new DataSet();
						OleDbDataAdapter dbAdapter;
						String strQuery;

						String strFields = "";
						bool bAddGroupField = false;
						
						// For example, with items 0, 4 and 11 checked, the field list holds the
						// database names for indices 0 and 4, and the group flag is set.
						foreach(int itemChecked in lstCbFieldName.CheckedIndices)
						{
							if(itemChecked != lstCbFieldName.Items.Count - 1)
							{
								if(strFields == "")
								{
									strFields = Common.GetDatabaseFieldName(itemChecked);
								}
								else
								{
									strFields = strFields + "," + Common.GetDatabaseFieldName(itemChecked);
								}
							}
							else
							{
								bAddGroupField = true;
							}
						}
						if(strFields.Trim() != "")
						{
							// ID is always the first column; the writer uses it to group rows and
							// leaves it out of the file.
							strQuery = "Select ID," + strFields;
						}
						else
						{
							strQuery = "Select ID";
						}

						if(bAddGroupField)
						{
							strQuery = strQuery + ",GroupName";
							// If fields other than the group are checked, the outer joins keep
							// contacts that have no group, and the null check allows their missing
							// group row. Ordering by ID keeps each contact's rows together.
							if(lstCbFieldName.CheckedIndices.Count > 1)
							{
								// Ordering by contact ID keeps the rows of a contact that is in
								// several groups next to each other, which the writer needs to
								// join them on one line.
								strQuery = strQuery + " FROM T_Group RIGHT Outer  JOIN (T_Contact LEFT Outer JOIN T_GroupContacts ON T_Contact.ID = T_GroupContacts.Contact_id) ON T_Group.Group_Id = T_GroupContacts.Group_Id where T_Contact.Deleted=0 and (T_Group.Deleted=0 or T_Group.Deleted is null) order by T_Contact.ID";
							}
							else
							{
								// When only Group Name is checked, the groups themselves are
								// exported, with Group_Id renamed to Id so the writer can read the
								// ID column.
								strQuery = "Select Group_Id AS Id,GroupName From T_Group Where Deleted=0 order by GroupName";
							}
						}
						else
						{
							strQuery = strQuery + " From T_Contact where T_Contact.Deleted=0 Order by First_Name Asc ";
						}
						try
						{
							dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
							dbAdapter = (OleDbDataAdapter) dbHandler.getSQLDataAdapter(strQuery);
							dbAdapter.Fill(ds,"Contact");
						}
						catch(Exception)
						{
							App.Instance.UserError(this,"Error when trying to access contacts from database.\n");
							this.Close();
							return;
						}

						// FileMode.Create replaces any file that already exists at this path.
						FileStream fs = new FileStream(tbFilePath.Text.Trim(), FileMode.Create, FileAccess.Write);
						StreamWriter m_streamWriter = new StreamWriter(fs);

						try
						{
							DataTable tblContacts = ds.Tables[0];
							int sCount = tblContacts.Columns.Count;
							
							for (i=1;i<sCount;i++)
							{
								// A column whose name contains "field" after its first character
								// is given the matching custom field name as its header; only the
								// last character is read as the number, so a name ending in 3 uses
								// GetCustomField(2).
								if(tblContacts.Columns[i].ToString().IndexOf("field",0)>0)
								{
									String strField = tblContacts.Columns[i].ToString().Substring(tblContacts.Columns[i].ToString().Length-1,1);
									m_streamWriter.Write(MergeFieldManager.Instance.GetCustomField((int.Parse(strField)-1)).Name.Trim());
								}
								else
								{	
									m_streamWriter.Write(tblContacts.Columns[i]);
								}
								if(i < sCount-1)
									m_streamWriter.Write(",");
							}

							// Keeps the ID of the previous row; a row with the same ID adds only
							// its last column, for example "...,Sales|Support" for a contact that
							// is in two groups.
							String strId = "";
							foreach (DataRow myRow in tblContacts.Rows)
							{
								if(strId != myRow["ID"].ToString())
								{
									strId = myRow["ID"].ToString();
									// Each record begins with a line break, so the header stays on
									// the first line and the file ends without a final newline.
									m_streamWriter.Write(m_streamWriter.NewLine);
									for (i=1;i<sCount;i++)
									{
										// Null values are written as nothing between the commas,
										// so the columns still line up.
										if(!Convert.IsDBNull(myRow[i]))
										{
											m_streamWriter.Write(myRow[i].ToString());
										}
										if(i < sCount-1)
											m_streamWriter.Write(",");
									}
								}
								else
								{
									m_streamWriter.Write("|" + myRow[sCount-1].ToString());
								}
							}
						}
						catch(Exception)
						{
							App.Instance.UserError(this,"Error while creating csv file.\n");
							return;
						}
						finally
						{
							// The writer and the stream are closed even when writing fails and the
							// catch returns.
							m_streamWriter.Close();
							fs.Close();
						}
					}
					catch(Exception ex)
					{
						App.Instance.UserError(this,"There is some problem while exporting data.\n" + ex.Message);
						this.Close();
						return;
					}
					App.Instance.UserInfo(this,"Contacts exported to file successfully.");
					this.Close();
				}
				else
				{
					App.Instance.UserError(this,"Please select at least one field which you want to export.");
					return;
				}
			}
			SetPanel(2);
			btnNext.Text = "Finish";
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			frmMapping frmMapping = new frmMapping();
			frmMapping.Show();
		}

		/// <summary>
		/// Finish can be reached only after a file has been chosen here, because Next is enabled
		/// only at that point.
		/// </summary>
		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			
			saveFileDialog1.InitialDirectory = "c:\\";
			saveFileDialog1.Filter = "CSV files (*.csv)|*.csv" ;
			saveFileDialog1.RestoreDirectory = true;
			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				tbFilePath.Text = saveFileDialog1.FileName;
				btnNext.Enabled = true;
			}
		}
	}
}
