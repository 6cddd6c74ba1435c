using Halcyon.Data.Entities;
using System;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// A message, such as an inquiry, raised by a job on a given system. All of its EntityBase
	/// overrides throw.
	/// </summary>
	public class JobInquiryMessage : EntityBase
	{
		private string _type;
		private string _id;
		private DateTime _date;
		private string _system;
		private string _text;
		private string _help;

		/// <summary>
		/// The message type
		/// </summary>
		public string messageType { get { return _type; } set { _type = value; } }

		/// <summary>
		/// The message ID (CPA2428)
		/// </summary>
		public string messageID { get { return _id; } set { _id = value; } }

		/// <summary>
		/// The date of the message
		/// </summary>
		public DateTime messageDate { get { return _date; } set { _date = value; } }

		/// <summary>
		/// The system on which the message was raised.
		/// </summary>
		public string messageSystem { get { return _system; } set { _system = value; } }

		/// <summary>
		/// The message text
		/// </summary>
		public string messageText { get { return _text; } set { _text = value; } }

		/// <summary>
		/// The message help text
		/// </summary>
		public string messageHelp { get { return _help; } set { _help = value; } }

		#region implemented abstract members of EntityBase
		public override void UpdateId (object value)
		{
			throw new NotImplementedException ();
		}
		/// <summary>
		/// Always throws, including when the object is formatted implicitly.
		/// </summary>
		public override string ToString ()
		{
			throw new NotImplementedException ();
		}
		public override object Clone ()
		{
			throw new NotImplementedException ();
		}
		#endregion
	}
}
