using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// One page of a wizard: its id, the panel that holds its controls, its name and the
	/// instructions shown above it.
	/// </summary>
	public class WizardPageInfo
	{
		private int id;
		private Panel panel;
		private string name;
		private string instructions;

		public WizardPageInfo(int id, Panel panel, string name, string instructions)
		{
			this.id = id;
			this.panel = panel;
			this.name = name;
			this.instructions = instructions;
		}

		public int ID
		{
			get { return id; }
		}

		public Panel Panel
		{
			get { return panel; }
		}

		public string Name
		{
			get { return name; }
		}

		public string Instructions
		{
			get { return instructions; }
			set { instructions = value; }
		}
	}
}
