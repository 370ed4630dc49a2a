using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// The export's field mapping window; its one caller only shows it.
	/// </summary>
	public class frmMapping : Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMapping()
		{
			this.Text = "Field Mapping";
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
	}
}
