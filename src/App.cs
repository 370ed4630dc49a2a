using System;
using System.Text;
using System.Windows.Forms;



namespace Melbevik.SmsPress
{
	// -------------------------------------------------------------------
	public sealed class App
	// -------------------------------------------------------------------
	{
		/// <summary>
		/// The single shared instance; Initialize must run before any member that uses the form,
		/// the user or the character set.
		/// </summary>
		public static readonly App Instance = new App();

		private const string RegistrySubKey = "Application";

		public const string Name = "SMS Press";

		public const string VersionString = "2.5.01";
			

		// The help file name, which is assumed to be in the installation
		// directory.

		private const string HelpFileName = "SmsPress.chm";



		// Maximum length of a single SMS message in GSM 03.38 7 bit characters.

		private const int smsMaxLength = 160;



		// The installation directory - that is the directory where the
		// user is running the app from, plus a backslash character.

		private string installDir;



		private string helpFilePath;

		
		private SmsPressForm smsPressForm;
		


		// The valid GSM 03.38 characters.
		
		private string gsm0338Characters;



		private User user;



		public string InstallDir
		{
			get { return installDir; }
		}



		public string HelpFilePath
		{
			get { return helpFilePath; }
		}
		


		// The valid GSM 03.38 Characters.
		
		public string GSM0338Characters
		{
			get { return gsm0338Characters; }
		}

		
		
		/// <summary>
		/// For example, a 161-character text is longer than this limit.
		/// </summary>
		public int SmsMaxLength
		{
			get { return smsMaxLength; }
		}
		


		public SmsPressForm SmsPressForm
		{
			get { return smsPressForm; }
		}
		


		public User User
		{
			get { return user; }
		}

		/// <summary>
		/// These are read from the app settings when the singleton is built. If a key is absent,
		/// the value is null.
		/// </summary>
		public string FromForMessageShotWizard = System.Configuration.ConfigurationSettings.AppSettings[ "LastMessageOriginator" ];
		public string TextForMessageShotWizard = System.Configuration.ConfigurationSettings.AppSettings[ "LastMessageContent" ];
		
		
		public App()
		{
		}
		
		
		
		/// <summary>
		/// installDir keeps a trailing backslash, so file names can be appended directly, as
		/// helpFilePath shows.
		/// </summary>
		public void Initialize( SmsPressForm smsPressForm )
		{
			this.smsPressForm = smsPressForm;
			installDir = Application.StartupPath + @"\";
			helpFilePath = installDir + HelpFileName;

			InitializeGSM0338Characters();
			
			// User is null until this point, so the activation checks must not run before
			// Initialize.
			user = new User();
		}

		
		
		public void UserWarning( IWin32Window owner, string text )
		{
			MessageBox( owner, text, MessageBoxButtons.OK, MessageBoxIcon.Warning );
		}
		

		
		public void UserError( IWin32Window owner, string text )
		{
			MessageBox( owner, text, MessageBoxButtons.OK, MessageBoxIcon.Error );
		}
		


		public void UserInfo( IWin32Window owner, string text )
		{
			MessageBox( owner, text, MessageBoxButtons.OK, MessageBoxIcon.Information );
		}
		
		

		public DialogResult UserYesNoCancel( IWin32Window owner, string text )
		{
			return MessageBox( owner, text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question );
		}
		

		
		public DialogResult UserYesNo( IWin32Window owner, string text )
		{
			return MessageBox( owner, text, MessageBoxButtons.YesNo, MessageBoxIcon.Question );
		}
		

		
		/// <summary>
		/// Returns the activation state after the prompt. Answering No, or leaving the wizard
		/// without activating, returns false.
		/// </summary>
		public bool CheckAndDoProductActivation( IWin32Window owner )
		{
			if ( !User.IsProductActivated )
			{
				string activationMessage = "This product must be activated online before you can use this feature." + "\n\n" +
					"Do you wish to activate this product now?";
				
				// The prompt is owned by smsPressForm, not the owner argument.
				DialogResult dialogResult = UserYesNo( smsPressForm, activationMessage );

				if ( dialogResult == DialogResult.Yes )
				{
					DoProductActivation( smsPressForm, false );
				}
			}

			return User.IsProductActivated;
		}
		
		

		public bool DoProductActivation( IWin32Window owner, bool isAppStartup )
		{
			Form f = new ProductActivationWizardDialog();
			// Shown in the taskbar only at startup, presumably because the main form may not be
			// visible yet.
			f.ShowInTaskbar = isAppStartup;
			f.ShowDialog( smsPressForm );
			return User.IsProductActivated;
		}

		
		
		private DialogResult MessageBox( IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon )
		{
			// Every message box uses the application name as its caption.
			return System.Windows.Forms.MessageBox.Show( owner, text, Name, buttons, icon );
		}
		
		
		
		/// <summary>
		/// Builds the set of characters allowed in a message. The order of the appends sets each
		/// character's index in the string, and "\n" and "\r" are included as valid characters.
		/// </summary>
		private void InitializeGSM0338Characters()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append( "@" );	//\u0040 COMMERCIAL AT
			sb.Append( "£" );	//\u00a3 POUND SIGN
			sb.Append( "$" );	//\u0024 DOLLAR SIGN
			sb.Append( "¥" );	//\u00a5 YEN SIGN
			sb.Append( "è" );	//\u00e8 LETTER...
			sb.Append( "é" );	//\u00e9 LETTER...
			sb.Append( "ù" );	//\u00f9 LETTER...
			sb.Append( "ì" );	//\u00ec LETTER...
			sb.Append( "ò" );	//\u00f2 LETTER...
			sb.Append( "Ç" );	//\u00c7 LETTER...
			sb.Append( "\n" );
			sb.Append( "Ø" );	//\u00d8 LETTER...
			sb.Append( "ø" );	//\u00f8 LATIN SMALL LETTER O WITH STROKE
			sb.Append( "\r" );
			sb.Append( "Å" );	//\u00c5 LETTER...
			sb.Append( "å" );	//\u00e5 LATIN SMALL LETTER A WITH RING ABOVE 
			sb.Append( "Æ" );	//\u00c6 LATIN CAPITAL LETTER AE
			sb.Append( "æ" );	//\u00e6 LATIN SMALL LETTER AE
			sb.Append( "ß" );	//\u00df LATIN SMALL LETTER SHARP S
			sb.Append( "É" );	//\u00c9 LATIN CAPITAL LETTER E WITH ACUTE
			sb.Append( " " );	//\u0020 SPACE
			sb.Append( "!" );	//\u0021 EXCLAMATION MARK
			sb.Append( "\"" );	//\u0022 QUOTATION MARK
			sb.Append( "#" );	//\u0023 NUMBER SIGN
			sb.Append( "¤" );	//\u00a4 CURRENCY SIGN
			sb.Append( "%" );	//\u0025 PERCENT SIGN
			sb.Append( "&" );	//\u0026 AMPERSAND
			sb.Append( "'" );	//\u0027 APOSTROPHE
			sb.Append( "(" );	//\u0028 LEFT PARENTHESIS
			sb.Append( ")" );	//\u0029 RIGHT PARENTHESIS
			sb.Append( "*" );	//\u002a ASTERISK
			sb.Append( "+" );	//\u002b PLUS SIGN
			sb.Append( "," );	//\u002c COMMA
			sb.Append( "-" );	//\u002d HYPHEN-MINUS
			sb.Append( "." );	//\u002e FULL STOP
			sb.Append( "/" );	//\u002f SOLIDUS
			sb.Append( "0" );	//\u0030 DIGIT ...
			sb.Append( "1" );	//\u0031 DIGIT ...
			sb.Append( "2" );	//\u0032 DIGIT ...
			sb.Append( "3" );	//\u0033 DIGIT ...
			sb.Append( "4" );	//\u0034 DIGIT ...
			sb.Append( "5" );	//\u0035 DIGIT ...
			sb.Append( "6" );	//\u0036 DIGIT ...
			sb.Append( "7" );	//\u0037 DIGIT ...
			sb.Append( "8" );	//\u0038 DIGIT ...
			sb.Append( "9" );	//\u0039 DIGIT ...
			sb.Append( ":" );	//\u003a COLON
			sb.Append( ";" );	//\u003b SEMICOLON
			sb.Append( "<" );	//\u003c LESS-THAN SIGN
			sb.Append( "=" );	//\u003d EQUALS SIGN
			sb.Append( ">" );	//\u003e GREATER-THAN SIGN
			sb.Append( "?" );	//\u003f QUESTION MARK
			sb.Append( "¡" );	//\u00a1 INVERTED EXCLAMATION MARK
			sb.Append( "A" );	//\u0041 LATIN CAPITAL LETTER A
			sb.Append( "B" );	//\u0042 LATIN CAPITAL LETTER B
			sb.Append( "C" );	//\u0043 LATIN CAPITAL LETTER C
			sb.Append( "D" );	//\u0044 LATIN CAPITAL LETTER D
			sb.Append( "E" );	//\u0045 LATIN CAPITAL LETTER E
			sb.Append( "F" );	//\u0046 LATIN CAPITAL LETTER F
			sb.Append( "G" );	//\u0047 LATIN CAPITAL LETTER G
			sb.Append( "H" );	//\u0048 LATIN CAPITAL LETTER H
			sb.Append( "I" );	//\u0049 LATIN CAPITAL LETTER I
			sb.Append( "J" );	//\u004a LATIN CAPITAL LETTER J
			sb.Append( "K" );	//\u004b LATIN CAPITAL LETTER K
			sb.Append( "L" );	//\u004c LATIN CAPITAL LETTER L
			sb.Append( "M" );	//\u004d LATIN CAPITAL LETTER M
			sb.Append( "N" );	//\u004e LATIN CAPITAL LETTER N
			sb.Append( "O" );	//\u004f LATIN CAPITAL LETTER O
			sb.Append( "P" );	//\u0050 LATIN CAPITAL LETTER P
			sb.Append( "Q" );	//\u0051 LATIN CAPITAL LETTER Q
			sb.Append( "R" );	//\u0052 LATIN CAPITAL LETTER R
			sb.Append( "S" );	//\u0053 LATIN CAPITAL LETTER S
			sb.Append( "T" );	//\u0054 LATIN CAPITAL LETTER T
			sb.Append( "U" );	//\u0055 LATIN CAPITAL LETTER U
			sb.Append( "V" );	//\u0056 LATIN CAPITAL LETTER V
			sb.Append( "W" );	//\u0057 LATIN CAPITAL LETTER W
			sb.Append( "X" );	//\u0058 LATIN CAPITAL LETTER X
			sb.Append( "Y" );	//\u0059 LATIN CAPITAL LETTER Y
			sb.Append( "Z" );	//\u005a LATIN CAPITAL LETTER Z
			sb.Append( "Ä" );	//\u00c4 LATIN CAPITAL LETTER A WITH DIAERESIS
			sb.Append( "Ö" );	//\u00d6 LATIN CAPITAL LETTER O WITH DIAERESIS
			sb.Append( "Ñ" );	//\u00d1 LATIN CAPITAL LETTER N WITH TILDE
			sb.Append( "Ü" );	//\u00dc LATIN CAPITAL LETTER U WITH DIAERESIS
			sb.Append( "§" );	//\u00a7 SECTION SIGN
			sb.Append( "¿" );	//\u00bf INVERTED QUESTION MARK
			sb.Append( "a" );	//\u0061 LATIN SMALL LETTER A
			sb.Append( "b" );	//\u0062 LATIN SMALL LETTER B
			sb.Append( "c" );	//\u0063 LATIN SMALL LETTER C
			sb.Append( "d" );	//\u0064 LATIN SMALL LETTER D
			sb.Append( "e" );	//\u0065 LATIN SMALL LETTER E
			sb.Append( "f" );	//\u0066 LATIN SMALL LETTER F
			sb.Append( "g" );	//\u0067 LATIN SMALL LETTER G
			sb.Append( "h" );	//\u0068 LATIN SMALL LETTER H
			sb.Append( "i" );	//\u0069 LATIN SMALL LETTER I
			sb.Append( "j" );	//\u006a LATIN SMALL LETTER J
			sb.Append( "k" );	//\u006b LATIN SMALL LETTER K
			sb.Append( "l" );	//\u006c LATIN SMALL LETTER L
			sb.Append( "m" );	//\u006d LATIN SMALL LETTER M
			sb.Append( "n" );	//\u006e LATIN SMALL LETTER N
			sb.Append( "o" );	//\u006f LATIN SMALL LETTER O
			sb.Append( "p" );	//\u0070 LATIN SMALL LETTER P
			sb.Append( "q" );	//\u0071 LATIN SMALL LETTER Q
			sb.Append( "r" );	//\u0072 LATIN SMALL LETTER R
			sb.Append( "s" );	//\u0073 LATIN SMALL LETTER S
			sb.Append( "t" );	//\u0074 LATIN SMALL LETTER T
			sb.Append( "u" );	//\u0075 LATIN SMALL LETTER U
			sb.Append( "v" );	//\u0076 LATIN SMALL LETTER V
			sb.Append( "w" );	//\u0077 LATIN SMALL LETTER W
			sb.Append( "x" );	//\u0078 LATIN SMALL LETTER X
			sb.Append( "y" );	//\u0079 LATIN SMALL LETTER Y
			sb.Append( "z" );	//\u007a LATIN SMALL LETTER Z
			sb.Append( "ä" );	//\u00e4 LATIN SMALL LETTER A WITH DIAERESIS
			sb.Append( "ö" );	//\u00f6 LATIN SMALL LETTER O WITH DIAERESIS
			sb.Append( "ñ" );	//\u00f1 LATIN SMALL LETTER N WITH TILDE
			sb.Append( "ü" );	//\u00fc LATIN SMALL LETTER U WITH DIAERESIS
			sb.Append( "à" );	//\u00e0 LATIN SMALL LETTER A WITH GRAVE

			gsm0338Characters = sb.ToString();
		}
		


		public void UpdateDatabase()
		{
			// Opens a separate connection just to inspect the schema. It is closed before any
			// changes are made, so the handler below works on its own connection.
			System.Data.OleDb.OleDbConnection localConnection = 
				new System.Data.OleDb.OleDbConnection( Melbevik.SmsPress.DatabaseManager.Instance.ConnectionString );
			localConnection.Open();
			System.Data.DataTable myTables ;
			// The last restriction limits the result to user tables, leaving out system tables and
			// views.
			myTables = localConnection.GetOleDbSchemaTable( System.Data.OleDb.OleDbSchemaGuid.Tables,new object[]{null, null, null, "TABLE"});
			// The database needs updating when the group tables are missing.
			
			bool groupTablesMissing =true;
			foreach(System.Data.DataRow myRow in myTables.Rows)
			{
				// Finding either group table counts as already upgraded, so the migration runs
				// only when both are missing.
				if(myRow["Table_Name"].ToString().ToLower() =="t_group" ||
					myRow["Table_Name"].ToString().ToLower() =="t_groupcontacts" )
				{
					groupTablesMissing =false;
					break;
				}

			}
			localConnection.Close();
			if(groupTablesMissing)
			{
				oLib.DBLibrary.DBHandler	dbHandler		= new oLib.DBLibrary.OLEDBHandler(Melbevik.SmsPress.DatabaseManager.Instance.ConnectionString);
				// The recipient constraints are dropped before the layout changes. The primary key
				// index on that table is dropped last.
				string sSQL = "Alter Table t_message_mt_recipient drop constraint T_CONTACTT_MESSAGE_MT_RECIPIENT" ;
				dbHandler.ExecSQLNoRec( sSQL );
				sSQL = "Alter Table t_message_mt_recipient drop constraint T_MESSAGE_MTT_MESSAGE_MT_RECIPIENT" ;
				dbHandler.ExecSQLNoRec( sSQL );
				sSQL = "Alter Table t_message_mt_recipient drop constraint T_RECIPIENT_TYPET_MESSAGE_MT_RECIPIENT" ;
				dbHandler.ExecSQLNoRec( sSQL );
				
				
				sSQL = "Alter table T_Contact Add email text(50),company text(50),Notes memo";
				
				dbHandler.ExecSQLNoRec( sSQL );
				sSQL = "Create Table T_Group(Group_Id AutoIncrement Primary Key,parentGroup_id int,GroupName Text(50),Deleted Bit)";
				dbHandler.ExecSQLNoRec( sSQL );
				// Seeds the top-level group. Its parent id is 0, matching the parent id that
				// LoadChildFolders queries for top-level folders.
				sSQL = "Insert Into T_Group(Parentgroup_id,GroupName,Deleted) values(0,\"General Contacts\",0)";
				dbHandler.ExecSQLNoRec( sSQL ) ;
				sSQL = "Create Table T_GroupContacts(GroupContact_id AutoIncrement Primary Key,Group_Id int,Contact_id int)";
				dbHandler.ExecSQLNoRec( sSQL ) ;
				sSQL = "Create Table T_DistributionGroup(DistributionGroup_id Autoincrement Primary Key,ParentGroup_id int,Group_Id int)";
				dbHandler.ExecSQLNoRec( sSQL ) ;
				sSQL = "Create Table T_Signature(Signature_id AutoIncrement Primary Key,SignatureNote text(50),SenderId Text(15),IsAppend bit)";
				dbHandler.ExecSQLNoRec( sSQL ) ;
																											
				// Ids 10 and 11 must not already exist in the merge-field table, or these inserts
				// fail.
				sSQL = "Insert Into T_CONTACT_MERGE_FIELD(Id,Name,Is_Custom) values(10,\"Email Address\",0)";
				dbHandler.ExecSQLNoRec( sSQL ) ;
				sSQL = "Insert Into T_CONTACT_MERGE_FIELD(Id,Name,Is_Custom) values(11,\"Company\",0)";
				dbHandler.ExecSQLNoRec( sSQL ) ;
				sSQL = "Drop Index PrimaryKey on T_Message_mt_Recipient";
				dbHandler.ExecSQLNoRec( sSQL ) ;
			}
		}
	}
}
