/*
 * Shows one outgoing message as a list view row. The item text is the originator, followed by
 * sub-items for recipients, sent time and status name, with an icon picked from the status.
 */
using System.Windows.Forms;

namespace Melbevik.SmsPress {
	/// <summary>
	/// A message list view item.
	/// </summary>
	public class MessageMTListViewItem : DocumentListViewItem {
		#region Constructors/Destructors
		public MessageMTListViewItem(Document document) {
			this.Document = document;
			Update();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Update list view item.
		/// </summary>
		public override void Update() {
			MessageMTDocument message = (MessageMTDocument)this.Document;
			
			// Sub-items are cleared first, so repeated updates replace the row's columns instead
			// of appending more.
			this.SubItems.Clear();
			this.Text = message.Originator.Text;

			this.SubItems.Add(message.RecipientsDisplayText);			

			this.SubItems.Add(message.Sent.ToString());
			this.SubItems.Add(MessageMTStatus.GetName(message.Status));
			// Statuses with no case here, such as New, leave the previous ImageIndex unchanged.
			switch (message.Status) {
				case MessageMTStatus.StatusType.Draft:
					this.ImageIndex = (int)IconType.Draft;
					break;
				case MessageMTStatus.StatusType.SendPending:
					this.ImageIndex = (int)IconType.SendPending;
					break;
				case MessageMTStatus.StatusType.SendFailed:
					this.ImageIndex = (int)IconType.SendFailed;
					break;
				case MessageMTStatus.StatusType.Done:
					this.ImageIndex = (int)IconType.Done;
					break;
			}
		}
		#endregion

		#region Enums
		public enum IconType {
			Draft = 0,
			SendPending = 1,
			Done = 2,
			SendFailed = 3,
		}
		#endregion
	}
}
