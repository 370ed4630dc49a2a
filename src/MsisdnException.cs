/*
 * Exceptions carrying user-facing messages for rejected mobile numbers. The length message takes
 * its bounds from Msisdn.
 */
namespace Melbevik.SmsPress
{
	using System;

	public class MsisdnLengthException : ApplicationException
	{
		public MsisdnLengthException() : base(Msg)
		{}
		
		private static readonly string Msg;

		/// <summary>
		/// The static constructor runs before the first instance, so base(Msg) gets "between 7 and
		/// 15" from Msisdn.MinLength and MaxLength.
		/// </summary>
		static MsisdnLengthException()
		{
			Msg = "The length of the mobile number must be between " +
				Msisdn.MinLength + " and " + Msisdn.MaxLength + " characters.";
		}
	}
	
	public class MsisdnFormatException: ApplicationException
	{
		public MsisdnFormatException() : base(Msg)
		{}
		
		private static readonly string Msg = "The mobile number is incorrect.\n\nMobile numbers must be entered using international format.\n\nExample:\n\nFor the UK local number 07700900123, the leading '0' must be\nreplaced by '44' to give 447700900123";
	}

	public class MsisdnBlockedException: ApplicationException
	{
		public MsisdnBlockedException() : base(Msg)
		{}
		
		private static readonly string Msg = "The mobile number is blocked by Melbevik.";
	}
}
