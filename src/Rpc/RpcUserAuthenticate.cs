/*
 * Checks a user name and password with the UserAuthenticate call. After SetInputParameters, Invoke
 * posts a single User element inside UserAuthenticate. With no success override, Invoke simply
 * returns on "Success". Any other return code leaves Invoke as the exception the base class maps
 * it to, such as UserPasswordInvalidException for "ErrUserPasswordInvalid".
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Melbevik.SmsPress.Rpc
{
	/// <summary>
	/// RPC to represent the UserAuthenticate SmsPress protocol.
	/// </summary>
	public class RpcUserAuthenticate : Rpc
	{
		private string userName;
		private string password;

		/// <param name="parentForm">Parent form (required to handle the download).</param>
		/// <param name="internetConnection">Currently active internet connection to download through.</param>
		public RpcUserAuthenticate( Form parentForm, InternetConnection internetConnection ) : base( parentForm, internetConnection, "UserAuthenticate", "SmsPress", "1.0" )
		{
		}

		public void SetInputParameters( string userName, string password )
		{
			this.userName = userName;
			this.password = password;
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

			xtwr.WriteStartElement( "UserAuthenticate" );
			
			xtwr.WriteStartElement( "User" );
			xtwr.WriteAttributeString( "name", userName );
			xtwr.WriteAttributeString( "password", password );
			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndDocument();

			// Close flushes the writer before the base class closes the stream and waits for the
			// response.
			xtwr.Close();
		}
	}
}
