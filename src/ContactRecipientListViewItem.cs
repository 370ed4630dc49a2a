/*
 * Fills a list row for a contact with the name as text, then nickname, number and the five custom
 * fields as sub-items, before the base sets the icon.
 */
namespace Melbevik.SmsPress
{
    public class ContactRecipientListViewItem : RecipientListViewItem
    {
        public ContactRecipientListViewItem(ContactRecipient recipient)
            : base(recipient)
        {

        }
        public override void Update()
        {
            ContactRecipient recipient = (ContactRecipient)this.Recipient;

            // Clearing first lets Update run again after an edit without piling up sub-items.
            this.SubItems.Clear();
            this.Text = recipient.GetDisplayText();
            this.SubItems.Add(recipient.NickName);
            this.SubItems.Add(recipient.Msisdn.Text);
            this.SubItems.Add(recipient.CustomField1);
            this.SubItems.Add(recipient.CustomField2);
            this.SubItems.Add(recipient.CustomField3);
            this.SubItems.Add(recipient.CustomField4);
            this.SubItems.Add(recipient.CustomField5);

            base.Update();
        }
    }
}
