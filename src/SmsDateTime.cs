/*
 * Wraps a DateTime with a flag recording whether a time was ever assigned, so display text can
 * show a placeholder instead of a default date. DeliverAfterSmsDateTime reuses the flag to print
 * either the delivery time or "As soon as possible".
 */
using System;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for SmsDateTime.
	/// </summary>
	public class SmsDateTime
	{
		private DateTime dateTime;

		public DateTime DateTime
		{
			get
			{
				return dateTime;
			}
			
			set
			{
				dateTime = value;
				dateTimeSet = true;
			}
		}

		public bool DateTimeSet
		{
			get
			{
				return dateTimeSet;
			}
			
			// Clearing the flag keeps the stored DateTime, but both ToString overrides then show
			// their unset text.
			set
			{
				dateTimeSet = value;
			}
		}

		private bool dateTimeSet = false;
		
		public SmsDateTime()
		{
		}

		public SmsDateTime(DateTime dateTime)
		{
			DateTime = dateTime;
		}

		public override string ToString()
		{
			if (dateTimeSet)
			{
				return dateTime.ToString("ddd dd/MM/yyyy HH:mm");
			}
			else
			{
				return "---";
			}
		}
	}

	/// <summary>
	/// Summary description for AfterSmsDateTime.
	/// </summary>
	public class DeliverAfterSmsDateTime : SmsDateTime
	{
		public DeliverAfterSmsDateTime() : base()
		{
		}

		public DeliverAfterSmsDateTime(DateTime dateTime) : base(dateTime)
		{
		}

		public override string ToString()
		{
			if (DateTimeSet)
			{ 
				return "After " + DateTime.ToString("HH:mm:00, dd-MMM-yyyy");
			}
			else
			{
				return "As soon as possible";
			}
		}
	}
}
