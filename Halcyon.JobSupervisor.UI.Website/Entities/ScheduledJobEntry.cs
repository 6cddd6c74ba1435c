/*
 * Adapts a service scheduled job entry for the website. The copy constructor transfers its fields,
 * and added properties derive a style name and a finished flag from the Status code. Another
 * property fetches the job's inquiry message from ScheduledJobService, using the current user
 * session's connection string and session id.
 */
using System;
using System.Linq;
using Halcyon.JobSupervisor.Services;
using Halcyon.Web.Services;
using Halcyon.JobSupervisor.Services.Providers.DTOs;

namespace Halcyon.JobSupervisor.UI.Website.Entities
{
	public class ScheduledJobEntry : Services.ScheduledJobEntry
	{
		public ScheduledJobEntry() : base() { }
		
		public ScheduledJobEntry(Services.ScheduledJobEntry sje) : this()
		{
			if (sje != null)
			{
				this.JobNumber = sje.JobNumber;
				this.Description = sje.Description;
				this.ItemStatus = sje.ItemStatus;
				this.ScheduleTime = sje.ScheduleTime;
				this.StartTime = sje.StartTime;
				this.EndTime = sje.EndTime;
				this.RemoteSystem = sje.RemoteSystem;
				this.Status = sje.Status;
				this.Group = sje.Group;
			}
		}

        public string CSSStyle
        {
            get
            {
                // Many status codes collapse into five style names. For example, "HLD" and "END"
                // give "CNDC", "RUN" gives "CNDW", and an unrecognised or null status falls
                // through to "NONE".
                switch (this.Status)
                {
                    case "CNDC":
                    case "CNDE":
                    case "CNDF":
                    case "CNDI":
                    case "CNDP":
                    case "CNDQ":
                    case "END":
                    case "EXCW":
                    case "EXIT":
                    case "FIN":
                    case "FTP":
                    case "FTPC":
                    case "HLD":
                    case "HLDC":
                    case "HLDQ":
                    case "INIT":
                    case "JOBQ":
                    case "NETS":
                    case "RCYP":
                    case "RDY":
                    case "SBMJ":
                    case "TIMC":
					case "OMIT":
                        return "CNDC";

                    case "ERRC":
                        return "ERRC";

                    case "INQW":
                        return "INQW";

                    case "MSGW":
                        return "MSGW";

                    case "CNDW":
                    case "NETW":
                    case "RUN":
                        return "CNDW";

                    default:
                        return "NONE";
                }
            }
        }

		/// <summary>
		/// Matching is exact and case-sensitive, and a null Status is never finished. This set
		/// differs from the style groups: "ERRC" counts as finished but keeps its own style.
		/// </summary>
		private static string[] finishedStates =  { "CNDC", "CNDI", "END", "ERRC", "FIN", "TIMC" };

		public bool Finished
		{
			get 
			{
				return finishedStates.Contains(this.Status);
			}
		}

		public Entities.JobInquiryMessage InquiryMessage
		{
			get
			{
				Services.JobInquiryMessage jim;

				// Each read makes a new service call, and the result is not cached.
				using (ScheduledJobService client = new ScheduledJobService(ScheduledJobService.GetUserSession().ConnectionString))
				{
					// Group must not be null here.
					jim = client.MessageDetails(ScheduledJobService.GetUserSession().SessionId, this.Group.Name, this.JobNumber, this.ScheduleTime);
				}

				// A null reply means there is no inquiry message, so the property returns null
				// rather than an empty wrapper.
				if (jim != null)
					return new Entities.JobInquiryMessage(jim);
				else
					return null;
			}
		}


	}
}
