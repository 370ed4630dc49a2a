/*
 * Pairs the text a combo box shows with a separate data string, so a list can display one value
 * while code reads back the other; ToString supplies the shown text.
 */
using System.Windows.Forms;



namespace Melbevik.SmsPress
{
	// -------------------------------------------------------------------
	public class ComboBoxObject
	// -------------------------------------------------------------------
	{
		private string displayText;

		private string data;



		public string DisplayText
		{
			get { return displayText; }
			set { displayText = value; }
		}



		public string DataText
		{
			get { return data; }
			set { data = value; }
		}



		public ComboBoxObject( string displayText, string dataText )
		{
			this.displayText = displayText;
			this.data = dataText;
		}


		public override string ToString()
		{
			return displayText;
		}
	}
}
