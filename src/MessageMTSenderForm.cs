/*
 * Shows the progress of a background sender. The sender runs the five public delegates on the UI
 * thread through Invoke, and they update the progress bar, the labels and the Stop button. The
 * MessageMTSender property must be set before the user can click Stop, because Stop is passed on
 * to it. Closing the window only hides it, so the same form and its delegates remain usable for
 * the next send.
 */
namespace Melbevik.SmsPress
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Shows the progress of MessageMTSender's worker; the worker calls the public delegates
	/// through Invoke. Closing only hides the form, since the worker uses it again later.
	/// </summary>
	public class MessageMTSenderForm : System.Windows.Forms.Form
	{
		public delegate void UpdateProgressDelegate(int progress, string action, string activity);
		public delegate void OnSendDelegate();
		public delegate void OnStopDelegate();
		public delegate void OnMessageFailedDelegate(bool isStopped);
		public delegate void OnFatalErrorDelegate(string description);

		/// <summary>
		/// These are created in the constructor so that they exist before the worker can invoke
		/// them.
		/// </summary>
		public UpdateProgressDelegate updateProgressDelegate;
		public OnSendDelegate onSendDelegate;
		public OnStopDelegate onStopDelegate;
		public OnMessageFailedDelegate onMessageFailedDelegate;
		public OnFatalErrorDelegate onFatalErrorDelegate;

		private MessageMTSender messageMTSender;

		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.Label actionLabel;
		private System.Windows.Forms.Label activityLabel;
		private System.Windows.Forms.Button stopButton;
		private System.Windows.Forms.Button closeButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MessageMTSender MessageMTSender
		{
			get { return messageMTSender; }
			set { messageMTSender = value; }
		}

		public MessageMTSenderForm()
		{
			InitializeComponent();

			updateProgressDelegate = new UpdateProgressDelegate(UpdateProgress);
			onSendDelegate = new OnSendDelegate(OnSend);
			onStopDelegate = new OnStopDelegate(OnStop);
			onMessageFailedDelegate = new OnMessageFailedDelegate(OnMessageFailed);
			onFatalErrorDelegate = new OnFatalErrorDelegate(OnFatalError);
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
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.actionLabel = new System.Windows.Forms.Label();
			this.activityLabel = new System.Windows.Forms.Label();
			this.stopButton = new System.Windows.Forms.Button();
			this.closeButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// actionLabel
			//
			this.actionLabel.Location = new System.Drawing.Point(12, 12);
			this.actionLabel.Name = "actionLabel";
			this.actionLabel.Size = new System.Drawing.Size(376, 20);
			this.actionLabel.TabIndex = 1;
			//
			// progressBar
			//
			this.progressBar.Location = new System.Drawing.Point(12, 36);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(376, 20);
			this.progressBar.TabIndex = 0;
			//
			// activityLabel
			//
			this.activityLabel.Location = new System.Drawing.Point(12, 62);
			this.activityLabel.Name = "activityLabel";
			this.activityLabel.Size = new System.Drawing.Size(376, 36);
			this.activityLabel.TabIndex = 2;
			//
			// stopButton
			//
			this.stopButton.Location = new System.Drawing.Point(232, 104);
			this.stopButton.Name = "stopButton";
			this.stopButton.Size = new System.Drawing.Size(75, 23);
			this.stopButton.TabIndex = 3;
			this.stopButton.Text = "&Stop";
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			//
			// closeButton
			//
			this.closeButton.Location = new System.Drawing.Point(313, 104);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(75, 23);
			this.closeButton.TabIndex = 4;
			this.closeButton.Text = "&Close";
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			//
			// MessageMTSenderForm
			//
			this.ClientSize = new System.Drawing.Size(400, 139);
			this.Controls.Add(this.actionLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.activityLabel);
			this.Controls.Add(this.stopButton);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MessageMTSenderForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Send/Receive";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MessageMTSenderForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		private void UpdateProgress(int progress, string action, string activity)
		{
			// The value must lie within the bar's Minimum and Maximum, which are 0 and 100 by
			// default. A null action or activity leaves that label as it is, while an empty string
			// clears it.
			progressBar.Value = progress;
			if (action != null)
			{
				actionLabel.Text = action;
			}
			if (activity != null)
			{
				activityLabel.Text = activity;
			}
		}

		private void OnSend()
		{
			// Resets the bar to 0 and clears both labels, then re-enables Stop, which OnStop,
			// OnMessageFailed and OnFatalError disable.
			UpdateProgress(0, "", "");
			stopButton.Enabled = true;
		}

		private void OnStop()
		{
			activityLabel.Text = "Sending was stopped.";
			stopButton.Enabled = false;
		}

		private void OnMessageFailed(bool isStopped)
		{
			activityLabel.Text = "One or more messages could not be sent. They are marked as failed in the Outbox.";
			stopButton.Enabled = false;
		}

		private void OnFatalError(string description)
		{
			activityLabel.Text = description;
			stopButton.Enabled = false;
		}

		private void stopButton_Click(object sender, System.EventArgs e)
		{
			// Only asks the sender to stop; the form changes only when the worker later calls
			// OnStop.
			messageMTSender.Stop();
		}

		private void closeButton_Click(object sender, System.EventArgs e)
		{
			Hide();
		}

		private void MessageMTSenderForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the form alive, so the system close box acts like the Close button.
			e.Cancel = true;
			Hide();
		}
	}
}
