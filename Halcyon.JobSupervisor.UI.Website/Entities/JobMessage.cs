/*
 * Adapts a service job message for the website: it copies the message's fields, wraps its help
 * text in a MessageString and exposes that help as HTML.
 */
namespace Halcyon.JobSupervisor.UI.Website.Entities
{
    public class JobMessage : Services.JobMessage
    {
        private MessageString _messageHelp;

        public JobMessage()
            : base()
        {

        }

		public JobMessage(Services.JobMessage jm)
			: this()
        {
			this.messageDate = jm.messageDate;
			// Wrapping the help text lets pages read it raw through ToString or rendered through
			// messageHelpHTML.
			this.messageHelp = new MessageString(jm.messageHelp);
			this.messageID = jm.messageID;
			this.messageText = jm.messageText;
			this.sequence = jm.sequence;
        }

        public MessageString messageHelp
        {
            get { return _messageHelp; }
            set { _messageHelp = value; }
        }

        // return messageHelp with its &B, &N and &P format codes rendered as indented <div> blocks
        public string messageHelpHTML
        {
            get
            {
                return messageHelp.ToHTML();
            }
        }
    
    }
}
