using System.Collections;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for ColumnSorter.
	/// </summary>
	public class ColumnSorter : IComparer
	{
		/// <summary>
		/// Index of the sub-item compared; it must exist in every item being sorted.
		/// </summary>
		public int CurrentColumn = 0;		// Specifies the column to be sorted
		/// <summary>
		/// 0 sorts ascending; any other value sorts descending by swapping the arguments.
		/// </summary>
		public int SortingOrder = 0;	
		public ColumnSorter()
		{
		}

		#region IComparer Members

		public int Compare(object x, object y)
		{			
			// Cast the objects to be compared to ListViewItem objects
			ListViewItem listviewX, listviewY;
			// Both arguments must be ListViewItem objects, or the cast throws.
			listviewX = (ListViewItem)x;
			listviewY = (ListViewItem)y;

			// Compare the two items
			if(SortingOrder==0)
				return string.Compare(listviewX.SubItems[CurrentColumn].Text,listviewY.SubItems[CurrentColumn].Text);
			else
				return string.Compare(listviewY.SubItems[CurrentColumn].Text,listviewX.SubItems[CurrentColumn].Text);
		}

		#endregion
	}
}
