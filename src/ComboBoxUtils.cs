/*
 * Fills a combo box with ComboBoxObject items from a NameValueCollection, then selects or reads
 * items by their data string rather than by index. The selection methods cast every item to
 * ComboBoxObject, so they expect a box filled by Populate.
 */
using System.Windows.Forms;
using System.Collections.Specialized;



namespace Melbevik.SmsPress
{
	// -------------------------------------------------------------------
	public class ComboBoxUtils
	// -------------------------------------------------------------------
	{
		public static ComboBoxUtils Instance = new ComboBoxUtils();


		public ComboBoxUtils()
		{
		}



		public void Populate( ComboBox comboBox, System.Collections.Specialized.NameValueCollection col )
		{
			comboBox.SuspendLayout();
			comboBox.Items.Clear();

			for ( int i = 0; i < col.Count; i++ )
			{
				// NameValueCollection is Name=value (database=display).

				string displayText = col[ i ];
				// When a key was added more than once, the collection joins its values with
				// commas, so one item holds the combined text.
				string dataText = col.GetKey( i );

				comboBox.Items.Add( new ComboBoxObject( displayText, dataText ) );
			}
			
			comboBox.ResumeLayout();
		}



		public void SelectObjectNone( ComboBox comboBox )
		{
			SelectObjectByDataText( comboBox, null );
		}



		public void SelectObjectByDataText( ComboBox comboBox, string dataText )
		{
			comboBox.SuspendLayout();

			bool found = false;

			if ( dataText != null )
			{
				int i = 0;

				// The first item whose data string matches wins, so when data strings repeat, the
				// later items are never selected.
				while ( i < comboBox.Items.Count && !found )
				{
					ComboBoxObject obj = ( ComboBoxObject ) comboBox.Items[ i ];
					
					if ( obj.DataText == dataText )
					{
						comboBox.SelectedIndex = i;
						found = true;
					}
					else
					{
						i++;
					}
				}
			}

			// A null or unmatched data string clears the selection, which is how SelectObjectNone
			// works.
			if ( !found )
			{
				comboBox.SelectedIndex = -1;
			}

			comboBox.ResumeLayout();
		}



		public string GetSelectedObjectDataText( ComboBox comboBox )
		{
			string retVal;
			
			if ( comboBox.SelectedIndex != -1 )
			{
				ComboBoxObject obj = ( ComboBoxObject ) comboBox.SelectedItem;
				return obj.DataText;
			}
			else 
			{
				retVal = null;
			}

			return retVal;
		}
		
	}
}
