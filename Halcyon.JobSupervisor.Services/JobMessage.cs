/*
 * Carries one message tied to a job: when it was logged, its sequence number, its ID, its text and
 * its help text. All of them are plain get/set properties on an EntityBase.
 */
using System;
using Halcyon.Data.Entities;

namespace Halcyon.JobSupervisor.Services
{
	public class JobMessage : EntityBase
	{
		private DateTime _messageDate;
		/// <summary>
		/// Unset fields keep their defaults: sequence is 0, messageDate is DateTime.MinValue and
		/// the three strings are null.
		/// </summary>
		private UInt32 _sequence;
		private string _messageText;
		private string _messageID;
		private string _messageHelp;

		public DateTime messageDate { get { return _messageDate; } set { _messageDate = value; } }
		public UInt32 sequence { get { return _sequence; } set { _sequence = value; } }
		public string messageText { get { return _messageText; } set { _messageText = value; } }
		public string messageID { get { return _messageID; } set { _messageID = value; } }
		public string messageHelp { get { return _messageHelp; } set { _messageHelp = value; } }
		#region implemented abstract members of EntityBase
		public override void UpdateId (object value)
		{
			throw new NotImplementedException ();
		}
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
