using System;
using System.Collections;

namespace Melbevik.SmsPress {
	/// <summary>
	/// A comparer to compare mobile terminated message list view items.
	/// </summary>
	public class MessageMTListViewSorter : IComparer {
		#region Methods
		/// <summary>
		/// Compares two supplied object.
		/// </summary>
		/// <param name="x">First object.</param>
		/// <param name="y">Second object.</param>
		/// <returns>Integer declaring which is greater than the other. 0 means they are the same.</returns>
		/// <remarks>This method is required for the ArrayList sorter.</remarks>
		public int Compare(object x, object y) {
			MessageMTListViewItem lvi1 = (MessageMTListViewItem)x;
			MessageMTListViewItem lvi2 = (MessageMTListViewItem)y;
			MessageMTDocument doc1 = (MessageMTDocument)lvi1.Document;
			MessageMTDocument doc2 = (MessageMTDocument)lvi2.Document;
			SmsDateTime doc1SentDateTime = doc1.Sent;
			SmsDateTime doc2SentDateTime = doc2.Sent;
			SmsDateTime doc1ModifiedDateTime = doc1.Modified;
			SmsDateTime doc2ModifiedDateTime = doc2.Modified;

			// Sort by date sent if they are both set, otherwise sort by modified date
			if (true == doc1SentDateTime.DateTimeSet && true == doc2SentDateTime.DateTimeSet) {
				return CompareDateTimes(doc1SentDateTime, doc2SentDateTime);
			} else if (false == doc1SentDateTime.DateTimeSet && false == doc2SentDateTime.DateTimeSet) {
				return CompareDateTimes(doc1ModifiedDateTime, doc2ModifiedDateTime);
			} else if (false == doc1SentDateTime.DateTimeSet) {
				return -1;
			} else if (false == doc2SentDateTime.DateTimeSet) {
				return 1;
			} else {
				// Never reached, because the branches above cover every combination of the two
				// flags.
				return 0;
			}
		}
		/// <summary>
		/// Compares two supplied date times.
		/// </summary>
		/// <param name="x">First date time.</param>
		/// <param name="y">Second date time.</param>
		/// <returns>Integer declaring which is greater than the other. 0 means they are the same.</returns>
		/// <remarks>This method is required for the ArrayList sorter.</remarks>
		private int CompareDateTimes(SmsDateTime x, SmsDateTime y) {
			// Reversed result: a later date compares as smaller, so it sorts first.
			if (x.DateTime < y.DateTime) {
				return 1;
			} else if (x.DateTime > y.DateTime) {
				return -1;
			} else {
				return 0;
			}
		}
		#endregion
	}
}
