using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for frmFind.
	/// </summary>
	public class frmFind : frmFindControl
	{
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Holds the type given to the constructor, or empty when the form is built without one.
		/// </summary>
		private string purpose = "";

		/// <summary>
		/// The type is passed to the base form and also kept here in purpose.
		/// </summary>
		public frmFind(string type) : base (type)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.purpose=type;
		}
		/// <summary>
		/// Builds the form with no type, so purpose stays empty.
		/// </summary>
		public frmFind() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.purpose="";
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFind));
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 500);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "frmFind";
			this.ShowInTaskbar = false;
			this.Text = "Find Contacts";
			this.Load += new System.EventHandler(this.frmFind_Load);

		}
		#endregion

		private void frmFind_Load(object sender, System.EventArgs e)
		{
	
		}
	}
}
