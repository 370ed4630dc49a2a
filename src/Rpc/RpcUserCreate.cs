/*
 * Registers a new user. SetInputParameters stores the name, password and product key, and Invoke
 * posts them as a User element and a ProductKey element inside UserCreate. Success needs no
 * parsing, so Invoke just returns. Codes such as "ErrUserExistent" or
 * "ErrSmsPressUserProductKeyNonExistent" leave Invoke as UserExistentException or
 * UserProductKeyNonExistentException.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Melbevik.SmsPress.Rpc
{
	/// <summary>
	/// RPC to represent the UserCreate SmsPress protocol.
	/// </summary>
	public class RpcUserCreate : Rpc
	{
		private string userName;
		private string password;
		private string productKey;

		/// <param name="parentForm">Parent form (required to handle the download).</param>
		/// <param name="internetConnection">Currently active internet connection to download through.</param>
		public RpcUserCreate( Form parentForm, InternetConnection internetConnection ) : base( parentForm, internetConnection, "UserCreate", "SmsPress", "1.0" )
		{
		}

		public void SetInputParameters( string userName, string password, string productKey )
		{
			this.userName = userName;
			this.password = password;
			this.productKey = productKey;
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

			xtwr.WriteStartElement( "UserCreate" );
			
			xtwr.WriteStartElement( "User" );
			xtwr.WriteAttributeString( "name", userName );
			xtwr.WriteAttributeString( "password", password );
			xtwr.WriteEndElement();

			// The key goes in a value attribute of its own element, written after User and still
			// inside UserCreate.
			xtwr.WriteStartElement( "ProductKey" );
			xtwr.WriteAttributeString( "value", productKey );
			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndDocument();

			// Close flushes the buffered XML so the whole body is sent before the base class asks
			// for the response.
			xtwr.Close();
		}
	}
}
