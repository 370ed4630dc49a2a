/*
 * Fills a list row for a group with its name and seven empty sub-items. That is the same count the
 * contact row adds, so both kinds line up under the same columns.
 */
namespace Melbevik.SmsPress
{
    public class DistributionListViewItem : RecipientListViewItem
    {
        public DistributionListViewItem(DistributionRecipient recipient)
            : base(recipient)
        {

        }
        public override void Update()
        {
            DistributionRecipient recipient = (DistributionRecipient)this.Recipient;

            this.SubItems.Clear();
            this.Text = recipient.GetDisplayText();
            this.SubItems.Add("");
            this.SubItems.Add("");
            this.SubItems.Add("");
            this.SubItems.Add("");
            this.SubItems.Add("");
            this.SubItems.Add("");
            this.SubItems.Add("");
            base.Update();
        }
    }
}
