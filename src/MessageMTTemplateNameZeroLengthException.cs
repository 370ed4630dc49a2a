/*
 * Thrown by the MessageMTTemplate.Name setter when the trimmed name is empty; it carries a fixed
 * prompt.
 */
namespace Melbevik.SmsPress
{
	using System;

	public class MessageMTTemplateNameZeroLengthException : ApplicationException
	{
		public MessageMTTemplateNameZeroLengthException() : base(Msg)
		{
		}
		
		private const string Msg = "Please enter a message template name.";
	}
}
