/*
 * Holds an SMS class value limited to 0, 1 or 2 and rejects anything else with
 * SmsClassInvalidException.
 */
using System;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for SmsClass.
	/// </summary>
	public class SmsClass
	{
		private byte val;

        public byte Value
        {
			get
			{
				return val;
			}
			set
			{
				if ((value >= 0) && (value <= 2))
				{
					val = value;
				}
				else
				{
					throw new SmsClassInvalidException(value.ToString());
				}
			}
		}

        public SmsClass(byte val)
		{
			Value = val;
		}

        public SmsClass(string val)
		{
			try
			{
				// Parse and range failures both end as SmsClassInvalidException carrying the
				// input. "3" fails the range check, and "256" fails in Convert.ToByte; each
				// becomes "The SMS class was invalid. (256)"-style text.
				Value = Convert.ToByte(val);
			}
			catch(Exception)
			{
				throw new SmsClassInvalidException(val);
			}
		}
	}

	/// <summary>
	/// Summary description for SmsClassInvalidException.
	/// </summary>
	public class SmsClassInvalidException : ApplicationException
	{
		private static readonly string Msg = "The SMS class was invalid.";

		public SmsClassInvalidException(string classString) : base(Msg + " (" + classString + ")")
		{
		}	

		public SmsClassInvalidException() : base(Msg)
		{
		}
	}
}
