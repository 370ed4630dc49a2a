/*
 * Sends pending outbox messages on one background thread while a progress form shows how it goes.
 * Initialize must run first: it creates the event and starts the worker, which blocks in Run until
 * Send shows the form and sets the event. Each run loads every SendPending Outbox message with its
 * recipients, opens one InternetConnection and sends the messages one at a time over RPC,
 * reporting to the form through Control.Invoke. Stop only raises a flag that the worker checks
 * around each message; Terminate interrupts the worker, which ends its loop.
 */
namespace Melbevik.SmsPress
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Data.OleDb;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Windows.Forms;

	using Melbevik.SmsPress.Rpc;

	// A singleton
	public sealed class MessageMTSender : IInternetConnectionClient
	{
		/// <summary>
		/// Single shared instance; the private constructor prevents any other.
		/// </summary>
		public static MessageMTSender Instance = new MessageMTSender();
		
		private Thread senderThread;
		private MessageMTSenderForm senderForm;
		/// <summary>
		/// Auto-reset, so each Set wakes the worker for one run, and several Sets made before the
		/// worker waits collapse into one.
		/// </summary>
		private AutoResetEvent sendEvent;
		private int stopFlag;
		private bool messageFailed;
		
		private MessageMTSender() {}
		
		public bool IsStopped
		{
			get
			{
				if(stopFlag == 1)
					return true;
				else
					return false;
			}
			// Written from the UI thread through Interlocked.Exchange and read by the worker
			// around each message.
			set
			{
				if(value == true)
				{
					Interlocked.Exchange(ref stopFlag, 1);
				}
				else
				{
					Interlocked.Exchange(ref stopFlag, 0);
				}
			}
		}

		private bool IsSenderFormValid
		{
			get
			{
				// A form shown with Show is disposed when closed, so a disposed form counts as
				// gone and Send builds a new one.
				return(senderForm != null && !senderForm.IsDisposed);
			}
		}

		public IWin32Window IInternetConnectionClient_Owner
		{
			get
			{
				if(IsSenderFormValid) 
				{
					return this.senderForm;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Must be called once before Send, because Send sets the event created here.
		/// </summary>
		public void Initialize()
		{
			sendEvent = new AutoResetEvent(false);
			senderThread = new Thread(new ThreadStart(WorkerThreadMethod));
			senderThread.Start();
		}
	
		public void Terminate()
		{
			if(senderThread != null)
			{
				// Interrupt makes the worker's next WaitOne or Sleep throw
				// ThreadInterruptedException, which Run turns into a loop exit, so Join returns.
				senderThread.Interrupt();
				senderThread.Join();
			}
		}

		public void Send()
		{
			// Both flags are reset before the event is set, so the new run does not see the
			// previous run's stop or failure.
			IsStopped = false;
			messageFailed = false;
			
			if(!IsSenderFormValid)
			{
				senderForm = new MessageMTSenderForm();
				senderForm.MessageMTSender = this;
			}
			
			senderForm.Show();
			// Runs the form's onSend handler before waking the worker. This call has no
			// disposed-form check because the form was just ensured above.
			SenderForm_OnSend();

			sendEvent.Set();
		}

		public void Stop()
		{
			IsStopped = true;
		}

		private void DoStop()
		{
			SenderForm_OnStop();
		}
		
		public void WorkerThreadMethod()
		{
			Run();
		}

		public void Run()
		{
			while(true)
			{
				InternetConnection internetConnection = null;

				try
				{
					sendEvent.WaitOne();
					ArrayList messageList = LoadMessagesToSend();

					if(messageList.Count > 0)
					{
						SenderForm_UpdateProgress(0, "", "Connecting to the Internet...");
						internetConnection = new InternetConnection(this);
						internetConnection.Open();
						SendMessages(internetConnection, messageList);
					}
					else
					{
						Thread.Sleep(1000);
						SenderForm_UpdateProgress(100, "", "No messages found");
					}

					// A stop requested during sending is reported to the form once the batch has
					// ended.
					if(IsStopped)
					{
						DoStop();
					}
					
					if(messageFailed) 
					{
						SenderForm_OnMessageFailed();
					}

					Thread.Sleep(1000);
					
					// The form is hidden only after a clean run; after a stop or a failure it
					// stays open.
					if(!IsStopped && !messageFailed && IsSenderFormValid)
					{
						senderForm.Hide();
					}
				}
				catch(ThreadInterruptedException)
				{
					// The interrupt from Terminate ends the thread here, and the finally block
					// still closes any open connection.
					break;
				}
				catch(Exception ex)
				{
					// Runs of newlines become single spaces: "Line one\n\nLine two" becomes "Line
					// one Line two". The loop then goes back to waiting for the next Send.
					string errorDescription = Regex.Replace(ex.Message, @"(\n)+", " ");
					SenderForm_OnFatalError(errorDescription);
				} 
				finally
				{
					if(internetConnection != null) 
					{
						internetConnection.Close();
						internetConnection = null;
					}
				}
			}
		}

		/// <summary>
		/// Returns Outbox messages with status SendPending, oldest first, each with its recipients
		/// attached. An empty list means there is nothing to send.
		/// </summary>
		public ArrayList LoadMessagesToSend()
		{
			Folder outboxFolder = FolderManager.Instance.GetFixedFolder(Folder.FolderType.Outbox);

			OleDbConnection dbConn = DatabaseManager.Instance.CreateOleDbConnection();
			dbConn.Open();
			string strSQL = "";
			strSQL += "SELECT * FROM T_MESSAGE_MT ";
			strSQL += "WHERE F_FOLDER_ID=" + outboxFolder.ID + " ";
			strSQL += "AND F_MESSAGE_MT_STATUS_ID=" + (int)MessageMTStatus.StatusType.SendPending + " ";
			strSQL += "ORDER BY CREATED ASC";
			OleDbCommand dbCmd = new OleDbCommand(strSQL, dbConn);
			dbCmd.CommandType = CommandType.Text;
			OleDbDataReader dbReader = dbCmd.ExecuteReader();
			ArrayList messageDocList = new ArrayList();
			
			while(dbReader.Read())
			{
				MessageMTDocument messageDoc = new MessageMTDocument(outboxFolder, dbReader);
				messageDocList.Add(messageDoc);
			}

			// All message rows are read and the reader is closed before the recipient queries run
			// on the same connection.
			dbReader.Close();

			foreach(MessageMTDocument messageDoc in messageDocList)
			{
				string recipientStrSQL;
				OleDbCommand recipientDbCmd;
				OleDbDataReader recipientDbReader;
				
				// Load individual recipients
				recipientStrSQL = "";
				// Recipient type 1 covers contacts linked directly to the message, sorted by first
				// name.
				recipientStrSQL += "SELECT * FROM T_CONTACT c ";
				recipientStrSQL += "INNER JOIN T_MESSAGE_MT_RECIPIENT mr ON mr.F_RECIPIENT_ID = c.ID ";
				recipientStrSQL += "WHERE mr.F_MESSAGE_MT_ID = " + messageDoc.ID + " ";
				recipientStrSQL += " and mr.F_Recipient_Type_iD=1 ORDER BY c.FIRST_NAME ASC"; //individual
				recipientDbCmd = new OleDbCommand(recipientStrSQL, dbConn);
				recipientDbCmd.CommandType = CommandType.Text;
				recipientDbReader = recipientDbCmd.ExecuteReader();
				
				while(recipientDbReader.Read()) 
				{
					ContactRecipient recipient = new ContactRecipient(recipientDbReader);
					messageDoc.Recipients.Add(recipient);
				}
				
				recipientDbReader.Close();
				
				//load distributions recipients
				recipientStrSQL = " SELECT * " +
					" FROM (T_Contact AS c INNER JOIN T_GroupContacts AS gc ON c.ID = gc.Contact_id) INNER JOIN T_MESSAGE_MT_RECIPIENT ON gc.Group_Id = T_MESSAGE_MT_RECIPIENT.F_RECIPIENT_ID ";
			
				// First type 2 pass: non-deleted members of the group whose ID is stored as the
				// recipient.
				recipientStrSQL += " WHERE T_MESSAGE_MT_RECIPIENT.F_MESSAGE_MT_ID = " + messageDoc.ID + " ";
				recipientStrSQL += " and T_MESSAGE_MT_RECIPIENT.F_Recipient_Type_iD=2 and c.Deleted=0 ORDER BY c.First_Name ASC";   //distribution
				
				recipientDbCmd = new OleDbCommand(recipientStrSQL, dbConn);
				recipientDbCmd.CommandType = CommandType.Text;
				recipientDbReader = recipientDbCmd.ExecuteReader();
				
				while(recipientDbReader.Read()) 
				{
					ContactRecipient recipient = new ContactRecipient(recipientDbReader);
					messageDoc.Recipients.Add(recipient);
				}
				recipientDbReader.Close();
 
				// Load group recipients                                          
				recipientStrSQL = " select * From T_Contact  t1,T_GroupContacts  t2,T_DistributionGroup t3,T_Message_MT_Recipient  t4";
				// Second type 2 pass: non-deleted members of groups whose parentGroup_id is the
				// stored recipient, which is one level of subgroups. A contact reached by several
				// routes is added once per route, and nothing here removes duplicates.
				recipientStrSQL += " Where t1.Id=t2.Contact_id and t2.Group_Id=t3.group_Id and t3.parentGroup_id=t4.F_Recipient_id ";
				recipientStrSQL += " and t4.F_MESSAGE_MT_ID = " + messageDoc.ID + " ";
				recipientStrSQL += " and t4.F_Recipient_Type_iD=2 and t1.Deleted=0 ORDER BY t1.First_Name ASC";   //distribution
				
				recipientDbCmd = new OleDbCommand(recipientStrSQL, dbConn);
				recipientDbCmd.CommandType = CommandType.Text;
				recipientDbReader = recipientDbCmd.ExecuteReader();
				
				while(recipientDbReader.Read()) 
				{
					ContactRecipient recipient = new ContactRecipient(recipientDbReader);
					messageDoc.Recipients.Add(recipient);
				}
				recipientDbReader.Close();
			}

			dbConn.Close();

			return messageDocList;
		}

		private void SendMessages(InternetConnection internetConnection, ArrayList messageList)
		{
			SenderForm_UpdateProgress(0, "", "Sending messages...");
			int messagesToSendCount = messageList.Count;
			// 1-based position of the message being sent. Progress is the share finished before
			// it: with 3 messages it reads 0, 33 and 66 (truncated), then 100 after the loop.
			int messagesSentCount = 1;
			
			foreach(MessageMTDocument messageDoc in messageList)
			{
				// Stop is checked before and after each send, so a requested stop takes effect
				// once the message in progress is done.
				if(IsStopped) 
				{
					DoStop();
					break;
				}
				
				bool sendFailed;
				int progressValue =  (int)(((float)(messagesSentCount - 1) / (float)messagesToSendCount) * 100.0F);
				string actionText = "Sending message " + messagesSentCount.ToString() + 
					" of " + messagesToSendCount.ToString() + "...";
				SenderForm_UpdateProgress(progressValue, actionText);
				MessageMTSend(internetConnection, messageDoc, out sendFailed);

				if(sendFailed)
				{
					// Only ever set to true here, so one failed message marks the whole run as
					// failed.
					messageFailed = true;
				}

				if(IsStopped)
				{
					DoStop();
					break;
				}
				
				Thread.Sleep(1000);
				messagesSentCount++;
			}

			Folder outboxFolder = FolderManager.Instance.GetFixedFolder(Folder.FolderType.Outbox);
			
			if(outboxFolder.Node.IsSelected)
			{
				FolderManager.Instance.SmsPressForm.LoadFolderDocuments(outboxFolder);
			}
			
			Folder sentItemsFolder = FolderManager.Instance.GetFixedFolder(Folder.FolderType.SentItems);
			
			if(sentItemsFolder.Node.IsSelected)
			{
				FolderManager.Instance.SmsPressForm.LoadFolderDocuments(sentItemsFolder);
			}
			
			SenderForm_UpdateProgress(100);
		}

		/// <summary>
		/// The out parameter hides the field of the same name; SendMessages copies its value into
		/// the field. Credentials are read from the current user on every call.
		/// </summary>
		private void MessageMTSend(InternetConnection internetConnection, MessageMTDocument messageDoc, out bool messageFailed)
		{
			RpcMessageMTSend rpcMessageMTSend = new RpcMessageMTSend(
				IsSenderFormValid ? senderForm : null,
				internetConnection);

			string username = App.Instance.User.UserName;
			string password = App.Instance.User.Password;
			rpcMessageMTSend.SetInputParameters(username, password, messageDoc);
			rpcMessageMTSend.Invoke();
			rpcMessageMTSend.GetOutputParameters(out messageFailed);
		}

		private void SenderForm_UpdateProgress(int progressValue)
		{
			SenderForm_UpdateProgress(progressValue, null, null);
		}

		private void SenderForm_UpdateProgress(int progressValue, string actionText)
		{
			SenderForm_UpdateProgress(progressValue, actionText, null);
		}

		private void SenderForm_UpdateProgress(int progressValue, string actionText, string activityText)
		{
			if(IsSenderFormValid)
			{
				// Control.Invoke runs the form's delegate on its UI thread and blocks the worker
				// until it returns. The shorter overloads pass null for the texts they omit.
				senderForm.Invoke(
					senderForm.updateProgressDelegate,
					new object[] {progressValue, actionText, activityText});
			}
		}

		private void SenderForm_OnSend()
		{
			senderForm.Invoke(
				senderForm.onSendDelegate,
				new object[] {});
		}

		private void SenderForm_OnStop()
		{
			if(IsSenderFormValid)
			{
				senderForm.Invoke(
					senderForm.onStopDelegate,
					new object[] {});
			}
		}

		private void SenderForm_OnMessageFailed()
		{
			if(IsSenderFormValid)
			{
				// The form also receives whether the run was stopped.
				senderForm.Invoke(
					senderForm.onMessageFailedDelegate,
					new object[] {IsStopped});
			}
		}	

		private void SenderForm_OnFatalError(string errorDescription)
		{
			if(IsSenderFormValid)
			{
				senderForm.Invoke(
					senderForm.onFatalErrorDelegate,
					new object[] {errorDescription});
			}
		}
	}
}
