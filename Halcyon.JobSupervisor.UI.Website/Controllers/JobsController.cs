/*
 * Serves the job-schedule pages and their AJAX endpoints: a day's job groups, one group's
 * schedule, message logs, month summaries, and actions that reply to, end, hold, omit, release or
 * add jobs. Most reads go through fetchDaysJobs, which keeps one job list per day and device in
 * the ASP.NET cache. A named mutex guards that list, and each later fetch merges incremental
 * changes into a cloned copy. Actions take a compound job ID string that splitJobID breaks into
 * group name, timestamp and optional sequence. Every service call takes its connection string and
 * session id from SpoolUserService.GetUserSession(). JSON actions report failures as
 * JsonExceptionResult, preferring the exception's inner exception when one exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using Halcyon.JobSupervisor.Services;
using Halcyon.JobSupervisor.Services.SpoolUserService;
using Halcyon.JobSupervisor.UI.Website.Entities;
using Halcyon.Mvc;
using Halcyon.Mvc.Controllers;
using Halcyon.Mvc.Json;
using Halcyon.Mvc.Models;
using Halcyon.Web;

namespace Halcyon.JobSupervisor.UI.Website.Controllers
{
    public class JobsController : SiteController
    {
        /// <summary>
        /// Runs for every request. When a session exists, it stores in ViewBag how far the time
        /// from GetiSeriesTime is from UTC, and puts the user and device names in ViewData; with no
        /// session none of these are set.
        /// </summary>
        public JobsController()
        {
            Services.Providers.DTOs.SpoolSession session = SpoolUserService.GetUserSession();
            if (session != null)
            {
                DateTime iSeriesTime;
                using (JobService jobService = new JobService(session.ConnectionString))
                {
                    // Any failure falls back to UtcNow, so the offset comes out as roughly zero
                    // instead of failing the request.
                    try { iSeriesTime = jobService.GetiSeriesTime(session.SessionId); }
                    catch { iSeriesTime = DateTime.UtcNow; }
                }
                // The offset is a raw tick difference that ignores DateTimeKind. For example, a
                // returned 14:30 against a UtcNow of 13:30 gives 60 minutes, slightly skewed by
                // the time the call took.
                TimeSpan offset = new TimeSpan(iSeriesTime.Ticks - DateTime.UtcNow.Ticks);
                ViewBag.iSeriesUTCOffsetTimespan = offset;
                ViewBag.iSeriesUTCOffset = offset.TotalMinutes;
                ViewData["UserName"] = session.UserName;
                ViewData["HostName"] = session.DeviceName;
            }
        }

        [NoCache]
        public ActionResult Index()
        {
            // The GET form shows the current local day by delegating to the POST overload, so the
            // session check lives in one place.
            return Index(DateTime.Now);
        }

        [HttpPost]
        public ActionResult Index(DateTime date)
        {
            // With no session, the user goes to the logon page, and the current URL is passed so
            // they can come back to it.
            if (SpoolUserService.GetUserSession() == null) return RedirectToAction("LogOn", "Account", new { returnUrl = Request.Url });
            return View(fetchDaysJobs(date));
        }

        #region JobGroupDetails
        /// <summary>
        /// Builds the detail view for one group: its messages as JSON, plus its schedule entries
        /// grouped by calendar day as HTML fragments and script snippets for the view to use.
        /// </summary>
        [NoCache]
        public ActionResult JobGroupDetails(string date, string jobGroupID)
        {
            JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
            DateTime jobDate = DateTime.Now;
            DateTime earliestDate = DateTime.MaxValue;
            DateTime latestDate = DateTime.MinValue;
            Entities.ScheduledJobGroup group = null;
            Dictionary<string, string[]> jsData = new Dictionary<string, string[]>();

            jobDate = parseDate(date);
            // The group is matched by its full ID (name plus timestamp) within the cached list for
            // the parsed date.
            group = jobGroupByID(jobDate, jobGroupID);

            ViewData["jobGroupMessages"] = jsSerializer.Serialize(group.messages);

            foreach (JobSchedule sched in group.schedule)
            {
                // Tracks the first and last schedule dates. With no schedule entries they stay at
                // MaxValue and MinValue, and the view receives those dates as formatted below.
                if (sched.ScheduleTime.Date < earliestDate) earliestDate = sched.ScheduleTime.Date;
                if (sched.ScheduleTime.Date > latestDate) latestDate = sched.ScheduleTime.Date;

                // Each entry is keyed by its day in yyyy-MM-dd form, so all entries on one day are
                // joined under one key.
                string index = string.Format("{0:yyyy-MM-dd}", sched.ScheduleTime.Date);
                // Placeholders: {0} is the CSS status suffix, {1} is the time, {2} the group name,
                // {3} the status text, and {4} the schedule ID, which makes the element id that
                // the tooltip script below targets.
                string schedule = string.Format(""
                     + "	<div class=\"groupSummary groupSummary-{0}\" id=\"jobGroupDetailsGroup{4}\">\r\n"
                     + "		{1:HH:mm} - {2}\r\n"
                     + "		<span style=\"float:right\">{3}</span>\r\n"
                     + "	</div>\r\n"
                     , Entities.ScheduledJobGroup.getStatusStyle(sched.Status), sched.ScheduleTime, group.Name, sched.Status, sched.ID);
                string tooltip;
                // A MinValue schedule time gets no tooltip script, though its HTML row is still
                // added.
                if (sched.ScheduleTime != DateTime.MinValue)
                    tooltip = string.Format(""
                        + "	setJobTitle(\"jobGroupDetailsGroup{0}\", new Date(\"{1:dd MMM yyyy HH:mm:ss}\"));\r\n"
                          , sched.ID, sched.ScheduleTime);
                else tooltip = string.Empty;
                // Each day's array holds the joined HTML in slot 0 and the joined script in slot
                // 1. The first += works on the null slot because string concatenation treats null
                // as empty.
                if (!jsData.ContainsKey(index)) jsData.Add(index, new string[2]);
                jsData[index][0] += schedule;
                jsData[index][1] += tooltip;
            }

            ViewData["jobGroupSchedule"] = jsSerializer.Serialize(jsData);
            // The lower bound is one day before the earliest schedule date; the upper bound is the
            // latest date itself.
            ViewData["jobGroupScheduleMinDate"] = earliestDate.AddDays(-1).ToString("yyyy-MM-dd");
            ViewData["jobGroupScheduleMaxDate"] = latestDate.ToString("yyyy-MM-dd");
            return View(group);


        }
        #endregion
        #region ConfirmReplyJob
        /// <summary>
        /// Shows the inquiry message that awaits a reply, taken from one job when the ID carries a
        /// sequence and from the group otherwise.
        /// </summary>
        [NoCache]
        public ActionResult ReplyJob(string jobID)
        {
            DateTime jobDate = DateTime.Now;
            Entities.JobInquiryMessage message;
            Entities.ScheduledJobGroup group = null;
            Entities.ScheduledJobEntry detail = null;
            string sJobGroupID;
            int jobSequence;

            ViewData["jobID"] = jobID;

            splitJobID(jobID, out sJobGroupID, out jobDate, out jobSequence);
            // Drops the last four characters, a dash and three digits, to leave the
            // name-plus-timestamp ID that groups are matched by.
            if (jobSequence > 0) jobID = jobID.Substring(0, jobID.Length - 4);
            group = jobGroupByID(jobDate, jobID);

            if (jobSequence > 0)
            {
                // Looks up the job by its JobNumber within the group and wraps it in the site
                // entity to reach its inquiry message.
                detail = new Entities.ScheduledJobEntry(group.Jobs.Find(j => j.JobNumber == jobSequence));
                message = detail.InquiryMessage;
            }
            else message = group.InquiryMessage;

            return View(message);
        }
        #endregion
        #region JSON - ReplyMessage
        /// <summary>
        /// Sends the user's reply for the job or group named in jobID. The sequence is 0 when the
        /// ID has no job suffix, and the return value of splitJobID is not checked.
        /// </summary>
        [HttpPost]
        public ActionResult _ReplyJob(string jobID, string response)
        {

            DateTime date = DateTime.Now;
            try
            {
                int sequence;
                string groupName;
                splitJobID(jobID, out groupName, out date, out sequence);
                using (ScheduledJobService client = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                {
                    client.SendReply(SpoolUserService.GetUserSession().SessionId, date, groupName, sequence, response);
                }
                // An empty JsonResult signals success to the caller.
                return new JsonResult();
            }
            catch (Exception ex)
            {
                // One level of inner exception is preferred because it usually carries the
                // service's own message; the same pattern recurs in the actions below.
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
        }
        #endregion

        #region JSON - RegularPipedJobs
        /// <summary>
        /// Returns the day's list as a partial view for the posted date. The date is parsed before
        /// the session check, so a blank date still means today.
        /// </summary>
        [HttpPost]
        public ActionResult _DaysJobs(string date)
        {
            ScheduledJobsList jobs;
            DateTime jobDate = DateTime.Now;
            try
            {
                jobDate = parseDate(date);
                if (SpoolUserService.GetUserSession() == null) return RedirectToAction("LogOn", "Account", new { returnUrl = Request.Url });
                jobs = fetchDaysJobs(jobDate);
                // "D" is the long date pattern of the current culture.
                ViewData["displayDate"] = jobDate.ToString("D");
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
            return View(jobs);
        }
        #endregion
        #region JSON - Today View Data

        /// <summary>
        /// Renders today's summary together with monitor states. The states are cached per device
        /// for two minutes so that frequent polling does not call the job service each time.
        /// </summary>
        [NoCache]
        public ActionResult _TodaySummary(string date)
        {
            ScheduledJobsList jobs;
            MonitorState monitorState;
            // The session is kept for its device id and connection string. The null check below
            // returns before that variable is used.
            Services.Providers.DTOs.SpoolSession session = SpoolUserService.GetUserSession();
            if (SpoolUserService.GetUserSession() == null) return RedirectToAction("LogOn", "Account", new { returnUrl = Request.Url });
            try
            {
                jobs = fetchDaysJobs(parseDate(date));
                monitorState = (MonitorState)HttpContext.Cache["MonitorStates_" + session.DeviceId];
                if (monitorState == null)
                {
                    using (JobService jobService = new JobService(session.ConnectionString))
                    {
                        monitorState = jobService.MonitorStates(session.SessionId);
                    }
                    // The entry expires at a fixed two minutes with no sliding renewal. If another
                    // request has added the key in the meantime, Cache.Add keeps that existing
                    // entry, and this request still shows the value it fetched itself.
                    HttpContext.Cache.Add("MonitorStates_" + session.DeviceId, monitorState, null, DateTime.Now.AddMinutes(2), System.Web.Caching.Cache.NoSlidingExpiration, System.Web.Caching.CacheItemPriority.Normal, null);
                }
                ViewData["MonitorStates"] = monitorState;
                return View(jobs);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns the job list for one day and device. The first call, or a status of *NEW,
        /// replaces the cached list outright; any other call applies the changes the service
        /// returns (A add, D delete, C/U update) to a clone of the cached list.
        /// </summary>
        private ScheduledJobsList fetchDaysJobs(DateTime date)
        {
            bool addedGroups = false;
            int index;
            // The key joins the day in yyyyMMdd form with the device id, so each device keeps its
            // own list for each day.
            string cacheName = "JobList_" + date.ToString("yyyyMMdd") + SpoolUserService.GetDeviceId();
            ScheduledJobsList jobsUpdated;
            ScheduledJobsList jobs = null;
            // The mutex is named after the cache key, so only fetches for the same day and device
            // wait on one another, and the name is visible across the machine.
            System.Threading.Mutex mutex = new System.Threading.Mutex(false, cacheName);
            // Waits with no timeout, so a fetch stalled inside the service call holds up every
            // other fetch for that key.
            mutex.WaitOne();
            try
            {
                // The cached list is never changed in place: changes go into a copy that replaces
                // it, so a request still rendering the list it was handed never sees it change.
                jobs = (ScheduledJobsList)HttpContext.Cache[cacheName];
                using (ScheduledJobService client = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                {
                    // The last argument is true for today and for later days, which covers any
                    // time today, since Today is midnight.
                    jobsUpdated = client.SelectJobsList(SpoolUserService.GetUserSession().SessionId, date, date >= DateTime.Today);
                    jobsUpdated.JobDate = date;
                }
                if (jobs == null || jobsUpdated.Status == "*NEW")
                {
                    jobs = jobsUpdated;
                    // The fresh list is stored whole; none of the merge logic below runs for it.
                    HttpContext.Cache[cacheName] = jobs;
                }
                else
                {
                    // The clone is put in the cache before it is edited, so the next fetch merges
                    // into this copy.
                    jobs = (ScheduledJobsList)jobs.Clone();
                    HttpContext.Cache[cacheName] = jobs;
                    if (jobsUpdated.Groups.Count > 0)
                    {
                        foreach (var group in jobsUpdated.Groups)
                        {
                            switch (group.ItemStatus)
                            {
                                // A is an added group. It is appended now, and the flag below
                                // triggers one re-sort at the end.
                                case "A":
                                    jobs.Groups.Add(group);
                                    addedGroups = true;
                                    break;
                                case "D":
                                    // D removes the group with the same ID. An ID that is not
                                    // present is ignored.
                                    index = jobs.Groups.FindIndex(g => g.ID == group.ID);
                                    if (index >= 0) jobs.Groups.RemoveAt(index);
                                    break;
                                case "C":
                                case "U":
                                    index = jobs.Groups.FindIndex(g => g.ID == group.ID);
                                    if (index >= 0)
                                    {
                                        // A null status in the change record leaves the existing
                                        // status alone, but the forecast is always overwritten,
                                        // even with an empty value.
                                        if (group.Status != null) jobs.Groups[index].Status = group.Status;
                                        jobs.Groups[index].Forecast = group.Forecast;
                                        // The job list is replaced by a fresh copy before it is
                                        // edited, so additions and removals do not happen on the
                                        // list the group held before.
                                        jobs.Groups[index].Jobs = new List<Services.ScheduledJobEntry>(jobs.Groups[index].Jobs);
                                        foreach (var job in group.Jobs)
                                            switch (job.ItemStatus)
                                            {
                                                // Jobs are matched by JobNumber within the group. An
                                                // update for a number that is not present is treated
                                                // as an add.
                                                case "A":
                                                    jobs.Groups[index].Jobs.Add(job);
                                                    break;
                                                case "D":
                                                    int ji1 = jobs.Groups[index].Jobs.FindIndex(gje => gje.JobNumber == job.JobNumber);
                                                    if (ji1 >= 0) jobs.Groups[index].Jobs.RemoveAt(ji1);
                                                    break;
                                                case "C":
                                                case "U":
                                                    int ji2 = jobs.Groups[index].Jobs.FindIndex(gje => gje.JobNumber == job.JobNumber);
                                                    if (ji2 >= 0) jobs.Groups[index].Jobs[ji2] = job;
                                                    else jobs.Groups[index].Jobs.Add(job);
                                                    break;
                                            }
                                    }
                                    else { jobs.Groups.Add(group); addedGroups = true; }
                                    break;
                            }
                        }
                        // Services.ScheduledJobGroup serves as the comparer. Deletions and updates
                        // keep the existing order, so a sort is needed only after appends.
                        if (addedGroups) jobs.Groups.Sort(new Services.ScheduledJobGroup());
                    }
                }
            }
            catch (System.Data.DataException ex)
            {
                // Only a DataException whose inner message is exactly this text is turned into an
                // empty list, and the cache is left as it was. Any other exception propagates.
                if (ex.InnerException != null && ex.InnerException.Message == "Requested date is outside valid range.")
                {
                    return new ScheduledJobsList();
                }
                else
                {
                    throw ex;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every path, including the early return and rethrows, so a failed fetch
                // never leaves the mutex held, nor its handle open.
                mutex.ReleaseMutex();
                mutex.Dispose();
            }
            // On the merge path, the list returned here is the same instance now held in the
            // cache.
            return jobs;
        }

        /// <summary>
        /// Collects every group's messages for the day into one sorted and optionally paged JSON
        /// result, whose TotalCount is the count before paging.
        /// </summary>
        [HttpPost]
        public ActionResult _MessageLogs(string date, Sorting sorting, Paging paging)
        {
            int totalMessages = 0;
            DateTime start = DateTime.Now;
            JobMessages allMessages = new JobMessages();
            try
            {
                start = parseDate(date);
                // Works on a clone, so iterating it cannot be disturbed by another request that
                // swaps or merges the cached list.
                ScheduledJobsList jobsList = (ScheduledJobsList)fetchDaysJobs(start).Clone();

                DateTime messageRangeStartDate = start;
                // The window is 24 hours from the parsed instant, including the start and
                // excluding the end. A start of midnight therefore keeps messages up to, but not
                // including, the next midnight.
                DateTime messageRangeEndDate = start.AddDays(1);

                using (MessageService msgSvc = new MessageService(SpoolUserService.GetUserSession().ConnectionString))
                {
                    foreach (Services.ScheduledJobGroup group in jobsList)
                    {
                        // Messages are fetched per group using the group's scheduled time and
                        // name; a null result is skipped.
                        IEnumerable<Services.JobMessage> grpMessages = msgSvc.SelectAll(SpoolUserService.GetUserSession().SessionId, group.ScheduleTime, group.Name);
                        if (grpMessages != null)
                        {
                            grpMessages = grpMessages.Where(msg => msg.messageDate >= messageRangeStartDate && msg.messageDate < messageRangeEndDate);
                            allMessages.AddRange(grpMessages.Select(jm => new Entities.JobMessage(jm)));
                        }
                    }
                }
                // The total is taken before paging so the client can size its pager.
                totalMessages = allMessages.Count;
                if (sorting != null && sorting.DataKey != null)
                    allMessages.SortOrder = JobMessages.GetSortOrder(sorting);
                else allMessages.SortOrder = JobMessages.SORTORDER.DATETIME;
                allMessages.Sort();
                if (paging != null) allMessages = allMessages.Page(paging);
                var list = new
                {
                    Data = allMessages,
                    TotalCount = totalMessages
                };
                return new JsonNetResult(list);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
        }
        /// <summary>
        /// Returns the service's list of DaySummary for the parsed date as JSON. Unreadable input
        /// falls to the current time through parseDate.
        /// </summary>
        [HttpPost]
        public ActionResult _MonthSummary(string date)
        {
            List<DaySummary> monthSummary = null;
            DateTime start = DateTime.Today;

            start = parseDate(date);
            try
            {
                using (ScheduledJobService client = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                {
                    monthSummary = client.MonthSummary(SpoolUserService.GetUserSession().SessionId, start);
                }
                return new JsonNetResult(monthSummary);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
        }

        /// <summary>
        /// Shows the ad-hoc job form. When jobID parses, its group name preselects a dropdown
        /// entry; a null jobID leaves nothing selected.
        /// </summary>
        [NoCache]
        public ActionResult AddAdhocJob(string jobID)
        {
            List<JobGroup> jobGroups;
            SelectList jobGroupsSelectList;
            string jobGroupID;
            DateTime jobDate;
            int jobSequence;

            splitJobID(jobID, out jobGroupID, out jobDate, out jobSequence);

            using (JobService jobService = new JobService(SpoolUserService.GetUserSession().ConnectionString))
                jobGroups = jobService.SelectAll(SpoolUserService.GetUserSession().SessionId);
            // Each option's value is the group name and its label is "name - description"; the
            // selected value is matched against the value.
            jobGroupsSelectList = new SelectList(jobGroups.Select(g => new { Value = g.Name, Label = string.Format("{0} - {1}", g.Name, g.Description) }), "Value", "Label", jobGroupID);

            ViewData["adhocJob_jobGroups"] = jobGroupsSelectList;
            return View();
        }
        /// <summary>
        /// Queues an ad-hoc run of a group. The literal "Now" leaves the date at DateTime.MinValue
        /// for the service, and ignoreCondition counts as true only when it is exactly "True".
        /// </summary>
        [HttpPost]
        public ActionResult _AddAdhocJob(string jobGroup, string jobTime, string ignoreCondition)
        {
            DateTime date = DateTime.MinValue;

            try
            {
                if (jobTime != "Now")
                    date = parseDate(jobTime);

                using (ScheduledJobService scheduledJobService = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                {
                    scheduledJobService.Insert(SpoolUserService.GetUserSession().SessionId, jobGroup, date, ignoreCondition == "True");
                }

            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }

            // An empty JSON string signals success.
            return new JsonNetResult("");
        }

        #region Private Static Helpers
        /// <summary>
        /// Turns a client timestamp into local time. Null or empty input yields today at midnight;
        /// text that matches none of the formats yields the current time.
        /// </summary>
        private DateTime parseDate(string date)
        {
            DateTime rtn = DateTime.Today;
            // The first two patterns accept UTC stamps with or without milliseconds; "s", "u" and
            // "O"/"o" are the standard sortable, universal sortable and round-trip formats.
            string[] formats = new[] { "yyyy'-'MM'-'dd'T'HH':'mm':'ss'Z'"
                                     , "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fff'Z'", "s", "u", "O", "o" };
            if (!string.IsNullOrEmpty(date))
                if (DateTime.TryParseExact(date, formats, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out rtn)) rtn = rtn.ToLocalTime();
                else rtn = DateTime.Now;
            return rtn;
        }

        /// <summary>
        /// Ends a whole group when the ID has no sequence, otherwise only the one job. An ID that
        /// cannot be split returns null, and so does success, both giving an empty response.
        /// </summary>
        [HttpPost]
        public ActionResult _EndJob(string jobID)
        {
            string jobGroupID = "";
            DateTime jobDate;
            int sequenceNumber = 0;
            if (!splitJobID(jobID, out jobGroupID, out jobDate, out sequenceNumber)) return null;
            try
            {
                using (ScheduledJobService jobsService = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                    if (sequenceNumber == 0) jobsService.EndJobGroup(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID);
                    else jobsService.EndJob(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID, sequenceNumber);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
            return null;
        }
        /// <summary>
        /// Holds a group or a single job, chosen by the sequence in the same way as _EndJob.
        /// </summary>
        [HttpPost]
        public ActionResult _HoldJob(string jobID)
        {
            string jobGroupID = "";
            DateTime jobDate;
            int sequenceNumber = 0;
            if (!splitJobID(jobID, out jobGroupID, out jobDate, out sequenceNumber)) return null;
            try
            {
                using (ScheduledJobService jobsService = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                    if (sequenceNumber == 0) jobsService.HoldJobGroup(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID);
                    else jobsService.HoldJob(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID, sequenceNumber);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
            return null;
        }
        /// <summary>
        /// Unlike the sibling actions, this always calls OmitJob, passing 0 as the sequence when
        /// the ID names only a group.
        /// </summary>
        [HttpPost]
        public ActionResult _OmitJob(string jobID)
        {
            string jobGroupID = "";
            DateTime jobDate;
            int sequenceNumber = 0;
            if (!splitJobID(jobID, out jobGroupID, out jobDate, out sequenceNumber)) return null;
            try
            {
                using (ScheduledJobService jobsService = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                    jobsService.OmitJob(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID, sequenceNumber);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
            return null;
        }
        /// <summary>
        /// Releases a group or a single job, chosen by the sequence as in _EndJob.
        /// </summary>
        [HttpPost]
        public ActionResult _ReleaseJob(string jobID)
        {
            string jobGroupID = "";
            DateTime jobDate;
            int sequenceNumber = 0;
            if (!splitJobID(jobID, out jobGroupID, out jobDate, out sequenceNumber)) return null;
            try
            {
                using (ScheduledJobService jobsService = new ScheduledJobService(SpoolUserService.GetUserSession().ConnectionString))
                    if (sequenceNumber == 0) jobsService.ReleaseJobGroup(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID);
                    else jobsService.ReleaseJob(SpoolUserService.GetUserSession().SessionId, jobDate, jobGroupID, sequenceNumber);
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null) return new JsonExceptionResult(ex.InnerException);
                return new JsonExceptionResult(ex);
            }
            return null;
        }

        /// <summary>
        /// Gives this controller's category to the SiteController base.
        /// </summary>
        public override string GetCategory()
        {
            return "Jobs";
        }
        #endregion

        #region Private static methods

        /// <summary>
        /// Splits "NAME-yyyyMMddHHmmss[-SEQ]". For example, "PAY-" plus 14 digits plus "-7" gives
        /// the group PAY, the parsed timestamp and sequence 7. Without a third part the sequence
        /// stays 0.
        /// </summary>
        private bool splitJobID(string jobID, out string jobGroupID, out DateTime jobDate, out int jobSequence)
        {
            jobSequence = 0;
            if (jobID == null) { jobGroupID = null; jobDate = DateTime.MinValue; jobSequence = 0; return false; }
            if (jobID.Count(c => c == '-') > 1)
            {
                jobGroupID = jobID.Substring(0, jobID.LastIndexOf("-"));
                // Everything after the last dash must be a number that fits Int16; otherwise
                // Convert throws rather than returning false.
                jobSequence = Convert.ToInt16(jobID.Substring(jobGroupID.Length + 1));
            }
            else
                jobGroupID = jobID;
            // The timestamp is everything after the first dash of the group part and must be
            // exactly 14 digits. On failure the method returns false, and jobGroupID still holds
            // name plus timestamp.
            if (!DateTime.TryParseExact(jobGroupID.Substring(jobID.IndexOf("-") + 1), "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out jobDate))
                return false;
            // The name is everything before the first dash. The index comes from jobID, and
            // because it shares its prefix with jobGroupID the position is the same.
            jobGroupID = jobGroupID.Substring(0, jobID.IndexOf("-"));
            return true;
        }

        /// <summary>
        /// Finds the group with this exact ID in the day's list from fetchDaysJobs and wraps it in
        /// the site entity; Find returns null when nothing matches.
        /// </summary>
        private Entities.ScheduledJobGroup jobGroupByID(DateTime jobDate, string jobGroupID)
        {
            return new Entities.ScheduledJobGroup(
                fetchDaysJobs(jobDate).Groups.Find(
                    group => group.ID == jobGroupID
                )
            );
        }
        #endregion
    }
}
