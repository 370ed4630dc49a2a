/*
 * Ties a ListView row to its recipient. The constructor stores the recipient before calling the
 * virtual Update, so overrides can already cast and read it. The base Update sets the icon index
 * to the recipient type's value minus one.
 */
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for RecipientListViewItem.
	/// </summary>
	public class RecipientListViewItem : ListViewItem
	{
		#region Fields
		private Recipient recipient;
        #endregion

		#region Properties

		public Recipient Recipient
		{
			get {return recipient;}
		}
		#endregion
		public RecipientListViewItem(Recipient recipient) : base()
		{
			this.recipient = recipient;
			this.Update();
		}

		public virtual void Update()
		{
			this.ImageIndex = (int)this.Recipient.GetRecipientType() - 1;
		}
	}
}
