namespace Melbevik.SmsPress
{
	using System.Text.RegularExpressions;

	public class Originator
	{
		public static readonly int MaxLengthNumeric = 16;
		public static readonly int MaxLengthAlphanumeric = 11;
		private const string NumericMatchRegEx = @"^[\d]+$";
		/// <summary>
		/// Allows letters, digits, spaces and periods.
		/// </summary>
		private const string AlphanumericMatchRegEx = @"^[ .A-Za-z\d]+$";

		private string text;

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text = value;
			}
		}

		public Originator(string text)
		{
			Text = text;
		}

		/// <summary>
		/// An all-digit sender may be up to 16 characters; anything else may be up to 11 and may
		/// hold only letters, digits, spaces and periods.
		/// </summary>
		public static void Validate(string text)
		{
			bool validated = false;
			
			//check for zero length
			if(text.Length == 0)
			{
				throw new OriginatorZeroLengthException();
			}

			//check for numeric match
			Match m = Regex.Match(text, NumericMatchRegEx);
			// An all-digit sender is judged only by the numeric limit; with 12 to 16 digits it
			// passes even though the alphanumeric limit is 11.
			if (m.Success) 
			{
				// Is the length valid?
				if(text.Length <= MaxLengthNumeric) 
				{
					validated = true;
				}
				else
				{
					throw new OriginatorMaxLengthNumericException();
				}
			}

			//if failed numeric test, check for alphanumeric match
			if(!validated)
			{
				m = Regex.Match(text, AlphanumericMatchRegEx);
				if (m.Success) 
				{
					// Is the length valid?
					if(text.Length <= MaxLengthAlphanumeric) 
					{
						validated = true;
					}
					else
					{
						throw new OriginatorMaxLengthAlphanumericException();
					}
				}
			}

			//if it still hasn't validated it must be invalid
			if(!validated)
			{
				throw new OriginatorInvalidException();
			}
		}
	}
}
