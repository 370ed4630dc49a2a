/*
 * Asks for the user's remaining SMS credits and the list of credit products on offer. The request
 * carries only the user name and password. ProcessSuccessResponse reads the credit count and turns
 * each SmsMTCreditsBillingProduct element into a SmsMTCreditsProduct, and GetOutputParameters
 * returns both.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;



namespace Melbevik.SmsPress.Rpc
{
	// -------------------------------------------------------------------
 	public class RpcUserSmsMTCreditsGet : Rpc
	// -------------------------------------------------------------------
	{
		private string userName;

		private string password;

		private int smsMTCreditsRemaining;

		private ArrayList productList;

		public RpcUserSmsMTCreditsGet( Form parentForm, InternetConnection internetConnection ) :
			base( parentForm, internetConnection, "UserSmsMTCreditsGet", "SmsPress", "1.0" )
		{
		}

		public void SetInputParameters( string userName, string password )
		{
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Gives only the credit count, for callers that do not need the products.
		/// </summary>
		public void GetOutputParameters( out int smsMTCreditsRemaining )
		{
			smsMTCreditsRemaining = this.smsMTCreditsRemaining;
		}

		/// <summary>
		/// productList is null until a success response has been processed, and each later success
		/// replaces it with a new list.
		/// </summary>
		public void GetOutputParameters( out int smsMTCreditsRemaining, out ArrayList productList )
		{
			smsMTCreditsRemaining = this.smsMTCreditsRemaining;
			productList = this.productList;
		}

		protected override void WriteRequest( Stream stream )
		{
			XmlTextWriter xtw = new XmlTextWriter( stream, System.Text.Encoding.UTF8 );

			xtw.WriteStartDocument();
		
			xtw.WriteStartElement( InterfaceName );
			xtw.WriteAttributeString( "xmlns", SchemaNamespace );
			xtw.WriteAttributeString( "version", InterfaceVersion );

			xtw.WriteStartElement( "UserSmsMTCreditsGet" );

			xtw.WriteStartElement( "User" );
			xtw.WriteAttributeString( "name", userName );
			xtw.WriteAttributeString( "password", password );
			xtw.WriteEndElement();	// User

			xtw.WriteEndElement();	// UserSmsMTCreditsGet

			xtw.WriteEndElement();
		
			xtw.WriteEndDocument();

			xtw.Close();
		}

		protected override void ProcessSuccessResponse( XmlDocument doc, XmlElement rpcResponseElt )
		{
			// Takes the first SmsMTCredits element in document order at any depth below the
			// response element.
			XmlElement smsMTCreditsElt = ( XmlElement ) rpcResponseElt.GetElementsByTagName( "SmsMTCredits" )[ 0 ];
			this.smsMTCreditsRemaining = int.Parse( smsMTCreditsElt.InnerText );

			XmlElement staticDataElt = ( XmlElement ) rpcResponseElt.GetElementsByTagName( "StaticData" )[ 0 ];

			productList = new ArrayList();
			XmlElement smsMTCreditsBillingProductList = ( XmlElement ) staticDataElt.GetElementsByTagName( "SmsMTCreditsBillingProductList" )[ 0 ];
			XmlNodeList smsMTCreditsBillingProducts = smsMTCreditsBillingProductList.GetElementsByTagName( "SmsMTCreditsBillingProduct" );
			// An empty product list element yields an empty ArrayList. Each product must hold Name
			// and a BillingOrderLine with Quantity, Code and Amount, or the null from the missing
			// element fails on the next read.
			foreach ( XmlElement smsMTCreditsBillingProductElt in smsMTCreditsBillingProducts )
			{
				XmlElement nameElt = ( XmlElement ) smsMTCreditsBillingProductElt.GetElementsByTagName( "Name" )[ 0 ];
				string name = nameElt.InnerText;

				XmlElement billingOrderLineElt = ( XmlElement ) smsMTCreditsBillingProductElt.GetElementsByTagName( "BillingOrderLine" )[ 0 ];
				XmlElement quantityElt = ( XmlElement ) billingOrderLineElt.GetElementsByTagName( "Quantity" )[ 0 ];
				// short.Parse accepts -32768 to 32767, so a quantity of 40000 throws an
				// OverflowException and no further products are read.
				short quantity = short.Parse( quantityElt.InnerText );
				XmlElement codeElt = ( XmlElement ) billingOrderLineElt.GetElementsByTagName( "Code" )[ 0 ];
				string code = codeElt.InnerText;
				XmlElement amountElt = ( XmlElement ) billingOrderLineElt.GetElementsByTagName( "Amount" )[ 0 ];
				// Invariant culture reads a dot as the decimal point, so 12.50 parses as 12.50
				// under any user culture.
				decimal amount = decimal.Parse( amountElt.InnerText, System.Globalization.CultureInfo.InvariantCulture );

				SmsMTCreditsProduct product = new SmsMTCreditsProduct( name, quantity, code, amount );
				productList.Add( product );
			}
		}
	}
}
