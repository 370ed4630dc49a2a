/*
 * Sends a batch of SMS messages through the "Dmp" interface. SetInputParameters must run before
 * Invoke, because WriteRequest reads messageDoc. The base Invoke streams one MessageMT element per
 * recipient of the MessageMTDocument, then hands the reply to ProcessSuccessResponse or
 * ProcessErrorResponse. Either way the outcome is reported back to the document. Error codes do
 * not escape Invoke, so callers learn of a failure through GetOutputParameters.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Melbevik.SmsPress.Rpc
{
	/// <summary>
	/// RPC table to represent the MessageMTSend SmsPress protocol.
	/// </summary>
	public class RpcMessageMTSend : Rpc
	{
		private string userName;
		private string password;
		private MessageMTDocument messageDoc;
		/// <summary>
		/// Starts false, and only ProcessErrorResponse ever sets it, and only to true.
		/// </summary>
		private bool messageFailed;

		/// <param name="parentForm">Parent form (required to handle the download).</param>
		/// <param name="internetConnection">Currently active internet connection to download through.</param>
		public RpcMessageMTSend( Form parentForm, InternetConnection internetConnection ) : base( parentForm, internetConnection, "MessageMTSend", "Dmp", "1.0" )
		{
		}

		public void SetInputParameters( string userName, string password, MessageMTDocument messageDoc )
		{
			this.userName = userName;
			this.password = password;
			this.messageDoc = messageDoc;
		}

		public void GetOutputParameters( out bool messageFailed )
		{
			messageFailed = this.messageFailed;
		}

		protected override void WriteRequest( Stream stream )
		{
			XmlTextWriter xtwr = new XmlTextWriter( stream, Encoding.UTF8 );

			xtwr.WriteStartDocument();

			xtwr.WriteStartElement( InterfaceName );
			xtwr.WriteAttributeString( "xmlns", SchemaNamespace );
			xtwr.WriteAttributeString( "version", InterfaceVersion );

			xtwr.WriteStartElement( "Account" );
			xtwr.WriteAttributeString( "name", App.Instance.User.UserName );
			xtwr.WriteAttributeString( "password", App.Instance.User.Password );
			xtwr.WriteEndElement();

			xtwr.WriteStartElement( "MessageMTSend" );
			xtwr.WriteAttributeString( "test", "false" );

			string content;
			string deliverAfter;

			// content is reset from the template on each pass because the merge call rewrites it
			// through ref. Without the reset, every later recipient would get the first
			// recipient's merged text instead of their own.
			foreach ( ContactRecipient contactRecipient in messageDoc.Recipients )
			{
				content = messageDoc.Content.Text;
				MergeFieldManager.Instance.ConvertTextMergeFieldsToRecipientMergeFieldValues( contactRecipient, ref content );
				
				xtwr.WriteStartElement( "MessageMT" );
				xtwr.WriteAttributeString( "type", messageDoc.SmsType.Text );
				xtwr.WriteAttributeString( "class", messageDoc.SmsClass.Value.ToString() );
				
				if ( messageDoc.DeliverAfter.DateTimeSet )
				{
					// 'T' is not a format specifier, so it is written literally: year-month-day,
					// then 24-hour time to the second, with no fraction or zone.
					deliverAfter = messageDoc.DeliverAfter.DateTime.ToString( "yyyy-MM-ddTHH:mm:ss" );
					xtwr.WriteAttributeString( "deliverAfter", deliverAfter );
				}

				xtwr.WriteStartElement( "Originator" );
				xtwr.WriteString( messageDoc.Originator.Text );
				xtwr.WriteEndElement();
				xtwr.WriteStartElement( "Content" );
				xtwr.WriteString( content );
				xtwr.WriteEndElement();

				xtwr.WriteStartElement( "Recipient" );
				xtwr.WriteAttributeString( "userRef", contactRecipient.ID.ToString() );
			
				xtwr.WriteStartElement( "Number" );
				xtwr.WriteString( contactRecipient.Msisdn.Text );
				xtwr.WriteEndElement();
			
				xtwr.WriteEndElement();

				xtwr.WriteEndElement();
			}

			xtwr.WriteEndElement();

			xtwr.WriteEndElement();

			xtwr.WriteEndDocument();

			xtwr.Close();
		}

		protected override void ProcessSuccessResponse( XmlDocument doc, XmlElement rpcResponseElt )
		{
			messageDoc.OnSendSuccess();
		}

		protected override void ProcessErrorResponse( string returnCode )
		{
			string error = "An unknown error occurred.";

			try
			{
				// The base mapping throws for every return code, unknown ones included, so the
				// catch always runs and error always ends up holding that exception's message.
				// Nothing is rethrown, so Invoke returns normally after a server-reported failure.
				base.ProcessErrorResponse( returnCode );
			}
			catch ( Exception ex )
			{
				messageFailed = true;

				error = ex.Message;
			}

			messageDoc.OnSendFailure( error );
		}
	}
}
