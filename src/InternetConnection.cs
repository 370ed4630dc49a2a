/*
 * Makes sure the Internet is reachable before an operation. Open reads WinINet's connected-state
 * flags to pick a connection method, then polls an HTTP URL taken from the registry. If the poll
 * fails on a modem connection, it autodials and polls again, and throws one of the two exception
 * types below when it still cannot connect. Close polls again and, only when this instance dialed,
 * asks the client's owner window whether to hang up. The isConnected and
 * dialUpConnectionEstablished fields carry state from Open to Close.
 */
using System;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Melbevik;

namespace Melbevik.SmsPress
{
	public class InternetConnection
	{
		public enum ConnectionMethodType
		{
			Unknown,
			Modem,
			Lan,
			Proxy
		};

		/// <summary>
		/// Bit flags from InternetGetConnectedState; DetermineConnectionMethod tests the first
		/// three.
		/// </summary>
		private const uint INTERNET_CONNECTION_MODEM = 0x01;
		private const uint INTERNET_CONNECTION_LAN = 0x02;
		private const uint INTERNET_CONNECTION_PROXY = 0x04;
		private const uint INTERNET_CONNECTION_MODEM_BUSY = 0x08;
		private const int INTERNET_AUTODIAL_FORCE_ONLINE = 1;
		private const int INTERNET_AUTODIAL_FORCE_UNATTENDED = 2;
		private const int INTERNET_AUTODIAL_FAILIFSECURITYCHECK = 4;

		private const String RegistrySubKey = "InternetConnection";

		private IInternetConnectionClient client;
		private ConnectionMethodType connectionMethod;
		private bool isConnected;
		private bool dialUpConnectionEstablished;
		/// <summary>
		/// Loaded lazily from the registry and cached; a null result is looked up again on the next
		/// read.
		/// </summary>
		private string pollResourceLocation = null;



		private ConnectionMethodType ConnectionMethod
		{
			get {return this.connectionMethod;}
		}
		private string PollResourceLocation
		{
			get {
				if (this.pollResourceLocation == null)
				{
					this.pollResourceLocation = RegistryManager.Instance.GetStringValue("PollResourceLocation", null, RegistrySubKey);
				}
				return this.pollResourceLocation;
			}
		}
		/// <summary>
		/// IntPtr.Zero when there is no client or the client has no owner window; it is passed to
		/// InternetAutodial as the parent window.
		/// </summary>
		private IntPtr ClientOwnerHandle
		{
			get 
			{
				IntPtr dialUpWindowHandle = IntPtr.Zero;
				if (this.client != null)
				{
					IWin32Window dialUpWindow = this.client.IInternetConnectionClient_Owner;
					if (dialUpWindow != null)
					{
						dialUpWindowHandle = dialUpWindow.Handle;
					}
				}
				return dialUpWindowHandle;
			}
		}
		/* External methods */
		[DllImport ("wininet.dll")]
		private static extern bool InternetGetConnectedState (out uint flags, int reserved);
		[DllImport ("wininet.dll")]
		private static extern int InternetAttemptConnect(uint reserved);

		[DllImport ("wininet.dll")]
		private static extern bool InternetAutodial (int flags, IntPtr hwndParent);
		[DllImport ("wininet.dll")]
		private static extern bool InternetAutodialHangup (int reserved);
		/* Constructor */
		public InternetConnection(IInternetConnectionClient client)
		{
			this.client = client;
			this.connectionMethod = ConnectionMethodType.Unknown;
			this.isConnected = false;
			this.dialUpConnectionEstablished = false;
		}
		/* Instance methods */
		private void DetermineConnectionMethod()
		{
			// Tests the bits in order of priority: modem, then LAN, then proxy. For example, flags
			// 0x06 gives Lan, and 0x05 gives Modem.
			uint flags;
			InternetGetConnectedState(out flags, 0);
		
			if ((flags & INTERNET_CONNECTION_MODEM) != 0)
			{
				this.connectionMethod = ConnectionMethodType.Modem;
			}
			else if ((flags & INTERNET_CONNECTION_LAN) != 0)
			{
				this.connectionMethod = ConnectionMethodType.Lan;
			}
			else if ((flags & INTERNET_CONNECTION_PROXY) !=0 )
			{
				this.connectionMethod = ConnectionMethodType.Proxy;
			}
			else 
			{
				this.connectionMethod = ConnectionMethodType.Unknown;
			}
		}
		/// <summary>
		/// A status of 200 sets isConnected to true, and an exception sets it to false; any other
		/// status that does not throw leaves the previous value unchanged.
		/// </summary>
		private void DetermineConnectedState()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(this.PollResourceLocation);
			request.Method = "GET";
		
			try
			{
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();

				HttpStatusCode httpStatus = response.StatusCode;
				response.Close();
			
				if ((int)httpStatus == 200)
				{
					this.isConnected = true;
				}
			}
			catch (Exception)
			{
				this.isConnected = false;
			}
		}
		public void Open()
		{
			this.DetermineConnectionMethod();
			this.DetermineConnectedState();
			// Only a modem connection gets a dial attempt; LAN, proxy or unknown connections that
			// fail the poll go straight to the failure exception.
			if (!this.isConnected && ConnectionMethod == ConnectionMethodType.Modem)
			{
				if (this.Autodial(this.ClientOwnerHandle))
				{
					this.DetermineConnectedState();
				}
				else
				{
					// A failed dial raises the dial-up exception, while a dial that succeeds but
					// is followed by a failed poll falls through to
					// InternetConnectionFailedException.
					throw new InternetConnectionDialUpFailedException();
				}
			}
			if (!this.isConnected)
			{
				throw new InternetConnectionFailedException();
			}
		}
		public void Close()
		{
			this.DetermineConnectedState();
			// The hang-up prompt appears only when this instance's own Autodial succeeded and the
			// poll still succeeds.
			if (this.isConnected && this.dialUpConnectionEstablished)
			{
				DialogResult result = App.Instance.UserYesNo(this.client.IInternetConnectionClient_Owner, "Do you want to disconnect from the Internet now?");
				if (result == DialogResult.Yes)
				{
					this.AutodialHangup();
				}
			}
		}
		private bool Autodial(IntPtr parentHandle)
		{
			// Dials with only the force-online flag.
			int autodialFlags = INTERNET_AUTODIAL_FORCE_ONLINE;
			bool result = InternetAutodial(autodialFlags, parentHandle);
			// Remembering the result lets Close offer to hang up only on connections this instance
			// opened.
			this.dialUpConnectionEstablished = result;
			return result;
		}
		public bool AutodialHangup()
		{
			bool result = InternetAutodialHangup(0);
			return result;
		}
	
	}

	/// <summary>
	/// Both exception types carry a fixed message meant to be shown to the user.
	/// </summary>
	public class InternetConnectionFailedException : System.ApplicationException
	{
		public InternetConnectionFailedException() : base(Msg)
		{
		}
		private static readonly string Msg = 
			"An Internet connection could not be established."
			+ "\n\n"
			+ "Please check that your Internet connection"
			+ "\n"
			+ "is correctly set up and try again."; 

	}
	public class InternetConnectionDialUpFailedException : System.ApplicationException
	{
		public InternetConnectionDialUpFailedException() : base(Msg)
		{
		}
		private static readonly string Msg = 
			"A dial-up Internet connection could not be established."
			+ "\n\n"
			+ "The operation was not completed.";
	}
}
