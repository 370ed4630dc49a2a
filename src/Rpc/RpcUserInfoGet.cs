/*
 * Fetches a user's profile together with three lookup lists. Invoke posts the credentials; on
 * "Success", ProcessSuccessResponse fills the output fields from the UserInfo element and three
 * collections from StaticData. GetOutputParameters then hands all of these back at once. Before a
 * successful Invoke the strings and collections are null and the two IDs are 0. An error code
 * makes Invoke throw without touching these fields.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Melbevik.SmsPress.Rpc
{
	/// <summary>
	/// RPC to represent the UserInfoGet SmsPress protocol.
	/// </summary>
	public class RpcUserInfoGet : Rpc
	{
		// Input.
		private string userName;
		/// <summary>
		/// Sent only as attributes of the User element, so SetInputParameters must be called before
		/// Invoke.
		/// </summary>
		private string password;

		// Output.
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
		private int purchaseChannelID;

		/// <summary>
		/// Each maps a code or id string to a display name, kept in the order the server listed
		/// them.
		/// </summary>
		private NameValueCollection countryCollection;
		private NameValueCollection marketSectorCollection;
		private NameValueCollection purchaseChannelCollection;

		/// <param name="parentForm">Parent form (required to handle the download).</param>
		/// <param name="internetConnection">Currently active internet connection to download through.</param>
		public RpcUserInfoGet( Form parentForm, InternetConnection internetConnection ) : base( parentForm, internetConnection, "UserInfoGet", "SmsPress", "1.0" )
		{
		}

		public void SetInputParameters( string userName, string password )
		{
			this.userName = userName;
			this.password = password;
		}

		/// <summary>
		/// Values are only meaningful after Invoke has returned; the caller receives the same
		/// collection instances this object holds.
		/// </summary>
		public void GetOutputParameters( out string firstName, out string lastName, out string email, out string mobileNumber, out string organisation, out string address1, out string address2, out string address3, out string town, out string county, out string postCode, out string countryCode, out int marketSectorID, out int purchaseChannelID, out NameValueCollection countryCollection, out NameValueCollection marketSectorCollection, out NameValueCollection purchaseChannelCollection )
		{
			firstName = this.firstName;
			lastName = this.lastName;
			email = this.email;
			mobileNumber = this.mobileNumber;
			organisation = this.organisation;
			address1 = this.address1;
			address2 = this.address2;
			address3 = this.address3;
			town = this.town;
			county = this.county;
			postCode = this.postCode;
			countryCode = this.countryCode;
			marketSectorID = this.marketSectorID;
			purchaseChannelID = this.purchaseChannelID;

			countryCollection = this.countryCollection;
			marketSectorCollection = this.marketSectorCollection;
			purchaseChannelCollection = this.purchaseChannelCollection;
		}

		protected override void WriteRequest( Stream stream )
		{
			XmlTextWriter xtwr = new XmlTextWriter( stream, Encoding.UTF8 );

			xtwr.WriteStartDocument();

			xtwr.WriteStartElement( InterfaceName );
			xtwr.WriteAttributeString( "xmlns", SchemaNamespace );
			xtwr.WriteAttributeString( "version", InterfaceVersion );

			xtwr.WriteStartElement( "UserInfoGet" );
			
			xtwr.WriteStartElement( "User" );
			xtwr.WriteAttributeString( "name", userName );
			xtwr.WriteAttributeString( "password", password );
			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndDocument();

			xtwr.Close();
		}

		protected override void ProcessSuccessResponse( XmlDocument doc, XmlElement rpcResponseElt )
		{
			// GetElementsByTagName searches all descendants, not just direct children, and [0]
			// takes the first match in document order. When nothing matches, the indexer gives
			// null and the next dereference throws NullReferenceException out of Invoke, so every
			// element read below must be present.
			XmlElement userInfoElt = ( XmlElement )rpcResponseElt.GetElementsByTagName( "UserInfo" )[ 0 ];

			// First name.
			XmlElement firstNameElt = ( XmlElement )userInfoElt.GetElementsByTagName( "FirstName" )[ 0 ];
			// InnerText joins all text beneath the element; an element with no content gives an
			// empty string.
			firstName = firstNameElt.InnerText;

			// Last name.
			XmlElement lastNameElt = ( XmlElement )userInfoElt.GetElementsByTagName( "LastName" )[ 0 ];
			lastName = lastNameElt.InnerText;

			// Email.
			XmlElement emailElt = ( XmlElement )userInfoElt.GetElementsByTagName( "Email" )[ 0 ];
			email = emailElt.InnerText;

			// MobileNumber.
			XmlElement mobileNumberElt = ( XmlElement )userInfoElt.GetElementsByTagName( "MobileNumber" )[ 0 ];
			mobileNumber = mobileNumberElt.InnerText;

			// Organisation.
			XmlElement organisationElt = ( XmlElement )userInfoElt.GetElementsByTagName( "Organisation" )[ 0 ];
			organisation = organisationElt.InnerText;

			// Address1.
			XmlElement address1Elt = ( XmlElement )userInfoElt.GetElementsByTagName( "Address1" )[ 0 ];
			address1 = address1Elt.InnerText;
			
			// Address2.
			XmlElement address2Elt = ( XmlElement )userInfoElt.GetElementsByTagName( "Address2" )[ 0 ];
			address2 = address2Elt.InnerText;
			
			// Address3.
			XmlElement address3Elt = ( XmlElement )userInfoElt.GetElementsByTagName( "Address3" )[ 0 ];
			address3 = address3Elt.InnerText;

			// Town.
			XmlElement townElt = ( XmlElement )userInfoElt.GetElementsByTagName( "Town" )[ 0 ];
			town = townElt.InnerText;
			
			// County.
			XmlElement countyElt = ( XmlElement )userInfoElt.GetElementsByTagName( "County" )[ 0 ];
			county = countyElt.InnerText;
			
			// PostCode.
			XmlElement postCodeElt = ( XmlElement )userInfoElt.GetElementsByTagName( "PostCode" )[ 0 ];
			postCode = postCodeElt.InnerText;

			// CountryCode.
			XmlElement countryCodeElt = ( XmlElement )userInfoElt.GetElementsByTagName( "CountryCode" )[ 0 ];
			countryCode = countryCodeElt.InnerText;
			
			// MarketSectorID.
			XmlElement marketSectorIDElt = ( XmlElement )userInfoElt.GetElementsByTagName( "MarketSectorID" )[ 0 ];
			// int.Parse uses the current culture and throws FormatException on non-numeric text.
			// For example, "12" gives 12, while an empty element throws.
			marketSectorID = int.Parse( marketSectorIDElt.InnerText );

			// PurchaseChannelID.
			XmlElement purchaseChannelIDElt = ( XmlElement )userInfoElt.GetElementsByTagName( "PurchaseChannelID" )[ 0 ];
			purchaseChannelID = int.Parse( purchaseChannelIDElt.InnerText );

			// CountryList.
			XmlElement staticDataElt = ( XmlElement )rpcResponseElt.GetElementsByTagName( "StaticData" )[ 0 ];

			// A new collection is made on every successful Invoke, so a repeated call replaces the
			// previous list instead of appending to it.
			countryCollection = new NameValueCollection();

			XmlElement countryListElt = ( XmlElement )staticDataElt.GetElementsByTagName( "CountryList" )[ 0 ];

			XmlNodeList countryNodeList = countryListElt.GetElementsByTagName( "Country" );
			
			foreach ( XmlElement countryElt in countryNodeList )
			{
				string code = countryElt.GetAttribute( "code" );
				string name = countryElt.GetAttribute( "name" );

				// NameValueCollection merges duplicate keys: adding code "A" with name "X" and
				// then with "Y" makes Get("A") return "X,Y".
				countryCollection.Add( code, name );
			}

			// MarketSectorList.
			marketSectorCollection = new NameValueCollection();

			XmlElement marketSectorListElt = ( XmlElement )staticDataElt.GetElementsByTagName( "MarketSectorList" )[ 0 ];

			XmlNodeList marketSectorNodeList = marketSectorListElt.GetElementsByTagName( "MarketSector" );
			
			foreach ( XmlElement marketSectorElt in marketSectorNodeList )
			{
				string id = marketSectorElt.GetAttribute( "id" );
				string name = marketSectorElt.GetAttribute( "name" );

				// The ids stay strings here, although marketSectorID and purchaseChannelID are
				// parsed to int. Callers therefore match them by text, for example marketSectorID
				// 3 against key "3".
				marketSectorCollection.Add( id, name );
			}

			// PurchaseChannelList.
			purchaseChannelCollection = new NameValueCollection();

			XmlElement purchaseChannelListElt = ( XmlElement )staticDataElt.GetElementsByTagName( "PurchaseChannelList" )[ 0 ];

			XmlNodeList purchaseChannelNodeList = purchaseChannelListElt.GetElementsByTagName( "PurchaseChannel" );
			
			foreach ( XmlElement purchaseChannelElt in purchaseChannelNodeList )
			{
				string id = purchaseChannelElt.GetAttribute( "id" );
				string name = purchaseChannelElt.GetAttribute( "name" );

				purchaseChannelCollection.Add( id, name );
			}
		}
	}
}
