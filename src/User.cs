/*
 * Holds the account and product details behind activation, checks their formats with regular
 * expressions, and persists them as one activation key through RegistryManager. The constructor
 * loads that key and decodes it into the individual fields. SetAndSaveCredentials sets every field
 * through the validating setters and writes a freshly encoded key. The other classes are
 * exceptions with fixed messages for account, password, product key and credit failures.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace Melbevik.SmsPress
{
	/// <summary>
	/// Summary description for User.
	/// </summary>
	public class User
	{
		public enum ActivationStateType
		{
			None = 0,
			NotActivatedUserAccountNonExistent,
			NotActivatedUserAccountExistent,
			Activated
		}

		private const string RegistrySubKey = "User";
		/// <summary>
		/// A product key is exactly 32 hexadecimal digits. User names are 6 to 16 letters or
		/// digits, and passwords 8 to 16.
		/// </summary>
		private const string ProductKeyMatchRegEx = @"^[A-Fa-f\d]{32}$";
		private const string UserNameMatchRegEx = @"^[A-Za-z\d]{6,16}$";
		private const string PasswordMatchRegEx = @"^[A-Za-z\d]{8,16}$";
		/// <summary>
		/// Joins the six fields inside the decoded key. Split cuts on this character, so a field
		/// value that contains it shifts every later field.
		/// </summary>
		private const string ActivationKeySeparator = "\x001C";

		/// <summary>
		/// After loading, this holds the decoded separator-joined text. After SaveActivationKey, it
		/// holds the Base64 form written to storage.
		/// </summary>
		private string activationKey;
		private string productKey;
		private string userName;
		private string password;
		private string firstName;
		private string lastName;
		private string organisation;
		private ActivationStateType activationState;

		public string ActivationKey
		{
			get
			{
				return activationKey;
			}
		}

		public string ProductKey
		{
			get
			{
				return productKey;
			}
			set
			{
				ValidateProductKeyFormat(value);

				productKey = value;
			}
		}

		public string UserName
		{
			get
			{
				return userName;
			}
			set
			{
				ValidateUserNameFormat(value);
		
				userName = value;
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				ValidatePasswordFormat(value);

				password = value;
			}
		}

		public string FirstName
		{
			get
			{
				return firstName;
			}
			set
			{
				firstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return lastName;
			}
			set
			{
				lastName = value;
			}
		}

		public string Organisation
		{
			get
			{
				return organisation;
			}
			set
			{
				organisation = value;
			}
		}

		public ActivationStateType ActivationState
		{
			get
			{
				return activationState;
			}
			set
			{
				activationState = value;
			}
		}

		public bool IsProductActivated
		{
			get
			{
				// Activation is judged only by whether an activation key was found or saved. Its
				// contents are not checked here.
				if (ActivationKey == null)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public User()
		{
			// The state starts at None and is not derived from the loaded key.
			activationState = ActivationStateType.None;

			LoadActivationKey();
		}
		
		private void LoadActivationKey()
		{
			// The sub-key "User" contains no "rpc", so RegistryManager reads the plain appSettings
			// key "ActivationKey". An empty value is treated like a missing one.
			activationKey = RegistryManager.Instance.GetStringValue("ActivationKey", null, RegistrySubKey);
            if (activationKey == "")
            {
                activationKey = null;
            }

			if (activationKey != null)
			{
				Encoding unicode = new UTF8Encoding();

                // The stored value is Base64 of UTF-8 text. A value that is not valid Base64 makes
                // Convert.FromBase64String throw FormatException out of the constructor.
                activationKey = unicode.GetString(Convert.FromBase64String(activationKey));

				// A saved key ends with a separator, so splitting gives seven entries with an
				// empty last one. Fewer than six entries throws IndexOutOfRangeException.
				string[] activationValues = activationKey.Split(((string)ActivationKeySeparator).ToCharArray());

                // Assigning through the properties re-runs the format checks, so a stored product
                // key, user name or password that fails its pattern throws from the constructor.
                ProductKey   = activationValues[0];
                UserName     = activationValues[1];
				Password     = activationValues[2];
				FirstName    = activationValues[3];
				LastName     = activationValues[4];
				Organisation = activationValues[5];
			}
		}

		private void SaveActivationKey()
		{
			StringBuilder activationKeyBuilder = new StringBuilder();

			// The order here must match the indexes LoadActivationKey reads back: product key,
			// user name, password, first name, last name, organisation.
			activationKeyBuilder.Append(ProductKey);
			activationKeyBuilder.Append(ActivationKeySeparator);
			activationKeyBuilder.Append(UserName);
			activationKeyBuilder.Append(ActivationKeySeparator);
			activationKeyBuilder.Append(Password);
			activationKeyBuilder.Append(ActivationKeySeparator);
			activationKeyBuilder.Append(FirstName);
			activationKeyBuilder.Append(ActivationKeySeparator);
			activationKeyBuilder.Append(LastName);
			activationKeyBuilder.Append(ActivationKeySeparator);
			activationKeyBuilder.Append(Organisation);
            activationKeyBuilder.Append(ActivationKeySeparator);//添加 分割字符串
            
            
			Encoding unicode = new UTF8Encoding();

            activationKey = Convert.ToBase64String(unicode.GetBytes(activationKeyBuilder.ToString()));

            // WriteValue only updates an existing "ActivationKey" add entry in
            // SMSPress.exe.config, so the file needs one for the key to persist.
            RegistryManager.Instance.WriteValue("ActivationKey", activationKey, RegistrySubKey);
		}

		/// <summary>
		///  Gets the various parts of a RPC Product Key.
		/// </summary>
		public string GetProductKeyPart(int index)
		{
			string keyPart = null;
			
			if (productKey != null)
			{
				// Splits the key into groups of 8, 4, 4, 4 and 12 characters for indexes 0 to 4.
				// The field is only set through the validating setter, so it always has 32
				// characters and the substrings stay in range. Any other index, or no key, returns
				// null.
				switch(index)
				{
                    case 0:
                        keyPart = productKey.Substring(0,8);
                        break;
                    case 1:
                        keyPart = productKey.Substring(8,4);
                        break;
                    case 2:
                        keyPart = productKey.Substring(12,4);
                        break;
                    case 3:
                        keyPart = productKey.Substring(16,4);
                        break;
                    case 4:
                        keyPart = productKey.Substring(20,12);
                        break;
				}
			}

			return keyPart;
		}

		private static bool ValidateString(string val, string matchRegEx)
		{
			bool isValid = false;
			
			if (val != null)
			{
				// The patterns are anchored, so the whole string must match, and null always
				// fails.
				Match regExMatch = Regex.Match(val, matchRegEx);

				if (regExMatch.Success)
				{
					isValid = true;				
				}
			}
			else
			{
				isValid = false;
			}

			return isValid;
		}

		public static void ValidateProductKeyFormat(string val)
		{
			if (!ValidateString(val, ProductKeyMatchRegEx))
			{
				throw new UserProductKeyFormatException();
			}
		}

		public static void ValidateUserNameFormat(string val)
		{
			if (!ValidateString(val, UserNameMatchRegEx))
			{
				throw new UserNameFormatException();
			}
		}
	
		public static void ValidatePasswordFormat(string val)
		{
			if (!ValidateString(val, PasswordMatchRegEx))
			{
				throw new UserPasswordFormatException();
			}
		}

		public void SetAndSaveCredentials(string productKey,
												 string userName,
												 string password,
												 string firstName,
												 string lastName,
												 string organisation)
		{
			// Fields are assigned one at a time. If a later check fails, earlier values such as
			// the user name are already changed and nothing is saved.
			UserName     = userName;
			Password     = password;
			ProductKey   = productKey;
			FirstName    = firstName;
			LastName     = lastName;
			Organisation = organisation;

			SaveActivationKey();
		}
	}

	/// <summary>
	/// Summary description for UserCreditsInsufficientException.
	/// </summary>
	public class UserCreditsInsufficientException : ApplicationException
	{
		private static readonly string Msg = "You did not have enough message credits left to send the message. Please buy more message credits then try again.";

		public UserCreditsInsufficientException() : base(Msg)
		{
			
		}
	}

    public class UserProductKeyNonExistentException : ApplicationException
    {
        private static readonly string Msg = "The Product Key was not recognised.\n\nPlease type in the 32 character Product Key\nthat was supplied with this product.";

        public UserProductKeyNonExistentException()
            : base(Msg)
        {
        }
    }

    /// <summary>
    /// Unlike the others, this exception passes no message, so it carries the base class's default
    /// text.
    /// </summary>
    public class UserProductKeyUserExistentException : ApplicationException
    {
        public UserProductKeyUserExistentException()
        {

        }
    }

    public class UserNonExistentException : ApplicationException
    {
        private static readonly string Msg = "The user name you typed does not exist.\n\nPlease type your correct user name.";

        public UserNonExistentException()
            : base(Msg)
        {
        }
    }
    
    public class UserExistentException : ApplicationException
    {
        private static readonly string Msg = "The user name you have chosen is already in use.\n\nPlease choose a different user name.";

        public UserExistentException()
            : base(Msg)
        {
        }
    }
    
    public class UserPasswordInvalidException : ApplicationException
    {
        private static readonly string Msg = "The password you typed is incorrect.\n\nPlease carefully type the correct password.";

        public UserPasswordInvalidException()
            : base(Msg)
        {
        }
    }
    
    public class UserProductKeyFormatException : ApplicationException
    {
        private static readonly string Msg = "The Product Key was not valid.\n\nPlease type in the 32 character Product Key\nthat was supplied with this product.";

        public UserProductKeyFormatException()
            : base(Msg)
        {
        }
    }
    
    public class UserNameFormatException : ApplicationException
    {
        private static readonly string Msg = "The user name you have typed is not valid.\n\nPlease type a valid user name.";

        public UserNameFormatException()
            : base(Msg)
        {
        }
    }
    
    public class UserPasswordFormatException : ApplicationException
    {
        private static readonly string Msg = "The password you have typed is not valid.\n\nPlease type a valid password.";

        public UserPasswordFormatException()
            : base(Msg)
        {
        }
    }

    public class UserPasswordConfirmationException : ApplicationException
    {
        private static readonly string Msg = "The text in the password box does not match\nthe text in the Confirm Password box.\n\nPlease carefully retype your password in each box.";

        public UserPasswordConfirmationException()
            : base(Msg)
        {
        }
    }

    public class UserFirstNameFormatException : ApplicationException
    {
        private static readonly string Msg = "Please enter your First Name.";

        public UserFirstNameFormatException()
            : base(Msg)
        {
        }
    }

    public class UserLastNameFormatException : ApplicationException
    {
        private static readonly string Msg = "Please enter your Last Name.";

        public UserLastNameFormatException()
            : base(Msg)
        {
        }
    }

    public class UserEmailFormatException : ApplicationException
    {
        private static readonly string Msg = "Please enter a valid E-mail Address.";

        public UserEmailFormatException()
            : base(Msg)
        {
        }
    }
}
