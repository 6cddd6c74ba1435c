using System;
using System.Text;
using System.Net.Mail;
using System.Linq;

namespace Halcyon.Security.Mail
{
    public class PasswordResetMessage : MailMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordResetMessage"/> class.
        /// </summary>
        public PasswordResetMessage() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordResetMessage"/> class.
        /// </summary>
        /// <param name="fromAddress">From address.</param>
        /// <param name="fromName">From name.</param>
        /// <param name="toAddress">To address.</param>
        /// <param name="toName">To name.</param>
        /// <param name="resetUrl">The reset URL.</param>
        public PasswordResetMessage(
            string fromAddress, string fromName,
            string toAddress, string toName, string resetUrl) 
            : this(
                new MailAddress(fromAddress, fromName), 
                new MailAddress(toAddress, toName), resetUrl) {}

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordResetMessage"/> class.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="resetUrl">The reset URL.</param>
        public PasswordResetMessage(
            MailAddress from,
            MailAddress to, string resetUrl) 
            : base(from, to)
        {            
            BodyEncoding = Encoding.UTF8;
            IsBodyHtml = false;

            ResetUrl = resetUrl;

            Subject = "Reset Your Password";
            StringBuilder sb = new StringBuilder();            
            sb.AppendLine(string.Format("Dear {0}", To.Single().DisplayName));
            sb.AppendLine();
            sb.AppendLine("In order to reset your password, please either click on the link below:");
            sb.AppendLine();
            sb.AppendLine(ResetUrl);
            sb.AppendLine();            
            sb.AppendLine("Or copy and paste it into your browser.");
            sb.AppendLine();
            sb.AppendLine("Please note that for security reasons you must reset your password within 48 hours.");
            Body = sb.ToString();
        }

        #region " properties "

        /// <summary>
        /// The reset url
        /// </summary>
        public string ResetUrl { get; set; }

        #endregion
    }
}
