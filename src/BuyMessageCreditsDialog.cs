/*
 * When the form loads, it fetches the credit products on offer from the server and fills the
 * drop-down with them. On Buy, it sends the chosen product and the card details typed into the
 * text boxes, then reports the credits bought and the credits left. Each exchange with the server
 * opens its own InternetConnection and runs one Rpc call in a fixed order: set the inputs, Invoke,
 * then read the outputs. The connection is closed in a finally block. Any exception is shown
 * through App.Instance.UserError; during loading the dialog also closes, while after a failed
 * purchase it stays open for another try.
 */
namespace Melbevik.SmsPress
{
	using System;
	using System.Collections;
	using System.Windows.Forms;

	using Melbevik.SmsPress.Rpc;

	/// <summary>
	/// Buys message credits online: lists the products on offer, takes the payment card's details
	/// and shows what was bought. Opened only behind the activation check.
	/// </summary>
	public class BuyMessageCreditsDialog : System.Windows.Forms.Form, IInternetConnectionClient
	{
		private System.Windows.Forms.Label productLabel;
		private System.Windows.Forms.ComboBox productComboBox;
		private System.Windows.Forms.Label amountLabel;
		private System.Windows.Forms.Label amountValueLabel;
		private System.Windows.Forms.Label totalAmountLabel;
		private System.Windows.Forms.Label totalAmountValueLabel;
		private System.Windows.Forms.Label customerNameLabel;
		private System.Windows.Forms.TextBox customerNameTextBox;
		private System.Windows.Forms.Label numberLabel;
		private System.Windows.Forms.TextBox numberTextBox;
		private System.Windows.Forms.Label startLabel;
		private System.Windows.Forms.TextBox startTextBox;
		private System.Windows.Forms.Label expiryLabel;
		private System.Windows.Forms.TextBox expiryTextBox;
		private System.Windows.Forms.Label issueLabel;
		private System.Windows.Forms.TextBox issueTextBox;
		private System.Windows.Forms.Button buyButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BuyMessageCreditsDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Hands this dialog to the IInternetConnectionClient interface as its owner window; the
		/// connection and the Rpc calls both receive this form as their client.
		/// </summary>
		public IWin32Window IInternetConnectionClient_Owner
		{
			get { return this; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.productLabel = new System.Windows.Forms.Label();
			this.productComboBox = new System.Windows.Forms.ComboBox();
			this.amountLabel = new System.Windows.Forms.Label();
			this.amountValueLabel = new System.Windows.Forms.Label();
			this.totalAmountLabel = new System.Windows.Forms.Label();
			this.totalAmountValueLabel = new System.Windows.Forms.Label();
			this.customerNameLabel = new System.Windows.Forms.Label();
			this.customerNameTextBox = new System.Windows.Forms.TextBox();
			this.numberLabel = new System.Windows.Forms.Label();
			this.numberTextBox = new System.Windows.Forms.TextBox();
			this.startLabel = new System.Windows.Forms.Label();
			this.startTextBox = new System.Windows.Forms.TextBox();
			this.expiryLabel = new System.Windows.Forms.Label();
			this.expiryTextBox = new System.Windows.Forms.TextBox();
			this.issueLabel = new System.Windows.Forms.Label();
			this.issueTextBox = new System.Windows.Forms.TextBox();
			this.buyButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// productLabel
			//
			this.productLabel.Location = new System.Drawing.Point(12, 15);
			this.productLabel.Name = "productLabel";
			this.productLabel.Size = new System.Drawing.Size(120, 16);
			this.productLabel.TabIndex = 0;
			this.productLabel.Text = "&Message credits:";
			//
			// productComboBox
			//
			this.productComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.productComboBox.Location = new System.Drawing.Point(140, 12);
			this.productComboBox.Name = "productComboBox";
			this.productComboBox.Size = new System.Drawing.Size(220, 21);
			this.productComboBox.TabIndex = 1;
			this.productComboBox.SelectedIndexChanged += new System.EventHandler(this.productComboBox_SelectedIndexChanged);
			//
			// amountLabel
			//
			this.amountLabel.Location = new System.Drawing.Point(12, 45);
			this.amountLabel.Name = "amountLabel";
			this.amountLabel.Size = new System.Drawing.Size(120, 16);
			this.amountLabel.TabIndex = 2;
			this.amountLabel.Text = "Price per credit:";
			//
			// amountValueLabel
			//
			this.amountValueLabel.Location = new System.Drawing.Point(140, 45);
			this.amountValueLabel.Name = "amountValueLabel";
			this.amountValueLabel.Size = new System.Drawing.Size(220, 16);
			this.amountValueLabel.TabIndex = 3;
			//
			// totalAmountLabel
			//
			this.totalAmountLabel.Location = new System.Drawing.Point(12, 75);
			this.totalAmountLabel.Name = "totalAmountLabel";
			this.totalAmountLabel.Size = new System.Drawing.Size(120, 16);
			this.totalAmountLabel.TabIndex = 4;
			this.totalAmountLabel.Text = "Total:";
			//
			// totalAmountValueLabel
			//
			this.totalAmountValueLabel.Location = new System.Drawing.Point(140, 75);
			this.totalAmountValueLabel.Name = "totalAmountValueLabel";
			this.totalAmountValueLabel.Size = new System.Drawing.Size(220, 16);
			this.totalAmountValueLabel.TabIndex = 5;
			//
			// customerNameLabel
			//
			this.customerNameLabel.Location = new System.Drawing.Point(12, 105);
			this.customerNameLabel.Name = "customerNameLabel";
			this.customerNameLabel.Size = new System.Drawing.Size(120, 16);
			this.customerNameLabel.TabIndex = 6;
			this.customerNameLabel.Text = "Card &Holder's Name:";
			//
			// customerNameTextBox
			//
			this.customerNameTextBox.Location = new System.Drawing.Point(140, 102);
			this.customerNameTextBox.Name = "customerNameTextBox";
			this.customerNameTextBox.Size = new System.Drawing.Size(220, 20);
			this.customerNameTextBox.TabIndex = 7;
			//
			// numberLabel
			//
			this.numberLabel.Location = new System.Drawing.Point(12, 135);
			this.numberLabel.Name = "numberLabel";
			this.numberLabel.Size = new System.Drawing.Size(120, 16);
			this.numberLabel.TabIndex = 8;
			this.numberLabel.Text = "Card &Number:";
			//
			// numberTextBox
			//
			this.numberTextBox.Location = new System.Drawing.Point(140, 132);
			this.numberTextBox.Name = "numberTextBox";
			this.numberTextBox.Size = new System.Drawing.Size(220, 20);
			this.numberTextBox.TabIndex = 9;
			//
			// startLabel
			//
			this.startLabel.Location = new System.Drawing.Point(12, 165);
			this.startLabel.Name = "startLabel";
			this.startLabel.Size = new System.Drawing.Size(120, 16);
			this.startLabel.TabIndex = 10;
			this.startLabel.Text = "&Valid From (MM/YY):";
			//
			// startTextBox
			//
			this.startTextBox.Location = new System.Drawing.Point(140, 162);
			this.startTextBox.MaxLength = 5;
			this.startTextBox.Name = "startTextBox";
			this.startTextBox.Size = new System.Drawing.Size(60, 20);
			this.startTextBox.TabIndex = 11;
			//
			// expiryLabel
			//
			this.expiryLabel.Location = new System.Drawing.Point(12, 195);
			this.expiryLabel.Name = "expiryLabel";
			this.expiryLabel.Size = new System.Drawing.Size(120, 16);
			this.expiryLabel.TabIndex = 12;
			this.expiryLabel.Text = "&Expiry Date (MM/YY):";
			//
			// expiryTextBox
			//
			this.expiryTextBox.Location = new System.Drawing.Point(140, 192);
			this.expiryTextBox.MaxLength = 5;
			this.expiryTextBox.Name = "expiryTextBox";
			this.expiryTextBox.Size = new System.Drawing.Size(60, 20);
			this.expiryTextBox.TabIndex = 13;
			//
			// issueLabel
			//
			this.issueLabel.Location = new System.Drawing.Point(12, 225);
			this.issueLabel.Name = "issueLabel";
			this.issueLabel.Size = new System.Drawing.Size(120, 16);
			this.issueLabel.TabIndex = 14;
			this.issueLabel.Text = "&Issue:";
			//
			// issueTextBox
			//
			this.issueTextBox.Location = new System.Drawing.Point(140, 222);
			this.issueTextBox.MaxLength = 2;
			this.issueTextBox.Name = "issueTextBox";
			this.issueTextBox.Size = new System.Drawing.Size(40, 20);
			this.issueTextBox.TabIndex = 15;
			//
			// buyButton
			//
			this.buyButton.Location = new System.Drawing.Point(204, 258);
			this.buyButton.Name = "buyButton";
			this.buyButton.Size = new System.Drawing.Size(75, 23);
			this.buyButton.TabIndex = 16;
			this.buyButton.Text = "&Buy";
			this.buyButton.Click += new System.EventHandler(this.buyButton_Click);
			//
			// cancelButton
			//
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(285, 258);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 17;
			this.cancelButton.Text = "Cancel";
			//
			// BuyMessageCreditsDialog
			//
			this.AcceptButton = this.buyButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(372, 293);
			this.Controls.Add(this.productLabel);
			this.Controls.Add(this.productComboBox);
			this.Controls.Add(this.amountLabel);
			this.Controls.Add(this.amountValueLabel);
			this.Controls.Add(this.totalAmountLabel);
			this.Controls.Add(this.totalAmountValueLabel);
			this.Controls.Add(this.customerNameLabel);
			this.Controls.Add(this.customerNameTextBox);
			this.Controls.Add(this.numberLabel);
			this.Controls.Add(this.numberTextBox);
			this.Controls.Add(this.startLabel);
			this.Controls.Add(this.startTextBox);
			this.Controls.Add(this.expiryLabel);
			this.Controls.Add(this.expiryTextBox);
			this.Controls.Add(this.issueLabel);
			this.Controls.Add(this.issueTextBox);
			this.Controls.Add(this.buyButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BuyMessageCreditsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Buy Message Credits";
			this.Load += new System.EventHandler(this.BuyMessageCreditsDialog_Load);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Lists the products on offer; without them there is nothing to buy, so the dialog closes.
		/// </summary>
		private void BuyMessageCreditsDialog_Load(object sender, System.EventArgs e)
		{
			InternetConnection internetConnection = new InternetConnection(this);
			try
			{
				RpcUserSmsMTCreditsGet call = new RpcUserSmsMTCreditsGet(this, internetConnection);
				call.SetInputParameters(App.Instance.User.UserName, App.Instance.User.Password);
				// Outputs are read only after Invoke returns; if Invoke throws, the catch below
				// handles it and the combo box stays empty.
				call.Invoke();

				int smsMTCreditsRemaining;
				ArrayList productList;
				call.GetOutputParameters(out smsMTCreditsRemaining, out productList);
				foreach (SmsMTCreditsProduct product in productList)
				{
					productComboBox.Items.Add(product);
				}
				if (productComboBox.Items.Count > 0)
				{
					// Setting the index raises SelectedIndexChanged, which fills the price and
					// total labels for the first product. With no products, nothing is selected
					// and both labels stay blank.
					productComboBox.SelectedIndex = 0;
				}
			}
			catch (Exception exception)
			{
				App.Instance.UserError(this, exception.Message);
				// Closing from inside the Load handler stops the dialog before the user can enter
				// card details without a product list.
				Close();
			}
			finally
			{
				// Runs on success and on failure alike, so the connection is always closed.
				internetConnection.Close();
			}
		}

		/// <summary>
		/// Shows what a message credit of the chosen product costs, and the product's total.
		/// </summary>
		private void productComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The items are the SmsMTCreditsProduct objects added in Load, and each supplies its
			// own preformatted texts.
			SmsMTCreditsProduct product = (SmsMTCreditsProduct)productComboBox.SelectedItem;
			amountValueLabel.Text = product.AmountText;
			totalAmountValueLabel.Text = product.TotalAmountText;
		}

		private void buyButton_Click(object sender, System.EventArgs e)
		{
			InternetConnection internetConnection = new InternetConnection(this);
			try
			{
				// Each field is trimmed before it is sent, so stray spaces around a pasted card
				// number are dropped.
				UserCreditCard card = new UserCreditCard(
					customerNameTextBox.Text.Trim(),
					numberTextBox.Text.Trim(),
					startTextBox.Text.Trim(),
					expiryTextBox.Text.Trim(),
					issueTextBox.Text.Trim());

				RpcUserSmsMTCreditsBuy call = new RpcUserSmsMTCreditsBuy(this, internetConnection);
				call.SetInputParameters(App.Instance.User.UserName, App.Instance.User.Password,
					(SmsMTCreditsProduct)productComboBox.SelectedItem, card);
				call.Invoke();

				int smsMTCreditsBought;
				int smsMTCreditsRemaining;
				decimal orderAmount;
				call.GetOutputParameters(out smsMTCreditsBought, out smsMTCreditsRemaining, out orderAmount);

				// Example: 100 bought, 250 left and an order amount of 12.5 give "You bought 100
				// message credits for 12.50." followed by "You have 250 message credits left."
				App.Instance.UserInfo(this,
					"You bought " + smsMTCreditsBought.ToString() + " message credits for " + orderAmount.ToString("0.00") + "." +
					"\n\nYou have " + smsMTCreditsRemaining.ToString() + " message credits left.");
				// Setting DialogResult closes the modal dialog, and this line is reached only
				// after the purchase succeeds. The Buy button has no DialogResult of its own, so
				// an error leaves the dialog open.
				DialogResult = DialogResult.OK;
			}
			catch (Exception exception)
			{
				App.Instance.UserError(this, exception.Message);
			}
			finally
			{
				internetConnection.Close();
			}
		}
	}
}
