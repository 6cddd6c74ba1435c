/*
 * Drives the Jobs pages through a Browser that signs on in the constructor, so every test gets its
 * own signed-on Browser. Id builds the ids the pages give to groups and jobs, Day formats dates as
 * the actions expect them, and Shown pulls a group's or job's style class and status out of the
 * returned HTML. Tests that change data first fetch the list for the day they act on, then act
 * through Act, then fetch the list again to read the new status.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Backend.Tests.Website
{
    /// <summary>
    /// The operator's work on the day's schedule, over HTTP against the job scheduler stand-in's
    /// data. Each test changes runs no other test reads.
    /// </summary>
    [Collection("website")]
    public class JobsTests
    {
        private static readonly DateTime Today = DateTime.Today;
        private readonly Browser browser = new Browser();

        public JobsTests()
        {
            browser.SignOn();
        }

        private static string Day(DateTime day)
        {
            // The date is converted to UTC before formatting: in a zone two hours ahead of UTC,
            // local midnight becomes 22:00:00Z of the day before.
            return day.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }

        private static string Id(string group, DateTime day, string time, int job = 0)
        {
            // For example, group BACKUP, time 040000 and job 2 give BACKUP-, then the yyyyMMdd
            // day, then 040000, then -002. Job 0 leaves the suffix off and names the group run.
            return group + "-" + day.ToString("yyyyMMdd") + time + (job > 0 ? "-" + job.ToString("000") : "");
        }

        private string DaysJobs(DateTime day)
        {
            return browser.Post("/Jobs/_DaysJobs", "date", Day(day)).Body;
        }

        /// <summary>
        /// The style class and status shown for a group or job.
        /// </summary>
        private static string Shown(string body, string id)
        {
            // Singleline lets .*? cross lines and stop at the first status span after the id, and
            // the optional groupExpander div supplies a group's style.
            var match = Regex.Match(body, "id=\"" + id + "\">\\s*(?:<div class=\"(groupExpander-\\w+)\">)?.*?<span class=\"status\">(\\w*)</span>", RegexOptions.Singleline);
            if (!match.Success)
                return null;
            // A job has no expander div, so its style is read from the jobDiv class on the element
            // that bears that id.
            var style = match.Groups[1].Success ? match.Groups[1].Value : Regex.Match(body, "class=\"(jobDiv-\\w+)\" id=\"" + id + "\"").Groups[1].Value;
            return style + " " + match.Groups[2].Value;
        }

        private void Act(string action, string jobID)
        {
            Assert.Equal(HttpStatusCode.OK, browser.Post("/Jobs/" + action, "jobID", jobID).Status);
        }

        [Fact]
        public void TheDaysListShowsTheSeededGroupsAndJobs()
        {
            var body = browser.Get("/Jobs/Index").Body;

            Assert.Equal("groupExpander-COMP COMP", Shown(body, Id("NIGHTLY", Today, "020000")));
            Assert.Equal("jobDiv-ERRC ERRC", Shown(body, Id("BACKUP", Today, "040000", 2)));
            Assert.Equal("jobDiv-INQW INQW", Shown(body, Id("PAYROLL", Today, "080000", 2)));
            Assert.Contains("href=\"/Jobs/ReplyJob?jobID=" + Id("PAYROLL", Today, "080000", 2) + "\"", body);
        }

        [Fact]
        public void AHeldGroupShowsHeldOnTheNextRefresh()
        {
            var group = Id("REPORTS", Today, "090000");
            DaysJobs(Today);

            Act("_HoldJob", group);
            var body = DaysJobs(Today);

            Assert.Equal("groupExpander-HELD HELD", Shown(body, group));
            // The held run must still appear once, not as an extra group beside the original.
            Assert.Single(Regex.Matches(body, "class=\"group\" id=\"" + group + "\"").Cast<Match>());
        }

        [Fact]
        public void ReleasingEndingAndOmittingChangeTheStatus()
        {
            // Using tomorrow keeps these changes apart from the runs that other tests read for
            // today.
            var tomorrow = Today.AddDays(1);
            DaysJobs(tomorrow);

            Act("_HoldJob", Id("NIGHTLY", tomorrow, "020000"));
            Act("_ReleaseJob", Id("NIGHTLY", tomorrow, "020000"));
            Act("_EndJob", Id("BACKUP", tomorrow, "040000", 2));
            Act("_OmitJob", Id("REPORTS", tomorrow, "090000"));
            var body = DaysJobs(tomorrow);

            // After the hold and release, the group is back to PEND with job 1 ready, and the end
            // and omit actions show on the job lines.
            Assert.Equal("groupExpander-NONE PEND", Shown(body, Id("NIGHTLY", tomorrow, "020000")));
            Assert.Equal("jobDiv-CNDC RDY", Shown(body, Id("NIGHTLY", tomorrow, "020000", 1)));
            Assert.Equal("jobDiv-CNDC END", Shown(body, Id("BACKUP", tomorrow, "040000", 2)));
            Assert.Equal("jobDiv-CNDC OMIT", Shown(body, Id("REPORTS", tomorrow, "090000", 1)));
        }

        [Fact]
        public void AJobIdActsOnTheJobAGroupIdOnTheRunAndABadTimeOnNothing()
        {
            var later = Today.AddDays(2);
            DaysJobs(later);

            Act("_HoldJob", Id("NIGHTLY", later, "020000", 2));
            Act("_HoldJob", Id("PAYROLL", later, "080000"));
            // The time part 08 is too short, so this id is expected to act on nothing, while the
            // action still answers OK.
            Act("_EndJob", "PAYROLL-" + later.ToString("yyyyMMdd") + "08-001");
            var body = DaysJobs(later);

            Assert.Equal("groupExpander-NONE PEND", Shown(body, Id("NIGHTLY", later, "020000")));
            Assert.Equal("jobDiv-CNDC HLD", Shown(body, Id("NIGHTLY", later, "020000", 2)));
            // Holding job 2 by its job id leaves its neighbour, job 3, ready.
            Assert.Equal("jobDiv-CNDC RDY", Shown(body, Id("NIGHTLY", later, "020000", 3)));
            Assert.Equal("groupExpander-HELD HELD", Shown(body, Id("PAYROLL", later, "080000")));
            // PAYROLL job 1 shows HLD from the group hold, not END, which confirms that the bad id
            // changed nothing.
            Assert.Equal("jobDiv-CNDC HLD", Shown(body, Id("PAYROLL", later, "080000", 1)));
        }

        [Fact]
        public void AddingARunNowMakesANewGroupAppear()
        {
            var before = Regex.Matches(DaysJobs(Today), "class=\"group\" id=\"CLEANUP-").Count;

            var added = browser.Post("/Jobs/_AddAdhocJob", "jobGroup", "CLEANUP", "jobTime", "Now", "ignoreCondition", "True");
            var body = DaysJobs(Today);

            Assert.Equal(HttpStatusCode.OK, added.Status);
            Assert.Equal(before + 1, Regex.Matches(body, "class=\"group\" id=\"CLEANUP-").Count);
            // Fourteen digits followed by the closing quote match group ids only, since job ids
            // carry a -NNN suffix. The seeded 22:00 run is skipped to find the new one.
            var run = Regex.Matches(body, "id=\"(CLEANUP-\\d{14})\"").Cast<Match>().Select(m => m.Groups[1].Value).First(id => id != Id("CLEANUP", Today, "220000"));
            Assert.Equal("groupExpander-RUN RUN", Shown(body, run));
        }

        [Fact]
        public void AnsweringAnInquiryClearsIt()
        {
            var job = Id("REPORTS", Today, "130000", 1);
            var question = browser.Get("/Jobs/ReplyJob?jobID=" + job).Body;

            var answer = browser.Post("/Jobs/_ReplyJob", "jobID", job, "response", "I");

            // The inquiry text ends in (C I R), and its &B help lines render as they do in
            // EntitiesTests.
            Assert.Equal("Load paper in printer PRT02. (C I R)", Browser.Text(question, "messageText"));
            Assert.Contains("<div style=\"text-indent:-2em; margin-left:5em;\"> R -- Load paper and try again.</div>", question);
            Assert.Equal(HttpStatusCode.OK, answer.Status);
            // After the answer, the page shows no waiting message and the job's status is CNDC.
            Assert.Equal("No message is waiting.", Browser.Text(browser.Get("/Jobs/ReplyJob?jobID=" + job).Body, "noMessage"));
            Assert.Equal("jobDiv-CNDC CNDC", Shown(DaysJobs(Today), job));
        }

        [Fact]
        public void TheTodaySummaryCountsTheGroupsByStyleAndShowsTheMonitors()
        {
            var index = browser.Get("/Jobs/Index").Body;
            // The summary address sits HTML-encoded in the data-url attribute, so it is decoded
            // before the request.
            var summary = browser.Get(WebUtility.HtmlDecode(Regex.Match(index, "id=\"summary\" data-url=\"([^\"]*)\"").Groups[1].Value)).Body;

            // In each count element, the id suffix is the style and the number after the colon is
            // its count.
            var counts = Regex.Matches(summary, "id=\"count-(\\w+)\">\\w+: (\\d+)<").Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => int.Parse(m.Groups[2].Value));
            Assert.Equal(1, counts["COMP"]);
            Assert.Equal(1, counts["FAIL"]);
            // Every group on today's list must be counted under exactly one style.
            Assert.Equal(Regex.Matches(DaysJobs(Today), "class=\"group\" id=").Count, counts.Values.Sum());
            Assert.Equal("Control monitor: active", Browser.Text(summary, "controlMonitor"));
            Assert.Equal("Reply monitor: inactive", Browser.Text(summary, "replyMonitor"));
        }

        [Fact]
        public void TheMessageLogComesBackSortedAndCutToThePage()
        {
            Func<int, int, JObject> log = (page, size) => JObject.Parse(browser.Post("/Jobs/_MessageLogs", "date", Day(Today),
                "sorting.DataKey", "messageID", "sorting.SortDirection", "descending", "paging.PageIndex", page.ToString(), "paging.PageSize", size.ToString()).Body);

            var all = log(0, 1000);
            // Page indexes start at 0, so page 1 of size 5 must equal items 5 to 9 of the unpaged
            // list.
            var page = log(1, 5);

            var ids = all["Data"].Select(m => (string)m["messageID"]).ToList();
            Assert.Equal(ids.OrderByDescending(id => id, StringComparer.Ordinal), ids);
            Assert.Equal((int)all["TotalCount"], ids.Count);
            Assert.Equal((int)all["TotalCount"], (int)page["TotalCount"]);
            Assert.Equal(all["Data"].Skip(5).Take(5).Select(m => m.ToString()), page["Data"].Select(m => m.ToString()));
            Assert.Contains(all["Data"], m => (int)m["sequence"] > 1);
        }

        [Fact]
        public void TheMonthSummaryHasTheMonthsDays()
        {
            var days = JArray.Parse(browser.Post("/Jobs/_MonthSummary", "date", Day(Today)).Body);

            // There must be one entry per day of the current month, with today's entry scheduled
            // and showing at least one completed group.
            Assert.Equal(DateTime.DaysInMonth(Today.Year, Today.Month), days.Count);
            var today = days.Single(d => (DateTime)d["date"] == Today);
            Assert.True((bool)today["schedule"]);
            Assert.True((int)today["completed"] >= 1);
        }

        [Fact]
        public void GroupDetailsShowItsScheduleAndMessages()
        {
            // The date is URL-encoded because it contains colons.
            var body = browser.Get("/Jobs/JobGroupDetails?date=" + WebUtility.UrlEncode(Day(Today)) + "&jobGroupID=" + Id("NIGHTLY", Today, "020000")).Body;

            Assert.Equal("NIGHTLY", Browser.Text(body, "groupName"));
            Assert.Contains("\"" + Today.ToString("yyyy-MM-dd") + "\":[", body);
            // The schedule data is JSON keyed by yyyy-MM-dd and is expected to reach at least two
            // days ahead, with minDate three days back.
            Assert.Contains("\"" + Today.AddDays(2).ToString("yyyy-MM-dd") + "\":[", body);
            Assert.Contains("\"messageText\":\"Job 2 Post journals completed.\"", body);
            Assert.Equal(Today.AddDays(-3).ToString("yyyy-MM-dd"), Browser.Text(body, "minDate"));
        }

        [Fact]
        public void ADateOutsideTheDataGivesAnEmptyDay()
        {
            // Ten days ahead lies past the scheduler's data, so the page shows the empty-day
            // message.
            var page = browser.Post("/Jobs/Index", "date", Today.AddDays(10).ToString("yyyy-MM-dd"));

            Assert.Equal(HttpStatusCode.OK, page.Status);
            Assert.Equal("No jobs are scheduled for this day.", Browser.Text(page.Body, "noJobs"));
        }
    }
}
