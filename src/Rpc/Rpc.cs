using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace Melbevik.SmsPress.Rpc
{
	/// <summary>
	/// Base class of all R-RPC types cleverly utilising the Template
	/// design pattern.
	/// </summary>
	/// <remarks>
	/// <para>Any values set in the Rpc subclass <i>before</i> the 
	/// <see cref="Invoke"/> method is called are added as parameters to the 
	/// request. Similarly, returned parameters are set in the Rpc subclass
	/// after the <see cref="Invoke"/> exits with no errors.</para>
	/// 
	/// <para>While currently coded in RPC style, i.e. encompassing the full 
	/// method invocation, adding helper methods and responses is expected to
	/// simply provide a traditional standalone method invocation.</para>
	/// </remarks>
	public abstract class Rpc
	{	
		/// <summary>
		/// Registry sub key under which the Rpc settings live; per-Rpc overrides sit one level
		/// below it, under the Rpc Name.
		/// </summary>
		static readonly string RegistrySubKey = "Rpc";

		private Form parentForm = null;
		private InternetConnection internetConnection = null;

		protected abstract void WriteRequest(Stream stream);

		private string name;
		private string interfaceName;
		private string interfaceVersion;

		private string rootEndpoint = null;
		private string rootSchemaNamespace = null;
		private string endpoint = null;
		private string schemaNamespace = null;
		private string responseText = null;

		/// <summary>
		/// Rpc name.
		/// </summary>
		protected string Name
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// SmsPress interface name.
		/// </summary>
		protected string InterfaceName
		{
			get
			{
				return interfaceName;
			}
		}

		/// <summary>
		/// SmsPress interface version.
		/// </summary>
		protected string InterfaceVersion
		{
			get
			{
				return interfaceVersion;
			}
		}

		/// <summary>
		/// Response text (only available post Invoke).
		/// </summary>
		protected string ResponseText
		{
			get
			{
				return responseText;
			}
		}

		/// <summary>
		/// Root endpoint URI (read from the registry).
		/// </summary>
		protected string RootEndpoint
		{
			get
			{
				// Read once and cached. A missing registry value leaves the field null, so the
				// lookup is repeated on every access until a value is found.
				if ( rootEndpoint == null )
				{
					rootEndpoint = RegistryManager.Instance.GetStringValue( "RootEndpoint", null, RegistrySubKey );
				}

				return rootEndpoint;
			}
		}

		/// <summary>
		/// Root schema namespace URI (read from the registry).
		/// </summary>
		protected string RootSchemaNamespace
		{
			get
			{
				// Cached after the first successful read, like RootEndpoint.
				if ( rootSchemaNamespace == null )
				{
					rootSchemaNamespace = RegistryManager.Instance.GetStringValue( "RootSchemaNamespace", null, RegistrySubKey );
				}

				return rootSchemaNamespace;
			}
		}

		/// <summary>
		/// Rpc endpoint URI.
		/// </summary>
		protected string Endpoint
		{
			get
			{
				// Endpoint is resolved once per instance; a later registry change is not seen by
				// this object.
				if ( endpoint == null )
				{
					// Get the specific endpoint node from the registry
					// or use a default built from rootEndpoint.
					endpoint = RegistryManager.Instance.GetStringValue( "Endpoint", null, RegistrySubKey + "\\" + Name );

					// No per-Rpc override, so the root endpoint is concatenated directly with the
					// name. The root must therefore end with a path separator, e.g. a root ending
					// in "/" and Name "UserCreate" give ".../UserCreate.aspx".
					if ( endpoint == null )
					{
						// there's no Endpoint for this Rpc so build one from the root..
						endpoint = RootEndpoint + Name + ".aspx";
					}
				}

				return endpoint;
			}
		}

		/// <summary>
		/// Rpc schemaNamespace URI.
		/// </summary>
		protected string SchemaNamespace
		{
			get
			{
				// Resolved once per instance and cached, like Endpoint.
				if ( schemaNamespace == null )
				{
					// Get the specific schemaNamespace node from the registry
					// or use a default built from rootSchemaNamespace.
					schemaNamespace = RegistryManager.Instance.GetStringValue( "SchemaNamespace", null, RegistrySubKey + "\\" + Name );

					// Same rule as Endpoint: RootSchemaNamespace plus Name plus ".xsd", e.g. a
					// root ending in "/" and Name "UserInfoGet" give ".../UserInfoGet.xsd". The
					// root needs its own trailing separator.
					if ( schemaNamespace == null )
					{
						// there's no SchemaNamespace for this Rpc so build one from the root..
						schemaNamespace = RootSchemaNamespace + Name + ".xsd";
					}
				}

				return schemaNamespace;
			}
		}

		/// <param name="parentForm">Parent form (required to handle the download).</param>
		/// <param name="internetConnection">Currently active internet connection to download through.</param>
		/// <param name="name">The name of the SmsPress request.</param>
		/// <param name="interfaceName">The name of the SmsPress protocol interface.</param>
		/// <param name="interfaceVersion">The version of the SmsPress protocol interface.</param>
		public Rpc( Form parentForm, InternetConnection internetConnection, string name, string interfaceName, string interfaceVersion )
		{
			this.parentForm = parentForm;
			this.internetConnection = internetConnection;

			this.name = name;
			this.interfaceName = interfaceName;
			this.interfaceVersion = interfaceVersion;
		}

		/// <summary>
		/// Invokes the Rpc and receives response.
		/// </summary>
		/// <remarks>
		/// The method is cleverly templated to marshal the specific rpc and 
		/// it's arguments etc. It adheres to the request / response cycle.
		/// 
		/// <para>To use this method, the Rpc inheriting class must provide a
		/// specific method call for WriteRequest</para>
		/// </remarks>
		/// <exception cref="RpcGeneralCommunicationsException">
		/// Thrown after Rpc invocation if the response return code indicates
		/// an unknown failure. Any code which can not be explicitly mapped to
		/// another exception will throw this exception. The message will
		/// include the return code itself.
		/// </exception>
		/// <exception cref="RpcGeneralServerException">
		/// Thrown after Rpc invocation if the response return code indicates
		/// a server error. Any codes grouped in the "server error" category
		/// which can not be explicitly mapped to their own unique exception
		/// will throw this exception. The message will include the return 
		/// code itself.
		/// </exception>
		/// <exception cref="RpcProtocolException">
		/// Thrown after Rpc invocation if the HTTP transport mechanism
		/// indicates an error. Why would this happen? The Response object 
		/// will provide the actual status code returned from the HTTP POST.
		/// </exception>
		public void Invoke()
		{
			// The connection is opened before the request is built, so the POST goes through the
			// active internet connection.
			internetConnection.Open();

			// Build the web request
			HttpWebRequest webReq = ( HttpWebRequest )WebRequest.Create( Endpoint );
			webReq.Method = "POST";
			webReq.Credentials = CredentialCache.DefaultCredentials; 
			webReq.ContentType = "text/xml";

			// Stream the request
			HttpWebResponse webResponse = null;
			// The body is written in full and the stream closed before GetResponse; the request is
			// only sent once its stream is closed.
			Stream requestStream = webReq.GetRequestStream();
			requestStream.ToString();
			WriteRequest( requestStream );
			requestStream.Close();

			try
			{
				// Get the response
				webResponse = ( HttpWebResponse )webReq.GetResponse();
			}
			catch ( WebException ex )
			{
				// An HTTP error status still carries a response. Its status code is kept in the
				// exception and the response is closed so the connection is not held.
				if ( ex.Status == WebExceptionStatus.ProtocolError )
				{
					webResponse = ( HttpWebResponse )ex.Response;
					webResponse.Close();

					throw new RpcProtocolException( webResponse.StatusCode );
				}

				// Other transport failures, such as timeouts or name resolution, are rethrown
				// unchanged to the caller.
				throw ex;
			}

			// Get the response stream and read the web response into a string
			Stream responseStream = webResponse.GetResponseStream();
			// The response is always decoded as UTF-8, matching the encoding the requests are
			// written in.
			StreamReader streamReader = new StreamReader( responseStream, Encoding.UTF8 );
			responseText = streamReader.ReadToEnd();
			// The whole body is already held in responseText, so the response can be closed before
			// parsing.
			webResponse.Close();

			// Load the response into an XmlDocument.
			XmlDocument doc = new XmlDocument();
			// With a null resolver, external DTDs and entities in the response are never fetched.
			doc.XmlResolver = null;
			doc.LoadXml( responseText );

			// Find the rpc response element
			XmlElement rootElt = doc.DocumentElement;
			// The first element named Name + "Response" anywhere under the root is used, e.g.
			// "UserAuthenticateResponse". If there is none, the cast yields null and the next line
			// throws.
			XmlElement rpcResponseElt = ( XmlElement )rootElt.GetElementsByTagName( name + "Response" )[ 0 ];

			// The comparison with "Success" is exact and case-sensitive. A missing attribute gives
			// an empty string, which falls through to the error path.
			string returnCode = rpcResponseElt.GetAttribute( "returnCode" );

			// If there were no errors
			if ( returnCode == "Success" )
			{
				// Do what the Rpc implementer wants done
				ProcessSuccessResponse( doc, rpcResponseElt );
			}
			else
			{
				ProcessErrorResponse( returnCode );
			}
		}

		/// <summary>
		/// Hook for subclasses to read outputs from the response. The default reads nothing.
		/// </summary>
		protected virtual void ProcessSuccessResponse( XmlDocument doc, XmlElement rpcResponseElt )
		{
		}

		/// <summary>
		/// Every path through this method throws. Subclasses that must not throw call it inside a
		/// try and catch the result.
		/// </summary>
		protected virtual void ProcessErrorResponse( string returnCode )
		{
			// Map the return code onto its exception
			switch ( returnCode )
			{
				// Account, transport and internal codes share one general server exception, which
				// carries the raw code in its message.
				case "ErrInternalRetryable":
				case "ErrInternalFatal":
				case "ErrXmlBadlyFormed":
				case "ErrXmlInvalid":
				case "ErrAccountDailySmsLimitExceeded":
				case "ErrAccountMonthlySmsLimitExceeded":
				case "ErrAccountCreditsInsufficient":
				case "ErrAccountNonExistent":
				case "ErrAccountPasswordInvalid":
				case "ErrAccountIPAddressNotAuthorised":
				case "ErrUserRefMaxLength":
					throw new RpcGeneralServerException( returnCode );
				case "ErrOriginatorInvalid":
					throw new OriginatorInvalidException();
				case "ErrContentZeroLength":
					throw new ContentZeroLengthException();
				case "ErrContentMaxLength":
					throw new ContentMaxLengthException();
				case "ErrContentInvalid":
					throw new ContentInvalidException();
				case "ErrNumberLength":
					throw new MsisdnLengthException();
				case "ErrNumberFormat":
					throw new MsisdnFormatException();
				case "ErrTypeInvalid":
					throw new SmsTypeInvalidException();
				case "ErrClassInvalid":
					throw new SmsClassInvalidException();
				// Both block sources map to the same exception, so the user sees one message
				// either way.
				case "ErrNumberBlockedByAccount":
				case "ErrNumberBlockedByMelbevik":
					throw new MsisdnBlockedException();
				case "ErrUserCreditsInsufficient":
					throw new UserCreditsInsufficientException();
				case "ErrUserEmailFormatInvalid":
					throw new UserEmailFormatException();
				case "ErrUserExistent":
					throw new UserExistentException();
				case "ErrUserFirstNameFormatInvalid":
					throw new UserFirstNameFormatException();
				case "ErrUserLastNameFormatInvalid":
					throw new UserLastNameFormatException();
				case "ErrUserNameFormatInvalid":
					throw new UserNameFormatException();
				case "ErrUserNonExistent":
					throw new UserNonExistentException();
				case "ErrUserPasswordFormatInvalid":
					throw new UserPasswordFormatException();
				case "ErrUserPasswordInvalid":
					throw new UserPasswordInvalidException();
				case "ErrSmsPressUserProductKeyNonExistent":
					throw new UserProductKeyNonExistentException();
				case "ErrSmsPressUserProductKeyUserExistent":
					throw new UserProductKeyUserExistentException();
				// All payment provider faults that are not about the card details the user typed
				// map to a single "unable to authorise" exception.
				case "ErrPspProtocol":
				case "ErrPspUnknownError":
				case "ErrPspInternalCommunicationProblem":
				case "ErrPspAmount":
				case "ErrPspParameters":
				case "ErrPspDuplicate":
				case "ErrPspMerchantNonExistent":
				case "ErrPspMerchantCurrencyInvalid":
				case "ErrPspSecurityCodeInvalid":
				case "ErrPspTransactionTimeout":
				case "ErrPspKeyInvalid":
					throw new UserCardUnableToAuthorizeException();
				case "ErrPspTransactionNotAuthorized":
					throw new UserCardNotAuthorizedException();
				case "ErrPspCardStartInvalid":
					throw new UserCardStartInvalidException();
				case "ErrPspCardExpiryInvalid":
					throw new UserCardExpiryInvalidException();
				case "ErrPspCardIssueInvalid":
					throw new UserCardIssueInvalidException();
				case "ErrPspCardNumberInvalid":
					throw new UserCardNumberInvalidException();
				case "ErrPspCardCustomerNameMissing":
					throw new UserCardCustomerNameMissingException();
				case "ErrPspMerchantCardTypeInvalid":
					throw new UserCardTypeInvalidException();
			}

			// Any code not listed, including an empty one, ends here with the code in the message.
			throw new RpcGeneralCommunicationsException( returnCode );
		}
	}

	/// <summary>
	/// Client protocol level exception.
	/// </summary>
	/// <remarks>
	/// See <see cref="Rpc.Invoke"/>.
	/// </remarks>
	public class RpcProtocolException : System.ApplicationException
	{
		// http://www.w3.org/Protocols/rfc2616/rfc2616-sec10.html#sec2
		// http://support.microsoft.com/kb/318380
		static readonly string Msg = "There was a problem communicating with the "
			+ "Melbevik server.\n\n"
			+ "Please check your Internet connection and try again.\n\n"
			+ "Protocol error: ";

		/// <summary>
		/// The message shows the status name, e.g. "Protocol error: NotFound" for a 404.
		/// </summary>
		public RpcProtocolException( HttpStatusCode responseStatusCode ) : base( Msg + responseStatusCode.ToString() )
		{
		}
	}

	/// <summary>
	/// General return code from SmsPress that we can't map to a known error.
	/// </summary>
	/// <remarks>
	/// See <see cref="Rpc.Invoke"/>.
	/// </remarks>
	public class RpcGeneralCommunicationsException : System.ApplicationException
	{
		static readonly string Msg = "There was a problem communicating with the "
			+ "Melbevik server.\n\n"
			+ "If this problem persists, please notify Melbevik support.\n\n"
			+ "RPC error: ";

		/// <summary>
		/// The raw return code is appended so that unmapped codes can still be reported.
		/// </summary>
		public RpcGeneralCommunicationsException( string returnCode ) : base( Msg + returnCode )
		{
		}
	}

	/// <summary>
	/// General server error.
	/// </summary>
	/// <remarks>
	/// See <see cref="Rpc.Invoke"/>.
	/// </remarks>
	public class RpcGeneralServerException : System.ApplicationException
	{
		static readonly string Msg = "A an error occurred on the Melbevik server.\n\n"
			+ "If this problem persists, please notify Melbevik support.\n\n"
			+ "RPC error: ";

		/// <summary>
		/// The raw return code is appended to the message.
		/// </summary>
		public RpcGeneralServerException( string returnCode ) : base( Msg + returnCode )
		{
		}
	}
}
