using System;
using System.Collections.Generic;
using System.Linq;
using Halcyon.Mvc.Models;

namespace Halcyon.JobSupervisor.UI.Website.Entities
{
    /// <summary>
    /// A job log as the message grid shows it: sorted by one of its columns, either way, and cut
    /// to a page.
    /// </summary>
    public class JobMessages : List<JobMessage>
    {
        /// <summary>
        /// The columns the log can be sorted by, each ascending or descending.
        /// </summary>
        public enum SORTORDER
        {
            DATETIME,
            DATETIME_DESC,
            SEQUENCE,
            SEQUENCE_DESC,
            MESSAGEID,
            MESSAGEID_DESC,
            MESSAGETEXT,
            MESSAGETEXT_DESC
        }

        public JobMessages() { }

        public JobMessages(IEnumerable<Services.JobMessage> messages)
        {
            AddRange(messages.Select(m => new JobMessage(m)));
        }

        public SORTORDER SortOrder { get; set; }

        /// <summary>
        /// The order a grid asks for: its column's data key and "descending" or not. An unknown
        /// column sorts by date and time.
        /// </summary>
        public static SORTORDER GetSortOrder(Sorting sorting)
        {
            SORTORDER order;
            switch (sorting.DataKey)
            {
                case "sequence": order = SORTORDER.SEQUENCE; break;
                case "messageID": order = SORTORDER.MESSAGEID; break;
                case "messageText": order = SORTORDER.MESSAGETEXT; break;
                default: order = SORTORDER.DATETIME; break;
            }
            return string.Equals(sorting.SortDirection, "descending", StringComparison.OrdinalIgnoreCase) ? order + 1 : order;
        }

        /// <summary>
        /// Sorts by SortOrder; messages of the same time keep their sequence order.
        /// </summary>
        public new void Sort()
        {
            IEnumerable<JobMessage> sorted;
            switch ((SORTORDER)((int)SortOrder & ~1))
            {
                case SORTORDER.SEQUENCE: sorted = this.OrderBy(m => m.sequence).ThenBy(m => m.messageDate); break;
                case SORTORDER.MESSAGEID: sorted = this.OrderBy(m => m.messageID, StringComparer.Ordinal).ThenBy(m => m.messageDate); break;
                case SORTORDER.MESSAGETEXT: sorted = this.OrderBy(m => m.messageText, StringComparer.Ordinal).ThenBy(m => m.messageDate); break;
                default: sorted = this.OrderBy(m => m.messageDate).ThenBy(m => m.sequence); break;
            }
            List<JobMessage> list = sorted.ToList();
            if (((int)SortOrder & 1) == 1)
                list.Reverse();
            Clear();
            AddRange(list);
        }

        /// <summary>
        /// The page of the messages the paging asks for, in the same order.
        /// </summary>
        public JobMessages Page(Paging paging)
        {
            JobMessages page = new JobMessages { SortOrder = SortOrder };
            page.AddRange(this.Skip(paging.PageIndex * paging.PageSize).Take(paging.PageSize));
            return page;
        }
    }
}
