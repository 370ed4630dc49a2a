/*
 * Maps an SMS type between its numeric ID and its text name. Only ID 1, named "Text.GSM0338", is
 * known, and reading or setting Text with any other value raises SmsTypeInvalidException.
 */
using System;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for SmsType.
	/// </summary>
	public class SmsType
	{
		public enum IDType : int
		{
            Gsm0338		= 1
		}

		private int id;

        public int ID
		{
			get
			{
				return id;
			}
			set
			{
				id = value;
            }
		}

		public string Text
		{
			get
			{
				switch (ID)
				{
					case (int)IDType.Gsm0338:
						return "Text.GSM0338";
					default:
						throw new SmsTypeInvalidException(ID.ToString());
				}
			}
			set
			{
				switch (value)
				{
					case "Text.GSM0338":
						ID = (int)IDType.Gsm0338;
						break;
					default:
						throw new SmsTypeInvalidException(value);
				}
			}
		}
		public SmsType(string text)
		{
			Text = text;
		}

		public SmsType(int id)
		{
			// The ID is stored unchecked, so new SmsType(5) succeeds and only reading Text throws,
			// with a message ending "(5)".
			ID = id;
		}
		
	}

	/// <summary>
	/// Summary description for SmsTypeInvalidException.
	/// </summary>
	public class SmsTypeInvalidException : ApplicationException
	{
		private static readonly string Msg = "The SMS type was invalid.";

		public SmsTypeInvalidException(string typeString) : base(Msg + " (" + typeString + ")")
		{
		}	

		public SmsTypeInvalidException() : base(Msg)
		{
		}
	}
}
