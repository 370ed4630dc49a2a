/*
 * Sends a full set of user details with the UserInfoUpdate call. SetInputParameters stores the
 * credentials and every profile field, and Invoke posts them as one UserInfo element. Its child
 * names match those RpcUserInfoGet reads. There is no success override and GetOutputParameters
 * returns nothing, so a normal return from Invoke is the only sign of success. Error codes leave
 * Invoke as the exceptions the base class maps.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Melbevik.SmsPress.Rpc
{
	/// <summary>
	/// RPC table to represent the UserInfoUpdate SmsPress protocol.
	/// </summary>
	public class RpcUserInfoUpdate : Rpc
	{
		// Input.
		private string userName;
		private string password;
		private string firstName;
		private string lastName;
		private string email;
		private string mobileNumber;
		private string organisation;
		private string address1;
		private string address2;
		private string address3;
		private string town;
		private string county;
		private string postCode;
		private string countryCode;
		private int marketSectorID;
		/// <summary>
		/// As ints these two cannot be absent: the request always carries a number, which is 0 if
		/// SetInputParameters was never called.
		/// </summary>
		private int purchaseChannelID;

		/// <param name="parentForm">Parent form (required to handle the download).</param>
		/// <param name="internetConnection">Currently active internet connection to download through.</param>
		public RpcUserInfoUpdate( Form parentForm, InternetConnection internetConnection ) : base( parentForm, internetConnection, "UserInfoUpdate", "SmsPress", "1.0" )
		{
		}

		/// <summary>
		/// All sixteen values are replaced on each call, and WriteRequest writes every one of them,
		/// so no field can be left out of the request.
		/// </summary>
		public void SetInputParameters( string userName, string password, string firstName, string lastName, string email, string mobileNumber, string organisation, string address1, string address2, string address3, string town, string county, string postCode, string countryCode, int marketSectorID, int purchaseChannelID )
		{
			this.userName = userName;
			this.password = password;
			this.firstName = firstName;
			this.lastName = lastName;
			this.email = email;
			this.mobileNumber = mobileNumber;
			this.organisation = organisation;
			this.address1 = address1;
			this.address2 = address2;
			this.address3 = address3;
			this.town = town;
			this.county = county;
			this.postCode = postCode;
			this.countryCode = countryCode;
			this.marketSectorID = marketSectorID;
			this.purchaseChannelID = purchaseChannelID;
		}

		public void GetOutputParameters()
		{
		}

		protected override void WriteRequest( Stream stream )
		{
			XmlTextWriter xtwr = new XmlTextWriter( stream, Encoding.UTF8 );

			xtwr.WriteStartDocument();

			xtwr.WriteStartElement( InterfaceName );
			xtwr.WriteAttributeString( "xmlns", SchemaNamespace );
			xtwr.WriteAttributeString( "version", InterfaceVersion );

			xtwr.WriteStartElement( "UserInfoUpdate" );
			
			xtwr.WriteStartElement( "User" );
			xtwr.WriteAttributeString( "name", userName );
			xtwr.WriteAttributeString( "password", password );
			xtwr.WriteEndElement();

			// UserInfo sits after User inside UserInfoUpdate, and all fourteen child elements
			// below are always written, in this fixed order.
			xtwr.WriteStartElement( "UserInfo" );
			
			xtwr.WriteStartElement( "FirstName" );
			// A null or empty string writes no text, leaving an empty FirstName element rather
			// than omitting it; the same holds for each string field below.
			xtwr.WriteString( firstName );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "LastName" );
			xtwr.WriteString( lastName );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "Email" );
			xtwr.WriteString( email );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "MobileNumber" );
			xtwr.WriteString( mobileNumber );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "Organisation" );
			xtwr.WriteString( organisation );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "Address1" );
			xtwr.WriteString( address1 );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "Address2" );
			xtwr.WriteString( address2 );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "Address3" );
			xtwr.WriteString( address3 );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "Town" );
			xtwr.WriteString( town );
			xtwr.WriteEndElement();
			
			xtwr.WriteStartElement( "County" );
			xtwr.WriteString( county );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "PostCode" );
			xtwr.WriteString( postCode );
			xtwr.WriteEndElement();
			
			xtwr.WriteStartElement( "CountryCode" );
			xtwr.WriteString( countryCode );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "MarketSectorID" );
			// ToString uses the current culture, so 42 is written as "42", the form int.Parse in
			// RpcUserInfoGet reads back.
			xtwr.WriteString( marketSectorID.ToString() );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "PurchaseChannelID" );
			xtwr.WriteString( purchaseChannelID.ToString() );
			xtwr.WriteEndElement();

			// These three calls close UserInfo, UserInfoUpdate and the root in turn, before
			// WriteEndDocument and Close flush the body.
			xtwr.WriteEndElement();
			
			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndDocument();

			xtwr.Close();
		}
	}
}
