/*
 * Shows a dialog for adding or editing one contact: on load it fills the fields from
 * ContactRecipient, and on OK it checks the input, turns the mobile number into the stored form
 * and writes every field back. A UK number is shown to the user as 07xxxxxxxxx but stored as 44
 * plus the digits after the leading 0; any other country keeps the number exactly as typed. The
 * caller sets ContactRecipient before showing the dialog or leaves it null for a new contact, then
 * reads it back once DialogResult is OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for frmContactDetails.
	/// </summary>
	public partial class frmContactDetails : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblMobileMessage;
		private System.Windows.Forms.TextBox tbCompany;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbNotes;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.TextBox tbEmail;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbMobile;
		private System.Windows.Forms.ComboBox cmbCountry;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.TextBox tbNickName;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbLastName;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbFirstName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.TextBox customField5TextBox;
		private System.Windows.Forms.TextBox customField4TextBox;
		private System.Windows.Forms.TextBox customField3TextBox;
		private System.Windows.Forms.TextBox customField2TextBox;
		private System.Windows.Forms.TextBox customField1TextBox;
		private System.Windows.Forms.Label customField5Label;
		private System.Windows.Forms.Label customField4Label;
		private System.Windows.Forms.Label customField3Label;
		private System.Windows.Forms.Label customField2Label;
		private System.Windows.Forms.Label customField1Label;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds the contact being edited; btnOK_Click creates it when it is still null and fills
		/// it in place.
		/// </summary>
		private ContactRecipient contactRecipient;
		public ContactRecipient ContactRecipient
		{
			get
			{
				return contactRecipient;
			}
			set
			{
				contactRecipient = value;
			}
		}


		public frmContactDetails()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Index 0 is the UK choice and index 1 the international one; btnOK_Click and the load
			// code rely on this order.
			cmbCountry.SelectedIndex = 0;
			// The five labels take the names of custom fields 0 to 4, which match CustomField1 to
			// CustomField5 on the contact.
			this.customField1Label.Text = MergeFieldManager.Instance.GetCustomField(0).Name+":";
			this.customField2Label.Text = MergeFieldManager.Instance.GetCustomField(1).Name+":";
			this.customField3Label.Text = MergeFieldManager.Instance.GetCustomField(2).Name+":";
			this.customField4Label.Text = MergeFieldManager.Instance.GetCustomField(3).Name+":";
			this.customField5Label.Text = MergeFieldManager.Instance.GetCustomField(4).Name+":";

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

		private void frmContactDetails_Load(object sender, System.EventArgs e)
		{
			if(ContactRecipient != null)
			{
				tbFirstName.Text = ContactRecipient.FirstName;
				tbLastName.Text = ContactRecipient.LastName;
				tbNickName.Text = ContactRecipient.NickName;
				// A stored number that begins with 44 is shown in UK form, for example
				// 447912345678 becomes 07912345678 with the UK choice selected.
				if(int.Parse(ContactRecipient.Msisdn.Text.Substring(0,2))==44)
				{
					tbMobile.Text = "0" + ContactRecipient.Msisdn.Text.Substring(2,ContactRecipient.Msisdn.Text.Length - 2);
					cmbCountry.SelectedIndex = 0;
				}
				else
				{
					// Other numbers are shown as stored and the international choice is selected.
					tbMobile.Text = ContactRecipient.Msisdn.Text;
					cmbCountry.SelectedIndex = 1;
				}
				tbCompany.Text = ContactRecipient.Company;
				tbEmail.Text = ContactRecipient.Email;
				tbNotes.Text = ContactRecipient.Notes;

				customField1TextBox.Text = ContactRecipient.CustomField1;
				customField2TextBox.Text = ContactRecipient.CustomField2;
				customField3TextBox.Text = ContactRecipient.CustomField3;
				customField4TextBox.Text = ContactRecipient.CustomField4;
				customField5TextBox.Text = ContactRecipient.CustomField5;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			String strMsisdn="";

			if(tbFirstName.Text.Trim().Length < 1)
			{
				App.Instance.UserInfo(this,"Please enter first name");
				// Each failed check shows the first tab, so the user sees the field that needs
				// fixing, and the contact is left unchanged.
				this.tabControl1.SelectedTab = this.tabControl1.TabPages[0];
				return;
			}
			if(tbFirstName.Text.Trim().StartsWith("*"))
			{
				App.Instance.UserInfo(this,"First Name cannot start with \"*\"");
				this.tabControl1.SelectedTab = this.tabControl1.TabPages[0];
				return;
			}
			if(tbLastName.Text.Trim().Length < 1)
			{
				App.Instance.UserInfo(this,"Please enter last name");
				this.tabControl1.SelectedTab = this.tabControl1.TabPages[0];
				return;
			}

			//mobile no check
			Regex regex= new Regex("[^0-9]");
			// Together with the check on the line above, this accepts only input made entirely of
			// digits with at least one non-zero digit, so an empty entry or 000 is rejected.
			Regex numberChecker= new Regex("0*[1-9][0-9]*");
			if(regex.IsMatch(tbMobile.Text.Trim()) || !numberChecker.IsMatch(tbMobile.Text.Trim()))
			{
				App.Instance.UserInfo(this,"Please enter valid Mobile number.");
				this.tabControl1.SelectedTab = this.tabControl1.TabPages[0];
				return;
			}
			
			//check for email
			if(tbEmail.Text.Trim().Length > 0)
			{
				// The email is optional and is checked only when something was entered.
				if(!Common.IsValidEmail(tbEmail.Text.Trim()))
				{
					App.Instance.UserInfo(this,"Please enter valid Email Address.");
					this.tabControl1.SelectedTab = this.tabControl1.TabPages[0];
					return;
				}
			}

			//check mobile no
			if(cmbCountry.SelectedIndex == 0)
			{
                // A UK number must be 11 digits starting with 07; its 0 is replaced by 44, so
                // 07912345678 becomes 447912345678, the same form the load code turns back.
                if (tbMobile.Text.Trim().StartsWith("07") && tbMobile.Text.Trim().Length == 11)
                {
                    strMsisdn = "44" + tbMobile.Text.Trim().Substring(1, tbMobile.Text.Trim().Length - 1);
                }
                else
                {
                    App.Instance.UserError(this, "Mobile number " + tbMobile.Text + " is not valid.\nEither number is not starting with 07 or length of the number is not 11 digits.");
                    return;
                }
			}
			else
			{
				// The earlier digit check guarantees at least one character here, so taking the
				// first character is safe from an empty string.
				if(tbMobile.Text.Trim().Substring(0,1)=="0")
				{
					App.Instance.UserError(this,"Mobile number "+ tbMobile.Text +" is not valid.\nInternational numbers cannot start with 0.");
					return;
				}
				strMsisdn = tbMobile.Text.Trim();
			}

            if(contactRecipient==null)
            {
                // A new contact is created before the duplicate check so that its ID can be
                // passed; if a later step returns, this object stays for the next OK click.
                contactRecipient= new ContactRecipient();
            }

			// The number is tested in the same form it will be stored in, together with this
			// contact's ID.
			if(Msisdn.IsExist(strMsisdn.Trim(), ContactRecipient.ID))
			{
				App.Instance.UserInfo(this,"Mobile number already exist.Please delete existing contact or use another mobile number..");
				return;
			}

			try
			{
				// The number is assigned first, so if the Msisdn constructor throws, the catch
				// shows the message, no field has been changed and the dialog stays open.
				ContactRecipient.Msisdn = new Msisdn(strMsisdn.Trim());
				ContactRecipient.FirstName = tbFirstName.Text.Trim();
				ContactRecipient.LastName = tbLastName.Text.Trim();
				ContactRecipient.NickName = this.tbNickName.Text.Trim();
				ContactRecipient.Email = tbEmail.Text.Trim();
				ContactRecipient.Notes = this.tbNotes.Text.Trim();
				ContactRecipient.Company = this.tbCompany.Text.Trim();
				ContactRecipient.CustomField1 = customField1TextBox.Text.Trim();
				ContactRecipient.CustomField2 = customField2TextBox.Text.Trim();
				ContactRecipient.CustomField3 = customField3TextBox.Text.Trim();
				ContactRecipient.CustomField4 = customField4TextBox.Text.Trim();
				ContactRecipient.CustomField5 = customField5TextBox.Text.Trim();
				// The OK result is set only after every field has been written, and it is what
				// tells the caller to read ContactRecipient.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch(Exception ex)
			{				
				App.Instance.UserError(this,ex.Message);	
			}	
			
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void cmbCountry_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(cmbCountry.SelectedIndex == 1)
			{
				// The help text follows the chosen country: international numbers need the country
				// code in place of the leading 0, and UK numbers use the 07 form checked in
				// btnOK_Click.
				lblMobileMessage.Text = "Enter Mobile Number in International Format. To do this replace the leading \"0\" of the number with the International Country code. In the case of Australia this would be \"61\" so the Australian mobile number 0415 555 555 would become \"61415555555\". Note also that spaces are not permitted!";
			}
			else
			{
				lblMobileMessage.Text = "Enter UK mobile number in standard format 07xxxxxxxxx.";
			}		
		}
	}
}
