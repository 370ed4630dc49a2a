/*
 * Exception with a fixed message asking the user to add at least one message recipient.
 */
using System;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for RecipientsNoneException.
	/// </summary>
	public class RecipientsNoneException : ApplicationException
	{
		private static readonly string Msg = "You must add at least one message recipient.";
		
		public RecipientsNoneException() : base(Msg)
		{
		}
	}
}
