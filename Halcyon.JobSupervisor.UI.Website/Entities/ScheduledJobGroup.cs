/*
 * Adapts a service scheduled job group for the website. It copies the group's fields, loads its
 * job messages and schedules once and caches them, fetches its inquiry message on each read, and
 * maps its status to a style name. Every service client is built from the current user session's
 * connection string, given that session's id, and disposed before the result is used.
 */
using System.Collections.Generic;
using Halcyon.JobSupervisor.Services;
using Halcyon.Web.Services;
using Halcyon.JobSupervisor.Services.Providers.DTOs;

namespace Halcyon.JobSupervisor.UI.Website.Entities
{
	public class ScheduledJobGroup : Services.ScheduledJobGroup
	{
		private JobMessages _messages;

		private List<JobSchedule> _schedule;

		public JobMessages messages
		{
			get
			{
				if (_messages == null)
				{
					IEnumerable<Services.JobMessage> jm;

                    using (MessageService client = new MessageService(MessageService.GetUserSession().ConnectionString))
                    {
				        jm = client.SelectAll(MessageService.GetUserSession().SessionId, this.ScheduleTime, this.Name);
                    }

				    // A null reply leaves _messages null, so the next read calls the service
				    // again. Once loaded, the list is kept for the object's lifetime.
				    if (jm != null) _messages = new JobMessages(jm);
				}

				return _messages;
			}
		}

		public List<JobSchedule> schedule
		{
			get
			{
				if (_schedule == null)
				{
                    using (ScheduledJobService client = new ScheduledJobService(ScheduledJobService.GetUserSession().ConnectionString))
					{
					    // This uses the same caching as messages: a null result is retried on the
					    // next read.
					    _schedule = client.JobSchedules(ScheduledJobService.GetUserSession().SessionId, this.Name);
                    }
				}

				return _schedule;
			}
		}

		public ScheduledJobGroup() : base() 
		{ 
			this._messages = null;
		}

		public ScheduledJobGroup(Services.ScheduledJobGroup jg) : this()
		{
			if (jg != null)
			{
				this.Name = jg.Name;
				this.Description = jg.Description;
				this.ItemStatus = jg.ItemStatus;
				this.ScheduleType = jg.ScheduleType;
				this.ScheduleTime = jg.ScheduleTime;
				this.InvokerSystem = jg.InvokerSystem;
				this.InvokerGroup = jg.InvokerGroup;
				this.Status = jg.Status;
				this.Jobs = jg.Jobs;
				this.Repeat = jg.Repeat;
				this.RepeatInterval = jg.RepeatInterval;
				this.RepeatUntil = jg.RepeatUntil;
				this.Forecast = jg.Forecast;
			}
		}

		public string CSSStyle
		{
			get {
				return getStatusStyle(this.Status);
			}
		}

		public JobInquiryMessage InquiryMessage
		{
			get
			{
				Services.JobInquiryMessage jim;

                using (ScheduledJobService client = new ScheduledJobService(ScheduledJobService.GetUserSession().ConnectionString))
				{
                    // The lookup goes by group name and schedule time only, unlike the entry's
                    // lookup, which also passes a job number.
                    jim = client.MessageDetails(ScheduledJobService.GetUserSession().SessionId, this.Name, this.ScheduleTime);
                }

				if (jim != null)
					return new Entities.JobInquiryMessage(jim);
				else
					return null;
			}
		}

		public static string getStatusStyle(string status)
		{
			// Group styles differ from ScheduledJobEntry.CSSStyle: "MSGW" merges into "INQW", and
			// "END" gives "FAIL" rather than "CNDC". A null or unknown status gives "NONE".
			switch (status)
			{
				case "RUN":
					return "RUN";
				case "HELD":
					return "HELD";
				case "MSGW":
				case "INQW":
					return "INQW";
				case "FAIL":
				case "END":
				case "ENDP":
					return "FAIL";
				case "COMP":
				case "CNDC":
				case "INZ":
				case "INZC":
				case "RPTC":
				case "RGZ":
				case "INZPGM":
					return "COMP";
				default:
					return "NONE";
			}
		}
	}
}
