/*
 * Writes the product key verification request as UTF-8 XML. A root element named by InterfaceName
 * carries namespace and version attributes and wraps a UserProductKeyVerify element, which holds
 * the key in a ProductKey value attribute.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;



namespace Melbevik.SmsPress.Rpc
{
	// -------------------------------------------------------------------
 	public class RpcUserProductKeyVerify : Rpc
	// -------------------------------------------------------------------
	{
		private string productKey;

		public RpcUserProductKeyVerify( Form parentForm, InternetConnection internetConnection ) :
			base( parentForm, internetConnection, "UserProductKeyVerify", "SmsPress", "1.0" )
		{
		}

		/// <summary>
		/// Must be called before the request is written; until then the key is null.
		/// </summary>
		public void SetInputParameters( string productKey )
		{
			this.productKey = productKey;
		}

		public void GetOutputParameters(  )
		{
		}

		protected override void WriteRequest( Stream stream )
		{
			XmlTextWriter xtw = new XmlTextWriter( stream, System.Text.Encoding.UTF8 );

			xtw.WriteStartDocument();
		
			xtw.WriteStartElement( InterfaceName );
			xtw.WriteAttributeString( "xmlns", SchemaNamespace );
			xtw.WriteAttributeString( "version", InterfaceVersion );

			xtw.WriteStartElement( "UserProductKeyVerify" );

			xtw.WriteStartElement( "ProductKey" );
			xtw.WriteAttributeString( "value", productKey );
			xtw.WriteEndElement();	// ProductKey
			
			xtw.WriteEndElement();	// UserProductKeyVerify

			xtw.WriteEndElement();
		
			xtw.WriteEndDocument();

			// Closing the writer flushes the buffered XML and also closes the stream passed in.
			xtw.Close();
		}
	}
}
