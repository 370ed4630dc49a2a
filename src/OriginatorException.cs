/*
 * Exceptions with user-facing messages for each way Originator.Validate rejects sender text:
 * empty, numeric but too long, alphanumeric but too long, or containing disallowed characters.
 */
namespace Melbevik.SmsPress
{
	using System;

	public class OriginatorZeroLengthException : ApplicationException
	{
		public OriginatorZeroLengthException() : base(Msg)
		{
		}
		
		private const string Msg = "The sender ('From') length cannot be zero.";
	}

	public class OriginatorMaxLengthNumericException : ApplicationException
	{
		private static readonly string Msg;

		public OriginatorMaxLengthNumericException() : base(Msg)
		{
		}
		
		/// <summary>
		/// Runs before the first instance is built, so base(Msg) sees the finished text, whose
		/// limit of 16 comes from Originator.MaxLengthNumeric.
		/// </summary>
		static OriginatorMaxLengthNumericException()
		{
			Msg = "The sender ('From') length cannot be greater than " +
				Originator.MaxLengthNumeric +
				" characters if the sender text contains only numbers.";
		}
	}

	public class OriginatorMaxLengthAlphanumericException : ApplicationException
	{
		private static readonly string Msg;

		public OriginatorMaxLengthAlphanumericException() : base(Msg)
		{
		}
		
		/// <summary>
		/// Same pattern, taking the limit of 11 from Originator.MaxLengthAlphanumeric.
		/// </summary>
		static OriginatorMaxLengthAlphanumericException()
		{
			Msg = "The sender ('From') length cannot be greater than " +
				Originator.MaxLengthAlphanumeric +
				" characters if the sender text contains a mix of numbers and letters.";
		}
	}

	public class OriginatorInvalidException : ApplicationException
	{
		public OriginatorInvalidException() : base(Msg)
		{
		}
		
		private const string Msg = "The sender ('From') text contains disallowed characters.\n\nThe sender text may only contain:\n\n(a) numbers;\n\n(b) a mix of numbers, upper or lower case letters, spaces and periods.";
	}
}
