/*
 * Drives ScheduledJobService against a ScriptedSpoolServer and checks the requests it sends and
 * how it maps the reply records into groups, jobs and conditions. Group, Job and Condition each
 * build the field block of one entry, and Batch passes the blocks to Record, which joins them into
 * one tab-separated R line behind an empty first field. A reply line starting with X is expected
 * to surface as a DataException, and the last test calls the static time parsers directly.
 */
using System;
using System.Data;
using System.Linq;
using Halcyon.JobSupervisor.Services;
using Xunit;
using static Backend.Tests.Services.ScriptedSpoolServer;

namespace Backend.Tests.Services
{
    public class ScheduledJobServiceTests
    {
        private static readonly DateTime Day = new DateTime(2026, 12, 14);

        private static string[] Group(string status, string name, string time, string repeat = "0", string until = "0")
        {
            // Thirteen fields: the *GRP marker, status, name, text, *DAILY, the day, time, repeat
            // interval, repeat end, three empty fields and COMP.
            return new[] { "*GRP", status, name, name + " text", "*DAILY", "20261214", time, repeat, until, "", "", "", "COMP" };
        }

        private static string[] Job(string status, string group, string number, string time, string start, string end, string jobStatus)
        {
            // Eleven fields: the *JOB marker, status, owning group, job number, text, the day,
            // time, start, end, an asterisk and the job status.
            return new[] { "*JOB", status, group, number, "job " + number, "20261214", time, start, end, "*", jobStatus };
        }

        private static string Batch(params string[][] blocks)
        {
            return Record(new[] { "" }.Concat(blocks.SelectMany(b => b)).ToArray());
        }

        [Fact]
        public void ADaysScheduleIsReadInBatchesWithTheDateChangedToZeroForMore()
        {
            // The first reply ends with M and the second with E. The asserted requests show that
            // the M led to a second RTVSCH request with DATE=0.
            using (var server = new ScriptedSpoolServer(
                new[] { Batch(Group("A", "NIGHTLY", "20000", "130", "*NOMAX"), Job("A", "NIGHTLY", "1", "20000", "20500", "0", "*-COMP")), "M" },
                new[] { Batch(Group("A", "BACKUP", "233000"), Job("A", "NIGHTLY", "2", "20000", "1500", "-1", "RUN")), Record(""), "E" }))
            using (var service = new ScheduledJobService(server.ConnectionString))
            {
                var list = service.SelectJobsList(7, Day, false);

                Assert.Equal(new[] { "RTVSCH\tSSN=7\tDATE=20261214\tFORECAST=N", "RTVSCH\tSSN=7\tDATE=0\tFORECAST=N" }, server.Requests);
                Assert.Equal(new[] { "NIGHTLY", "BACKUP" }, list.Groups.Select(g => g.Name));

                var nightly = list.Groups[0];
                // Time 20000 reads as 02:00:00, repeat 130 as 1 minute 30 seconds, and *NOMAX as
                // no end, which is DateTime.MinValue.
                Assert.Equal(Day.AddHours(2), nightly.ScheduleTime);
                Assert.True(nightly.Repeat);
                Assert.Equal(new TimeSpan(0, 1, 30), nightly.RepeatInterval);
                Assert.Equal(DateTime.MinValue, nightly.RepeatUntil);

                // The second job arrives after BACKUP and is put back into its own group.
                Assert.Equal(new ushort[] { 1, 2 }, nightly.Jobs.Select(j => j.JobNumber));
                Assert.Same(nightly, nightly.Jobs[1].Group);
                // The job status *-COMP maps to COMP. Start 20500 is 02:05, end 0 is
                // DateTime.MinValue, and start 1500 is 00:15.
                Assert.Equal("COMP", nightly.Jobs[0].Status);
                Assert.Equal(Day.AddHours(2).AddMinutes(5), nightly.Jobs[0].StartTime);
                Assert.Equal(DateTime.MinValue, nightly.Jobs[0].EndTime);
                Assert.Equal(Day.AddMinutes(15), nightly.Jobs[1].StartTime);
                Assert.Empty(list.Groups[1].Jobs);
            }
        }

        private static string[] Condition(string condition, string group, string maximumStatus)
        {
            return new[] { condition, "SYS", group, "1", "C", "*NONE", "", "N", "-1", "", "N", "", "", "N", "0", "0", "0", "", "N", "0", "", "N", "", "", "Y", "130", maximumStatus };
        }

        [Fact]
        public void EachConditionOfAJobIsReadFromItsOwnBlock()
        {
            // Two 27-field condition blocks follow the leading empty field and the "2" field, and
            // each block ends with its maximum status.
            using (var server = new ScriptedSpoolServer(new[] { Record(new[] { "", "2" }.Concat(Condition("IF", "NIGHTLY", "*FAIL")).Concat(Condition("AND", "BACKUP", "*HLD")).ToArray()), "E" }))
            using (var service = new ScheduledJobService(server.ConnectionString))
            {
                var conditions = service.RetrieveJobConditions(7, Day.AddHours(13), "REPORTS", 1);

                Assert.Equal(new[] { "NIGHTLY", "BACKUP" }, conditions.Select(c => c.group));
                Assert.Equal(new[] { "*FAIL", "*HLD" }, conditions.Select(c => c.maximumStatus));
            }
        }

        [Fact]
        public void AnErrorReplyReachesTheCallerWithTheServersText()
        {
            using (var server = new ScriptedSpoolServer(new[] { "X\tRequested date is outside valid range." }))
            using (var service = new ScheduledJobService(server.ConnectionString))
            {
                // The reply is scripted, so the date sent does not matter; only the text of the X
                // line is checked.
                var error = Assert.Throws<DataException>(() => service.SelectJobsList(7, Day.AddYears(5), false));

                Assert.Equal("Requested date is outside valid range.", error.InnerException.Message);
            }
        }

        [Fact]
        public void TimesAndDurationsReadBothTheirShortAndLongForms()
        {
            // The type arguments serve only to reach the static parsers. "930" is read as 9:30,
            // "000045" as 45 seconds, "0" as TimeSpan.MinValue, and an empty date as
            // DateTime.MinValue.
            Assert.Equal(new DateTime(1, 1, 1, 9, 30, 0).TimeOfDay, iSeriesMapperBase<MonitorState, Halcyon.JobSupervisor.Services.Providers.SpoolParameter>.parseiSeriesTime("930").TimeOfDay);
            Assert.Equal(new TimeSpan(0, 0, 45), iSeriesMapperBase<MonitorState, Halcyon.JobSupervisor.Services.Providers.SpoolParameter>.parseiSeriesTimeSpan("000045"));
            Assert.Equal(TimeSpan.MinValue, iSeriesMapperBase<MonitorState, Halcyon.JobSupervisor.Services.Providers.SpoolParameter>.parseiSeriesTimeSpan("0"));
            Assert.Equal(DateTime.MinValue, iSeriesMapperBase<MonitorState, Halcyon.JobSupervisor.Services.Providers.SpoolParameter>.parseiSeriesDateTime("", "120000"));
        }
    }
}
