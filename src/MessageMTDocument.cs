/*
 * Represents one outgoing text message, holding its status, type, class, originator, content,
 * recipient list and timestamps, and writes them to the T_MESSAGE_MT and T_MESSAGE_MT_RECIPIENT
 * tables. An instance is built empty, from explicit values, or from a data reader row. Save then
 * inserts or updates depending on whether ID is still 0, rewrites the recipient link rows, and
 * refreshes the list view item and preview panel. OnSendSuccess and OnSendFailure adjust folder,
 * status, sent time and failure text and then save. Content and failure text are normalised so
 * that what Save writes can be read back by the row constructor.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections;

namespace Melbevik.SmsPress {
	/// <summary>
	/// A mobile terminated message.
	/// </summary>
	public class MessageMTDocument : Document {
		#region Public properties
		/// <summary>
		/// Status.
		/// </summary>
		public MessageMTStatus.StatusType Status {
			get { return this.status; }
			set { 
				// Only a real change triggers UpdateListView, so assigning the same status again
				// does no list view work.
				if (this.status != value) {
					this.status = value;
					UpdateListView();
				}
			}
		}
		/// <summary>
		/// SMS type.
		/// </summary>
		public SmsType SmsType { get { return this.smsType; } set { this.smsType = value; } }
		/// <summary>
		/// SMS class.
		/// </summary>
		public SmsClass SmsClass { get { return this.smsClass; } set { this.smsClass = value; } }
		/// <summary>
		/// Recipients.
		/// </summary>
		public ArrayList Recipients { get { return this.recipients; } set { this.recipients = value; } }
		/// <summary>
		/// Originator.
		/// </summary>
		public Originator Originator { get { return this.originator; } set { this.originator = value; } }
		/// <summary>
		/// Content.
		/// </summary>
		public Content Content { get { return this.content; } set { this.content = value; } }
		/// <summary>
		/// Deliver after.
		/// </summary>
		/// <remarks>Leave null if undetermined.</remarks>
		public DeliverAfterSmsDateTime DeliverAfter { get { return this.deliverAfter; } set { this.deliverAfter = value; } }
		/// <summary>
		/// Date and time sent.
		/// </summary>
		/// <remarks>Leave null if not yet sent.</remarks>
		public SmsDateTime Sent { get { return this.sent; } set { this.sent = value; } }
		/// <summary>
		/// The send failure description reported by the SMSC.
		/// <remarks>MUST be null if message is successfully sent (no new-lines allowed).</remarks>
		/// </summary>
		public string SendFailureDescription {
			get {
				return this.sendFailureDescription; 
			}
			// A "string.Empty" will be treated as DBNull when writing to the database.
			set {
				// Remove new-line characters
				if (null != value) value = Regex.Replace(value, @"(\r|\n)+", " ");
				// For example, "Bad\r\nnumber" becomes "Bad number". A null value skips the
				// replacement and is stored as null.
				this.sendFailureDescription = value; 
			}
		}
		/// <summary>
		/// Date and time modified.
		/// </summary>
		public SmsDateTime Modified {
			get { 
				// A null value, whether from the field initializer, the value constructor or the
				// setter, is replaced with the current time on first read. Save and the sorter
				// therefore get an object, and the stamp then stays fixed until it is set again.
				if (null == this.modified) {
					this.modified = new SmsDateTime(DateTime.Now);
				}
				return this.modified; 
			}
			set { this.modified = value; }
		}
		/// <summary>
		/// Returns a string concatenation of the message's recipients for display purposes.
		/// </summary>
		/// <returns>The concatenation.</returns>
		public string RecipientsDisplayText { get { return BuildRecipientsDisplayText(this.Recipients); } }
		#endregion

		#region Constructors/Destructors
		/// <summary>
		/// MessageMTDocument constructor.
		/// </summary>
		public MessageMTDocument() {
			// Status is set through the property, so UpdateListView runs here if New differs from
			// the field's default value. DeliverAfter and Sent get fresh holders, so neither is
			// null after this constructor.
			this.Status = MessageMTStatus.StatusType.New; 
			this.DeliverAfter = new DeliverAfterSmsDateTime(); 
			this.Sent = new SmsDateTime(); 
		}
		/// <summary>
		/// MessageMTDocument constructor.
		/// </summary>
		/// <param name="folder">Folder.</param>
		/// <param name="status">Status.</param>
		/// <param name="smsType">SMS type.</param>
		/// <param name="smsClass">SMS class.</param>
		/// <param name="recipients">Recipients.</param>
		/// <param name="originator">Originator.</param>
		/// <param name="content">Content.</param>
		/// <param name="deliverAfter">Deliver after.</param>
		/// <param name="sent">Date and time sent.</param>
		/// <param name="sendFailureDescription">The description of the send failure.</param>
		/// <param name="modified">Date and time modified.</param>
		public MessageMTDocument(Folder folder, MessageMTStatus.StatusType status, SmsType smsType, SmsClass smsClass, ArrayList recipients, Originator originator, Content content, DeliverAfterSmsDateTime deliverAfter, SmsDateTime sent, string sendFailureDescription, SmsDateTime modified) {
			// Fields other than Folder are assigned directly, bypassing the Status and
			// SendFailureDescription setters. No list view update runs and line breaks in the
			// failure text are not collapsed. A null modified is filled in later by the Modified
			// getter.
			this.Folder = folder;
			this.status = status;
			this.smsType = smsType;
			this.smsClass = smsClass;
			this.recipients = recipients;
			this.originator = originator;
			this.content = content;
			this.deliverAfter = deliverAfter;
			this.sent = sent;
			this.sendFailureDescription = sendFailureDescription;
			this.modified = modified;
		}
		/// <summary>
		/// MessageMTDocument constructor.
		/// </summary>
		/// <param name="folder">Folder.</param>
		/// <param name="dataReader">Data reader.</param>
		public MessageMTDocument(Folder folder, System.Data.OleDb.OleDbDataReader dataReader) {
			// Columns are read by position: 0 is the ID and 2 to 10 map to status through
			// modified. Column 1 is not read, since the folder comes from the caller. The
			// positions must match the column order of the query that produced the reader.
			this.ID = dataReader.GetInt32(0);
			this.Folder = folder;
			this.Status = (MessageMTStatus.StatusType)dataReader.GetInt32(2);
			this.smsType = new SmsType(dataReader.GetInt32(3));
			this.smsClass = new SmsClass(dataReader.GetByte(4));
			this.originator = new Originator(dataReader.GetString(5));
			this.content = new Content(dataReader.GetString(6));
			// Save stores a single space when content is empty, so a lone space read back becomes
			// an empty string again.
			if (content.Text == " ") content.Text = "";
			// DBNull dates yield default holders instead of null, mirroring the DBNull that Save
			// writes when DateTimeSet is false.
			if (false == dataReader.IsDBNull(7)) { this.deliverAfter = new DeliverAfterSmsDateTime(dataReader.GetDateTime(7)); } else { this.deliverAfter = new DeliverAfterSmsDateTime();  }
			if (false == dataReader.IsDBNull(8)) { this.sent = new SmsDateTime(dataReader.GetDateTime(8)); } else { this.sent = new SmsDateTime(); }
			// The failure text goes through the setter, so any line breaks in the stored value are
			// collapsed to spaces.
			this.SendFailureDescription = (false == dataReader.IsDBNull(9)) ? dataReader.GetString(9) : null;
			if (false == dataReader.IsDBNull(10)) { this.modified = new SmsDateTime(dataReader.GetDateTime(10)); } else { this.modified = new SmsDateTime(); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Creates ListViewItem.
		/// </summary>
		protected override void CreateListViewItem() {
			// The new item reads the originator, recipients, sent time and status from this
			// message as soon as it is built.
			this.ListViewItem = new MessageMTListViewItem(this);
		}
		/// <summary>
		/// Sets up the SMS Press form ready for preview of a message.
		/// </summary>
		public override void Preview(SmsPressForm smsPressForm, Label fromLabel, Label toLabel, RichTextBox textBox) {

			// The error panel shows the stored failure text only for SendFailed messages; any
			// other status hides the panel.
			if (Status == MessageMTStatus.StatusType.SendFailed)
				smsPressForm.OnShowErrorPanel(true, this.SendFailureDescription);
			else
				smsPressForm.OnShowErrorPanel(false, null);
							
			fromLabel.Text = this.Originator.Text;
			toLabel.Text = RecipientsDisplayText;
			textBox.Text = "";
			textBox.Text = this.Content.Text;
			// This must follow the text assignment. It scans textBox.Text for each field's storage
			// form and replaces it with the bold, blue, protected display form.
			MergeFieldManager.Instance.ConvertRichTextBoxMergeFieldsToDisplayRepresentation(textBox);
		}
		/// <summary>
		/// Saves the message to the database.
		/// </summary>
		public override void Save() {
			string sqlText;

			// Any exception in this block is reported through App.Instance.UserError and not
			// rethrown. Callers such as OnSendSuccess continue as though the save had completed.
			try {
				OleDbConnection connection = DatabaseManager.Instance.CreateOleDbConnection();
				OleDbCommand command = new OleDbCommand();
				command.Connection = connection;
				connection.Open();
				// A zero ID marks a message that has never been saved; any other ID updates the
				// existing row.
				if (this.ID != 0) {
					sqlText = "";
					sqlText += "UPDATE T_MESSAGE_MT SET ";
					sqlText += "F_FOLDER_ID = @FolderID, ";
					sqlText += "F_MESSAGE_MT_STATUS_ID = @StatusID, ";
					sqlText += "SMS_TYPE_ID = @SmsTypeID, ";
					sqlText += "SMS_CLASS = @SmsClass, ";
					sqlText += "ORIGINATOR = @Originator, ";
					sqlText += "CONTENT = @Content, ";
					sqlText += "DELIVER_AFTER = @DeliverAfter, ";
					sqlText += "SENT = @Sent, ";
					sqlText += "SEND_FAILURE_DESCRIPTION = @SendFailureDescription, ";
					sqlText += "MODIFIED = @Modified ";
					sqlText += "WHERE ID = @ID";
					command.CommandText = sqlText;
					command.CommandType = System.Data.CommandType.Text;
						// OleDb binds text-command parameters by position, not by name. They are
						// added in exactly the order their placeholders appear in the statement,
						// with @ID last for the WHERE clause.
						command.Parameters.Add(new OleDbParameter("@FolderID", OleDbType.Integer)); command.Parameters["@FolderID"].Value = this.Folder.ID;
						command.Parameters.Add(new OleDbParameter("@StatusID", OleDbType.Integer)); command.Parameters["@StatusID"].Value = (int)this.Status;
						command.Parameters.Add(new OleDbParameter("@SmsTypeID", OleDbType.Integer)); command.Parameters["@SmsTypeID"].Value = this.SmsType.ID;
						command.Parameters.Add(new OleDbParameter("@SmsClass", OleDbType.UnsignedTinyInt)); command.Parameters["@SmsClass"].Value = this.SmsClass.Value;
						// The originator parameter is sized to 16 characters; the failure
						// description below is sized to 255.
						command.Parameters.Add(new OleDbParameter("@Originator", OleDbType.VarWChar, 16)); command.Parameters["@Originator"].Value = this.Originator.Text;
						command.Parameters.Add(new OleDbParameter("@Content", OleDbType.LongVarWChar));
							// Empty content is stored as a single space, which the data reader
							// constructor turns back into an empty string.
							if (this.Content.Text.Length > 0) { command.Parameters["@Content"].Value = this.Content.Text; } else { command.Parameters["@Content"].Value = " "; }
						command.Parameters.Add(new OleDbParameter("@DeliverAfter", OleDbType.Date));
							// Unset date holders are written as DBNull, so the column stays empty
							// instead of holding a default date.
							if(true == this.DeliverAfter.DateTimeSet) { command.Parameters["@DeliverAfter"].Value = this.DeliverAfter.DateTime;
							} else { command.Parameters["@DeliverAfter"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@Sent", OleDbType.Date));
							if(true == this.Sent.DateTimeSet) { command.Parameters["@Sent"].Value = this.Sent.DateTime;
							} else { command.Parameters["@Sent"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@SendFailureDescription", OleDbType.VarWChar, 255));
							if(null != this.SendFailureDescription && "" != this.SendFailureDescription) { command.Parameters["@SendFailureDescription"].Value = this.SendFailureDescription;
							} else { command.Parameters["@SendFailureDescription"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@Modified", OleDbType.Date));
							// Reading Modified here creates a current-time stamp if none was set,
							// so this line never dereferences null.
							if(true == this.Modified.DateTimeSet) { command.Parameters["@Modified"].Value = this.Modified.DateTime;
							} else { command.Parameters["@Modified"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer)); command.Parameters["@ID"].Value = this.ID;
					command.ExecuteNonQuery();
				} else {
					sqlText = "";
					sqlText += "INSERT INTO T_MESSAGE_MT ";
					sqlText += "(F_FOLDER_ID, F_MESSAGE_MT_STATUS_ID, SMS_TYPE_ID, SMS_CLASS,";
					sqlText += "ORIGINATOR, CONTENT, DELIVER_AFTER, SENT, SEND_FAILURE_DESCRIPTION, MODIFIED) ";
					sqlText += "VALUES ";
					sqlText += "(@FolderID, @StatusID, @SmsTypeID, @SmsClass, @Originator, @Content, @DeliverAfter, @Sent, @SendFailureDescription, @Modified)";
					command.CommandText = sqlText;
					command.CommandType = System.Data.CommandType.Text;
						command.Parameters.Add(new OleDbParameter("@FolderID", OleDbType.Integer)); command.Parameters["@FolderID"].Value = this.Folder.ID;
						command.Parameters.Add(new OleDbParameter("@StatusID", OleDbType.Integer)); command.Parameters["@StatusID"].Value = (int)this.Status;
						command.Parameters.Add(new OleDbParameter("@SmsTypeID", OleDbType.Integer)); command.Parameters["@SmsTypeID"].Value = this.SmsType.ID;
						command.Parameters.Add(new OleDbParameter("@SmsClass", OleDbType.UnsignedTinyInt)); command.Parameters["@SmsClass"].Value = this.SmsClass.Value;
						command.Parameters.Add(new OleDbParameter("@Originator", OleDbType.VarWChar, 16)); command.Parameters["@Originator"].Value = this.Originator.Text;
						command.Parameters.Add(new OleDbParameter("@Content", OleDbType.LongVarWChar));
							if (this.Content.Text.Length > 0) { command.Parameters["@Content"].Value = this.Content.Text; } else { command.Parameters["@Content"].Value = " "; }
						command.Parameters.Add(new OleDbParameter("@DeliverAfter", OleDbType.Date));
							if(true == this.DeliverAfter.DateTimeSet) { command.Parameters["@DeliverAfter"].Value = this.DeliverAfter.DateTime;
							} else { command.Parameters["@DeliverAfter"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@Sent", OleDbType.Date));
							if(true == this.Sent.DateTimeSet) { command.Parameters["@Sent"].Value = this.Sent.DateTime;
							} else { command.Parameters["@Sent"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@SendFailureDescription", OleDbType.VarWChar, 255));
							if(null != this.SendFailureDescription && "" != this.SendFailureDescription) { command.Parameters["@SendFailureDescription"].Value = this.SendFailureDescription;
							} else { command.Parameters["@SendFailureDescription"].Value = System.DBNull.Value; }
						command.Parameters.Add(new OleDbParameter("@Modified", OleDbType.Date));
							if(true == this.Modified.DateTimeSet) { command.Parameters["@Modified"].Value = this.Modified.DateTime;
							} else { command.Parameters["@Modified"].Value = System.DBNull.Value; }
					command.ExecuteNonQuery();

					// On the same open connection, @@IDENTITY returns the key generated by the
					// INSERT just executed. The old parameters are cleared because this query
					// takes none. The key becomes this.ID, so later saves update the row instead
					// of inserting a new one.
					sqlText = "SELECT @@IDENTITY";
					command.CommandText = sqlText;
					command.Parameters.Clear();
					this.ID = (int)command.ExecuteScalar();
				}

				// Recipient link rows are rewritten only when the folder ID is not 5.
				if (this.Folder.ID != 5) {
					// With an empty recipient list nothing is deleted or inserted, so any link
					// rows already stored for this message remain.
					if (this.recipients.Count > 0) {
						sqlText = "";
						// Existing links are removed first and then one row is inserted per
						// recipient. The stored set thus mirrors the current list, with no rows
						// left over from earlier saves.
						sqlText += "DELETE FROM T_MESSAGE_MT_RECIPIENT ";
						sqlText += "WHERE F_MESSAGE_MT_ID = @ID";
						command.CommandText = sqlText;
						command.Parameters.Clear();
						command.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer)); command.Parameters["@ID"].Value = this.ID;
						command.ExecuteNonQuery();
		
						foreach(Recipient recipient in this.recipients) {
							sqlText = "";
							sqlText += "INSERT INTO T_MESSAGE_MT_RECIPIENT ";
							sqlText += "(F_MESSAGE_MT_ID, F_RECIPIENT_ID, F_RECIPIENT_TYPE_ID) ";
							sqlText += "VALUES ";
							sqlText += "(@MessageMTID, @RecipientID, @RecipientTypeID)";
							command.CommandText = sqlText;
							command.Parameters.Clear();
							command.Parameters.Add(new OleDbParameter("@MessageMTID", OleDbType.Integer)); command.Parameters["@MessageMTID"].Value = this.ID;
							command.Parameters.Add(new OleDbParameter("@RecipientID", OleDbType.Integer)); command.Parameters["@RecipientID"].Value = recipient.ID;
							command.Parameters.Add(new OleDbParameter("@RecipientTypeID", OleDbType.Integer)); command.Parameters["@RecipientTypeID"].Value = (int)recipient.GetRecipientType();
							command.ExecuteNonQuery();
						}
					}
				}
				connection.Close();
				
				// The list view item is refreshed before the preview panel, so both show the
				// values just written.
				UpdateListView();

				// Update form contents if message is being modified from within
				FolderManager.Instance.SmsPressForm.UpdatePreviewPanel();
			} catch (Exception e) {
				string text = "Message save error.";
				if (e.Message.Length > 0) { text += "Details: "; text += e.Message; }
				App.Instance.UserError(null, e.Message);
			}
		}
		/// <summary>
		/// Permanently deletes the message and its recipients from the database.
		/// </summary>
		public override void PermanentlyDelete() {
			// Recipient links are deleted before the message row, on one connection, so no link
			// rows are left pointing at a removed message. The same command is reused, with its
			// parameters cleared between statements.
			OleDbConnection connection = DatabaseManager.Instance.CreateOleDbConnection();
			string sqlText = "DELETE FROM T_MESSAGE_MT_RECIPIENT WHERE F_MESSAGE_MT_ID = @ID";
			connection.Open();
			OleDbCommand command = new OleDbCommand(sqlText, connection);
			command.CommandType = System.Data.CommandType.Text;
			command.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer)); command.Parameters["@ID"].Value = this.ID;
			command.ExecuteNonQuery();

			sqlText = "DELETE FROM T_MESSAGE_MT WHERE ID = @ID";
			command.CommandText = sqlText;
			command.Parameters.Clear();
			command.Parameters.Add(new OleDbParameter("@ID", OleDbType.Integer)); command.Parameters["@ID"].Value = this.ID;
			command.ExecuteNonQuery();
			connection.Close();
		}
		/// <summary>
		/// Handles reception of a send success event.
		/// </summary>
		public void OnSendSuccess() {
			// The message moves to the sent-items folder and is marked Done with no failure text
			// before saving. Sent is left as it is.
			Folder folder = FolderManager.Instance.GetFixedFolder(Melbevik.SmsPress.Folder.FolderType.SentItems);
			// Although folder is saved separately we should still insure that no-one
			// is able to save message to drafts
			this.Folder = folder; 
			this.Status = MessageMTStatus.StatusType.Done;
			this.SendFailureDescription = null;
			this.Save();
		}
		/// <summary>
		/// Handles receptions of send failure event.
		/// </summary>
		public void OnSendFailure(string sendFailureDescription) {
			this.Status = MessageMTStatus.StatusType.SendFailed;
			// Clearing the flag makes Save write DBNull to SENT. The list sorter then compares
			// this message by its modified time.
			this.Sent.DateTimeSet = false;
			this.SendFailureDescription = sendFailureDescription;
			this.Save();
		}
		/// <summary>
		/// Returns a string concatenation of the supplied recipients for display purposes.
		/// </summary>
		/// <param name="recipientsList">ArrayList of Recipient items.</param>
		/// <returns>The concatenation.</returns>
		public static string BuildRecipientsDisplayText(ArrayList recipientsList) {
			// Recipients fall into two groups: contacts whose fifth custom field reads "manual"
			// after trimming and lower-casing, and everyone else. Items within a group are joined
			// with "; ".
			System.Text.StringBuilder addressBookNames = new System.Text.StringBuilder();
			System.Text.StringBuilder manualNumbers = new System.Text.StringBuilder();

			// Loop through a message's recipient list
			foreach(Recipient recipient in recipientsList) {
				
				// Contact recipients marked as manual are listed last
				if(recipient.GetRecipientType() == Recipient.RecipientType.Contact) {
					ContactRecipient contactRecipient = (ContactRecipient)recipient;
					// The trim and lower-case let values such as " Manual " count as manual.
					if(contactRecipient.CustomField5.Trim().ToLower() == "manual") {
						if(manualNumbers.Length > 0) manualNumbers.Append("; ");
						manualNumbers.Append(recipient.GetDisplayText());
						
					} else {
						if(addressBookNames.Length > 0) addressBookNames.Append("; ");
						addressBookNames.Append(recipient.GetDisplayText());
					}
				} else {
					if(addressBookNames.Length > 0) addressBookNames.Append("; ");
					addressBookNames.Append(recipient.GetDisplayText());
				}
			}

			// The two groups are joined with ";" and no space, and a lone address-book group keeps
			// a trailing ";". For address-book A and B plus manual C the result is "A; B;C".
			// Address-book A alone gives "A;", manual C alone gives "C", and no recipients give an
			// empty string.
			if(manualNumbers.Length > 0) {
				if(addressBookNames.ToString().Length > 0) {
					return addressBookNames.ToString() + ";" + manualNumbers.ToString();	
				} else {
					return manualNumbers.ToString();
				}				
			} else{
				if(addressBookNames.ToString().Length > 0) {
					return addressBookNames.ToString() + ";";
				} else {
					return addressBookNames.ToString();
				}				
			}
		}
		#endregion

		#region Attributes
		// Variables
		private MessageMTStatus.StatusType status;
		private SmsType smsType = null;
		private SmsClass smsClass = null;
		/// <summary>
		/// Recipients starts as an empty list, so the default and reader constructors leave it
		/// enumerable. The value constructor replaces it with the caller's list.
		/// </summary>
		private ArrayList recipients = new ArrayList();
		private Originator originator = null;
		private Content content = null;
		private DeliverAfterSmsDateTime deliverAfter = null;
		private SmsDateTime sent = null;
		private string sendFailureDescription = null;
		private SmsDateTime modified = null;
		#endregion
	}
}
