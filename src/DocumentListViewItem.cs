using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// List view item bound to a Document.
	/// </summary>
	public class DocumentListViewItem : ListViewItem
	{
		private Document document = null;

		public Document Document
		{
			get { return document; }
            set { document = value; }
		}

		/// <summary>
		/// Does nothing here; subclasses refresh their columns from the bound document.
		/// </summary>
		public virtual void Update()
		{
		}
	}
}
