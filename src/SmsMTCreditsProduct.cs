/*
 * A fixed record of a credits product: the name, quantity, code and amount are set once in the
 * constructor and exposed read-only, with amounts formatted to two decimals.
 */
namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for SmsMTCreditsProduct.
	/// </summary>
	public class SmsMTCreditsProduct
	{
		private string name;
		private short quantity;
		private string code;
		private decimal amount;

		public string Name
		{
			get
			{
				return name;
			}
		}

		public short Quantity
		{
			get
			{
				return quantity;
			}
		}

		public string Code
		{
			get
			{
				return code;
			}
		}

		public decimal Amount
		{
			get
			{
				return amount;
			}
		}

		public string AmountText
		{
			get
			{
				return amount.ToString("f2");
			}
		}

		public string TotalAmountText
		{
			get
			{
				// The short quantity is multiplied by the decimal amount, so a quantity of 3 and
				// an amount of 1.25 give "3.75".
				return (Quantity * Amount).ToString("f2");
			}
		}

		public SmsMTCreditsProduct(string name, short quantity, string code, decimal amount)
		{
			this.name = name;
			this.quantity = quantity;
			this.code = code;
			this.amount = amount;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
