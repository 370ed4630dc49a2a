using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// The export's field mapping window; its one caller only shows it.
	/// </summary>
	public class frmMapping : Form
	{
		public frmMapping()
		{
			this.Text = "Field Mapping";
		}
	}
}
