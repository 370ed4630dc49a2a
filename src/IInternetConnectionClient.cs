using System.Windows.Forms;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// A user of InternetConnection: gives the window that owns its dial-up and hang-up prompts.
	/// </summary>
	public interface IInternetConnectionClient
	{
		IWin32Window IInternetConnectionClient_Owner { get; }
	}
}
