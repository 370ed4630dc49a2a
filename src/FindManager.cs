/*
 * Fills a combo box with the non-deleted rows of T_Group, sorted by parent group ID, binding
 * Group_Id as the value and GroupName as the text. Rows with a nonzero parent get a dash prefix so
 * child groups stand apart from top-level ones.
 */
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;

using oLib.DBLibrary;

namespace Melbevik.SmsPress
{
    /// <summary>
    /// This class fills a combo box with the
    /// contact groups from the database
    /// </summary>
    public class FindManager
    {
        DBHandler dbHandler = new OLEDBHandler(DatabaseManager.Instance.ConnectionString);
        
        public FindManager()
        {
        }

        public void FillListBox(ComboBox CBox)
        {
            DataSet ObjDS = new DataSet();
            OleDbDataAdapter ObjDA =
            (OleDbDataAdapter)(dbHandler.getSQLDataAdapter("Select * from T_Group Where Deleted=0 Order by parentGroup_Id"));
            ObjDA.Fill(ObjDS, "Group");

            for (int loopCounter = 0; loopCounter < ObjDS.Tables["Group"].Rows.Count; loopCounter++)
            {
                // Example: a group named Staff with parentgroup_id 4 is shown as ----Staff; the
                // change is made only in the DataSet and is never written back.
                if (int.Parse(ObjDS.Tables["Group"].Rows[loopCounter]["parentgroup_id"].ToString()) != 0)
                {

                    ObjDS.Tables["Group"].Rows[loopCounter]["GroupName"] = "----" + ObjDS.Tables["Group"].Rows[loopCounter]["GroupName"];
                }
            }
            CBox.DataSource = ObjDS.Tables["Group"];
            CBox.ValueMember = "Group_Id";
            CBox.DisplayMember = "GroupName";
        }
    }
}
