/*
 * Sends one mail message through an SMTP server that needs a login. The stored password is
 * decrypted just before it is used.
 */
using System;
using System.Net;
using System.Net.Mail;
using Halcyon.Security.Cryptography;

namespace Halcyon.Security.Services {
	public static class SmtpService {
		#region Methods

		public static void Send(string server, int port, string userName, string password, MailMessage message) {
			// The checks run in order and the first one that fails throws an ArgumentException. A
			// port of 0 is the only port value rejected here.
			if (string.IsNullOrEmpty(server)) {
				throw new ArgumentException(Strings.Security.SMTP.ServerCannotBeNull);
			} else if (port == 0) {
				throw new ArgumentException(Strings.Security.SMTP.PortMustBeGreaterThanZero);
			} else if (string.IsNullOrEmpty(userName)) {
				throw new ArgumentException(Strings.Security.SMTP.UserNameCannotBeNull);
			} else if (string.IsNullOrEmpty(password)) {
				throw new ArgumentException(Strings.Security.SMTP.PasswordCannotBeNull);
			} else if (message == null) {
				throw new ArgumentException(Strings.Security.SMTP.MessageCannotBeNull);
			} else {
				// The client is disposed when Send returns or throws.
				using (SmtpClient mailClient = new SmtpClient(server, port)) {
					// The password argument must be in encrypted form. It is decrypted with the
					// named key "SMTPPwd".
					mailClient.Credentials = new NetworkCredential(userName, Encryption.DecryptString(password, "SMTPPwd"));
					mailClient.UseDefaultCredentials = false;
					mailClient.Send(message);
				}
			}
		}

		#endregion Methods
	}
}
