/*
 * Adapts a service inquiry message for the website: it wraps the help text in a MessageString and
 * turns the reply codes in the text's trailing parentheses into the canCancel, canIgnore and
 * canRetry flags.
 */
using System;
using System.Linq;


namespace Halcyon.JobSupervisor.UI.Website.Entities
{
	public class JobInquiryMessage : Services.JobInquiryMessage
	{
		private bool _canCancel;
		private bool _canIgnore;
		private bool _canRetry;
		private MessageString _messageHelp;

		public JobInquiryMessage()
			: base()
		{
		}

		public JobInquiryMessage(Services.JobInquiryMessage jim)
			: this()
		{
			if (jim != null)
			{
				this.messageDate = jim.messageDate;
				this.messageHelp = new MessageString(jim.messageHelp);
				this.messageID = jim.messageID;
				this.messageSystem = jim.messageSystem;
				// This assignment goes through the hiding setter below, so copying the message
				// also parses its reply codes.
				this.messageText = jim.messageText;
				this.messageType = jim.messageType;
			}

		}

		public bool canCancel
		{
			get { return _canCancel; }
			private set { _canCancel = value; }
		}

		public bool canIgnore
		{
			get { return _canIgnore; }
			private set { _canIgnore = value; }
		}

		public bool canRetry
		{
			get { return _canRetry; }
			private set { _canRetry = value; }
		}

		public MessageString messageHelp
		{
			get { return _messageHelp; }
			set { _messageHelp = value; }
		}

		public new string messageText
		{
			get
			{
				return base.messageText;
			}
			set
			{
				base.messageText = value;

				// Text that does not end this way leaves the flags as they were, which is false on
				// a new object. For example, "Reply (C R)." yields the options "C R", which split
				// on spaces into C and R, so canCancel and canRetry become true and canIgnore
				// stays false.
				if (base.messageText.EndsWith(")") || base.messageText.EndsWith(").") )
				{
					string options = base.messageText.Substring(base.messageText.LastIndexOf("("));
					options = options.Substring(1, options.IndexOf(")")-1);

					string[] choices = options.Split(new Char[] { ' ' });

					canCancel = choices.Contains<string>("C");
					canIgnore = choices.Contains<string>("I");
					canRetry  = choices.Contains<string>("R");
				}
			}
		}
	}
}
