/*
 * Carries a user's card details as plain strings and defines the exceptions for card payment and
 * card detail failures. UserCreditCard takes every value in its constructor, exposes them
 * read-only and performs no checks of its own. Each exception has one fixed message that uses line
 * breaks to separate the problem from the advice shown to the user.
 */
using System;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for UserCard.
	/// </summary>
	public class UserCreditCard
	{
		private string customerName;
		private string number;
		/// <summary>
		/// Start, expiry and issue are kept as the text supplied, not as parsed dates or numbers.
		/// </summary>
		private string start;
		private string expiry;
		private string issue;

		public string CustomerName
		{
			get
			{
				return customerName;
			}
		}

		public string Number
		{
			get
			{
				return number;
			}
		}

		public string Start
		{
			get
			{
				return start;
			}
		}

		public string Expiry
		{
			get
			{
				return expiry;
			}
		}

		public string Issue
		{
			get
			{
				return issue;
			}
		}

		public UserCreditCard(string customerName, string number, string start, string expiry, string issue)
		{
			// Values are stored exactly as passed, including null.
			this.customerName = customerName;
			this.number = number;
			this.start = start;
			this.expiry = expiry;
			this.issue = issue;
		}
	}

	/// <summary>
	/// Summary description for UserCardUnableToAuthorizeException.
	/// </summary>
	public class UserCardUnableToAuthorizeException : ApplicationException
	{
		/// <summary>
		/// Reports that no authorization answer was obtained. UserCardNotAuthorizedException, by
		/// contrast, reports a card declined for the amount.
		/// </summary>
		private static readonly string Msg = "An error occurred and the server was unable\nto authorize your payment.\n\nIf the problem persists, please notify Melbevik support.";

		public UserCardUnableToAuthorizeException() : base(Msg)
		{
		}
	}

	/// <summary>
	/// Summary description for UserCardNotAuthorizedException.
	/// </summary>
	public class UserCardNotAuthorizedException : ApplicationException
	{
		private static readonly string Msg = "Your credit/debit card could not be authorized\nfor the required amount.\n\nPlease check your details and try again.";

		public UserCardNotAuthorizedException() : base(Msg)
		{
			
		}
	}

	/// <summary>
	/// Summary description for UserCardStartInvalidException.
	/// </summary>
	public class UserCardStartInvalidException : ApplicationException
	{
		/// <summary>
		/// Each of these validation messages names one field. The card type has no matching
		/// property on UserCreditCard.
		/// </summary>
		private static readonly string Msg = "The 'Valid From' date you supplied was not valid for your card.\n\nPlease check your details and try again.";

		public UserCardStartInvalidException() : base(Msg)
		{
		}
	}

	/// <summary>
	/// Summary description for UserCardExpiryInvalidException.
	/// </summary>
	public class UserCardExpiryInvalidException : ApplicationException
	{
		private static readonly string Msg = "The 'Expiry Date' you supplied was not valid for your card.\n\nPlease check your details and try again.";

		public UserCardExpiryInvalidException() : base(Msg)
		{
		}
	}

	/// <summary>
	/// Summary description for UserCardIssueInvalidException.
	/// </summary>
	public class UserCardIssueInvalidException : ApplicationException
	{
		private static readonly string Msg = "The 'Issue' number you supplied was not valid for your card.\n\nPlease check your details and try again.";

		public UserCardIssueInvalidException() : base(Msg)
		{
		}
	}

	/// <summary>
	/// Summary description for UserCardNumberInvalidException.
	/// </summary>
	public class UserCardNumberInvalidException : ApplicationException
	{
		private static readonly string Msg = "The Card Number you supplied was not valid.\n\nPlease check your details and try again.";

		public UserCardNumberInvalidException() : base(Msg)
		{
		}
	}

	/// <summary>
	/// Summary description for UserCardCustomerNameMissingException.
	/// </summary>
	public class UserCardCustomerNameMissingException : ApplicationException
	{
		/// <summary>
		/// The card holder's name this message asks for is the value UserCreditCard stores as
		/// CustomerName.
		/// </summary>
		private static readonly string Msg = "You did not supply the Card Holder's name.\n\nPlease check your details and try again.";

		public UserCardCustomerNameMissingException() : base(Msg)
		{
		}
	}

	/// <summary>
	/// Summary description for UserCardTypeInvalidException.
	/// </summary>
	public class UserCardTypeInvalidException : ApplicationException
	{
		private static readonly string Msg = "Your credit/debit card type is not supported.\n\nPlease check your details and try again.";

		public UserCardTypeInvalidException() : base(Msg)
		{
		}
	}
}
