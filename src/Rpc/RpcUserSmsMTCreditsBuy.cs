/*
 * Builds a request to buy SMS credits and reads back the order confirmation. Callers first pass
 * the user, password, chosen product and card to SetInputParameters. The request is then written
 * as nested XML, with the credentials as User attributes and the card and order line as child
 * elements. ProcessSuccessResponse fills the three response fields that GetOutputParameters hands
 * out.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml;



namespace Melbevik.SmsPress.Rpc
{
	// -------------------------------------------------------------------
 	public class RpcUserSmsMTCreditsBuy : Rpc
	// -------------------------------------------------------------------
	{
		// Request members

		private string userName;

		private string password;

		private SmsMTCreditsProduct product;

		private UserCreditCard card;

		// Response members

		private int smsMTCreditsBought;

		private int smsMTCreditsRemaining;

		private decimal orderAmount;

		public RpcUserSmsMTCreditsBuy( Form parentForm, InternetConnection internetConnection ) :
			base( parentForm, internetConnection, "UserSmsMTCreditsBuy", "SmsPress", "1.0" )
		{
		}

		public void SetInputParameters( string userName, string password, SmsMTCreditsProduct product, UserCreditCard card )
		{
			this.userName = userName;
			this.password = password;
			this.product = product;
			this.card = card;
		}

		/// <summary>
		/// The values stay zero until a success response has been processed.
		/// </summary>
		public void GetOutputParameters( out int smsMTCreditsBought, out int smsMTCreditsRemaining, out decimal orderAmount )
		{
			smsMTCreditsBought = this.smsMTCreditsBought;
			smsMTCreditsRemaining = this.smsMTCreditsRemaining;
			orderAmount = this.orderAmount;
		}

		/// <summary>
		/// Element order here is the order sent: User first, then BillingOrder with the card
		/// details before the order line.
		/// </summary>
		protected override void WriteRequest( Stream stream )
		{
			XmlTextWriter xtw = new XmlTextWriter( stream, System.Text.Encoding.UTF8 );

			xtw.WriteStartDocument();
		
			xtw.WriteStartElement( InterfaceName );
			xtw.WriteAttributeString( "xmlns", SchemaNamespace );
			xtw.WriteAttributeString( "version", InterfaceVersion );

			xtw.WriteStartElement( "UserSmsMTCreditsBuy" );

			xtw.WriteStartElement( "User" );
			xtw.WriteAttributeString( "name", userName );
			xtw.WriteAttributeString( "password", password );
			xtw.WriteEndElement();	// User

			xtw.WriteStartElement( "BillingOrder" );

			xtw.WriteStartElement( "BillingOrderCardDetails" );
			xtw.WriteStartElement( "CustomerName" );
			// WriteString escapes characters such as & and < in the card fields, so any text is
			// carried as element content.
			xtw.WriteString( card.CustomerName );
			xtw.WriteEndElement();	// CustomerName
			xtw.WriteStartElement( "Number" );
			xtw.WriteString( card.Number );
			xtw.WriteEndElement();	// Number
			xtw.WriteStartElement( "Start" );
			xtw.WriteString( card.Start );
			xtw.WriteEndElement();	// Start
			xtw.WriteStartElement( "Expiry" );
			xtw.WriteString( card.Expiry );
			xtw.WriteEndElement();	// Expiry
			xtw.WriteStartElement( "Issue" );
			xtw.WriteString( card.Issue );
			xtw.WriteEndElement();	// Issue
			xtw.WriteEndElement();	// BillingOrderCardDetails
			
			xtw.WriteStartElement( "BillingOrderLine" );
			xtw.WriteStartElement( "Quantity" );
			// Quantity and code are sent as ToString text; the element names match those read back
			// from the product list in RpcUserSmsMTCreditsGet.
			xtw.WriteString( product.Quantity.ToString() );
			xtw.WriteEndElement();	// Quantity
			xtw.WriteStartElement( "Code" );
			xtw.WriteString( product.Code.ToString() );
			xtw.WriteEndElement();	// Code
			xtw.WriteEndElement();	// BillingOrderLine

			xtw.WriteEndElement();	// BillingOrder

			xtw.WriteEndElement();	// UserSmsMTCreditsBuy

			xtw.WriteEndElement();
		
			xtw.WriteEndDocument();

			xtw.Close();
		}

		protected override void ProcessSuccessResponse( XmlDocument doc, XmlElement rpcResponseElt )
		{
			XmlElement element;
			// GetElementsByTagName matches exact names at any depth, so the search for
			// SmsMTCredits below does not pick up SmsMTCreditsBought. A missing element leaves a
			// null, and the next read from it throws.
			XmlElement smsMTCreditsOrderConfirmation = ( XmlElement ) rpcResponseElt.GetElementsByTagName( "SmsMTCreditsOrderConfirmation" )[ 0 ];

			element = ( XmlElement ) smsMTCreditsOrderConfirmation.GetElementsByTagName( "SmsMTCredits" )[ 0 ];
			// int.Parse throws on empty or non-numeric text, so a failure here leaves the later
			// fields at their earlier values.
			this.smsMTCreditsRemaining = int.Parse( element.InnerText );

			element = ( XmlElement ) smsMTCreditsOrderConfirmation.GetElementsByTagName( "SmsMTCreditsBought" )[ 0 ];
			this.smsMTCreditsBought = int.Parse( element.InnerText );

			element = ( XmlElement ) smsMTCreditsOrderConfirmation.GetElementsByTagName( "Amount" )[ 0 ];
			// The amount is read with a dot as its decimal separator, whatever the user's culture.
			this.orderAmount = decimal.Parse( element.InnerText, System.Globalization.CultureInfo.InvariantCulture );
		}
	}
}
