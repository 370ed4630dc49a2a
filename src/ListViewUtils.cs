/*
 * Picks the list view item to select after items are removed or deselected.
 */
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	public class ListViewUtils
	{
		public ListViewUtils()
		{
		}
		/// <summary>
		/// Returns the first unselected item at or after lastSelectedItemIndex; failing that, it
		/// scans backward from that index, and returns null when every item is selected.
		/// </summary>
		public ListViewItem GetResetSelectedItem(ListView listView, int lastSelectedItemIndex)
		{
			ListViewItem resetSelectedItem = null;
			for (int i = lastSelectedItemIndex; i < listView.Items.Count; i++)
			{
				if (!listView.Items[i].Selected)
				{
					resetSelectedItem = listView.Items[i];
					break;
				}
			}
			if (resetSelectedItem == null)
			{
				for (int i = lastSelectedItemIndex; i >= 0; i--)
				{
					if (!listView.Items[i].Selected)
					{
						resetSelectedItem = listView.Items[i];
						break;
					}
				}
			}
			return resetSelectedItem;
		}
		public static ListViewUtils Instance = new ListViewUtils();

	}
}
