// Stand-in for the IBM i job scheduler: answers one spool request line with its reply lines, from
// and on the schedule in memory. Every command but STRSSN needs an open session.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Halcyon.Sockets;

namespace JobScheduler
{
    public class Scheduler
    {
        private const int GroupsPerRecord = 3;
        private static readonly string[] Finished = { "CNDC", "ERRC", "END", "OMIT" };

        private class Session
        {
            public string User;
            public readonly Dictionary<DateTime, Dictionary<string, int>> Sent = new Dictionary<DateTime, Dictionary<string, int>>();
            public readonly Queue<string> Pending = new Queue<string>();
        }

        private readonly object sync = new object();
        private readonly Schedule schedule;
        private readonly DateTime today;
        private readonly List<Run> runs;
        private readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();
        private int lastSession = 1000;

        public Scheduler(Schedule schedule, DateTime now)
        {
            this.schedule = schedule;
            this.today = now.Date;
            this.runs = Times.Runs(schedule, today);
        }

        public string Answer(string line)
        {
            var fields = line.Split('\t');
            var command = fields[0].Trim();
            var parameters = new Dictionary<string, string>();
            foreach (var field in fields.Skip(1))
            {
                int equals = field.IndexOf('=');
                if (equals > 0)
                    parameters[field.Substring(0, equals)] = SocketProtocol.Unescape(field.Substring(equals + 1));
            }

            lock (sync)
            {
                try
                {
                    if (command == "STRSSN")
                        return StartSession(parameters);

                    Session session;
                    int id;
                    if (!int.TryParse(Get(parameters, "SSN"), out id) || !sessions.TryGetValue(id, out session))
                        return Error(string.Format("Session {0} is not active.", Get(parameters, "SSN")));

                    switch (command)
                    {
                        case "ENDSSN": sessions.Remove(id); return "E\n";
                        case "RTVTIME": return Record(DateTime.Now.ToString("yyyyMMdd"), DateTime.Now.ToString("HHmmss")) + "E\n";
                        case "RTVMONSTS": return Record(string.Format("HJSCTL={0} HJSRPY={1}", schedule.Monitors.Control ? "*ACTIVE" : "*INACTIVE", schedule.Monitors.Reply ? "*ACTIVE" : "*INACTIVE")) + "E\n";
                        case "LISTGRP": return string.Concat(schedule.Groups.OrderBy(g => g.Name).Select(g => Record(g.Name, g.Text))) + "E\n";
                        case "RTVSCH": return Schedule(session, parameters);
                        case "RTVSUMMARY": return Summary(parameters);
                        case "RTVGRPSCH": return string.Concat(runs.Where(r => r.Group.Name == Get(parameters, "GROUP")).Select(r => Record(Date(r.Time), Time(r.Time), "0", "0", schedule.System, "", r.Status))) + "E\n";
                        case "LISTMSGLOG": return Log(parameters);
                        case "RTVMSG": return Inquiry(parameters);
                        case "SNDRPY": return Reply(session, parameters);
                        case "VRYSTS": return Vary(session, parameters);
                        case "ADDSCH": return Add(session, parameters);
                        default: return Error(string.Format("Command {0} is not known.", command));
                    }
                }
                catch (FormatException e)
                {
                    return Error(e.Message);
                }
            }
        }

        private string StartSession(Dictionary<string, string> parameters)
        {
            var user = schedule.Users.FirstOrDefault(u => string.Equals(u.Name, Get(parameters, "USER"), StringComparison.OrdinalIgnoreCase));
            if (user == null || user.Password != Get(parameters, "PWD"))
                return Error(string.Format("User {0} is not known or the password is not correct.", Get(parameters, "USER").ToUpperInvariant()));

            sessions[++lastSession] = new Session { User = user.Name };
            return Record(lastSession.ToString(), "*DFT", "N", schedule.TimeZone) + "E\n";
        }

        private string Schedule(Session session, Dictionary<string, string> parameters)
        {
            var date = Get(parameters, "DATE");
            if (date == "0")
                return session.Pending.Count > 0 ? session.Pending.Dequeue() + (session.Pending.Count > 0 ? "M\n" : "E\n") : Record("") + "E\n";

            var day = ParseDate(date);
            if (day < today.AddDays(schedule.FirstDay) || day > today.AddDays(schedule.LastDay))
                return Error("Requested date is outside valid range.");

            bool forecast = Get(parameters, "FORECAST") == "Y";
            bool isNew = !session.Sent.ContainsKey(day);
            if (isNew)
                session.Sent[day] = new Dictionary<string, int>();
            var sent = session.Sent[day];
            var blocks = new List<IEnumerable<string>>();

            foreach (var run in runs.Where(r => r.Time.Date == day))
            {
                int version;
                string item = !sent.TryGetValue(run.Key, out version) ? "A" : version != run.Version ? "U" : null;
                if (item != null)
                    blocks.Add(Blocks(run, item, forecast && run.Time > DateTime.Now));
                sent[run.Key] = run.Version;
            }

            session.Pending.Clear();
            var header = isNew ? "*NEW" : "";
            for (int i = 0; i == 0 || i < blocks.Count; i += GroupsPerRecord)
            {
                session.Pending.Enqueue(Record(new[] { header }.Concat(blocks.Skip(i).Take(GroupsPerRecord).SelectMany(b => b)).ToArray()));
                header = "";
            }
            return Schedule(session, new Dictionary<string, string> { { "DATE", "0" } });
        }

        private IEnumerable<string> Blocks(Run run, string item, bool forecast)
        {
            var fields = new List<string> { "*GRP", item, run.Group.Name, run.Group.Text, "*DAILY", Date(run.Time), Time(run.Time), "0", "0", schedule.System, "", forecast ? "F" : "", run.Status };
            foreach (var job in run.Jobs)
            {
                var text = run.Group.Jobs.Single(j => j.Number == job.Key).Text;
                fields.AddRange(new[] { "*JOB", item, run.Group.Name, job.Key.ToString(), text, Date(run.Time), Time(run.Time),
                    job.Value.Start.HasValue ? Time(job.Value.Start.Value) : "0", job.Value.End.HasValue ? Time(job.Value.End.Value) : "0", "*", job.Value.Status });
            }
            return fields;
        }

        private string Summary(Dictionary<string, string> parameters)
        {
            var day = ParseDate(Get(parameters, "DATE"));
            var reply = new StringBuilder();
            for (var date = new DateTime(day.Year, day.Month, 1); date.Month == day.Month; date = date.AddDays(1))
            {
                var statuses = runs.Where(r => r.Time.Date == date).Select(r => r.Status).ToList();
                Func<string[], string> count = names => statuses.Count(names.Contains).ToString();
                reply.Append(Record(Date(date), statuses.Count > 0 ? "Y" : "N", count(new[] { "PEND", "HELD" }), count(new[] { "RUN" }),
                    count(new[] { "INQW", "MSGW" }), count(new[] { "COMP" }), count(new[] { "FAIL", "END" })));
            }
            return reply + "E\n";
        }

        private string Log(Dictionary<string, string> parameters)
        {
            var run = FindRun(parameters);
            if (run == null)
                return "E\n";
            return string.Concat(run.Messages.Select((m, i) => Record(Date(m.Time), Time(m.Time), (i + 1).ToString(), m.Id, m.Text, m.Help))) + "E\n";
        }

        private string Inquiry(Dictionary<string, string> parameters)
        {
            var run = FindRun(parameters);
            int job = Job(parameters);
            if (run == null || run.Inquiry == null || (job > 0 && run.InquiryJob != job))
                return "E\n";
            var inquiry = run.Inquiry;
            return Record("*INQ", inquiry.Id, Date(inquiry.Time), Time(inquiry.Time), schedule.System, inquiry.Text, inquiry.Help) + "E\n";
        }

        private string Reply(Session session, Dictionary<string, string> parameters)
        {
            var run = FindRun(parameters);
            int job = Job(parameters);
            if (run == null || run.Inquiry == null || (job > 0 && run.InquiryJob != job))
                return Error("No inquiry message is waiting.");

            var reply = Get(parameters, "RPY").ToUpperInvariant();
            string runStatus, jobStatus;
            switch (reply)
            {
                case "C": runStatus = "FAIL"; jobStatus = "ERRC"; break;
                case "I": runStatus = "RUN"; jobStatus = "CNDC"; break;
                case "R": runStatus = "RUN"; jobStatus = "RUN"; break;
                default: return Error(string.Format("Reply {0} is not valid.", reply));
            }

            run.Status = runStatus;
            if (run.InquiryJob > 0)
                run.Jobs[run.InquiryJob].Status = jobStatus;
            run.Log(DateTime.Now, "HJS0301", string.Format("Reply {0} to message {1} sent by {2}.", reply, run.Inquiry.Id, session.User));
            run.Inquiry = null;
            run.InquiryJob = 0;
            return "E\n";
        }

        private string Vary(Session session, Dictionary<string, string> parameters)
        {
            var run = FindRun(parameters);
            if (run == null)
                return Error("The run was not found.");

            var operation = Get(parameters, "OP");
            string runStatus, jobStatus, done;
            switch (operation)
            {
                case "*HLD": runStatus = "HELD"; jobStatus = "HLD"; done = "held"; break;
                case "*RLS": runStatus = run.Jobs.Values.Any(j => j.Status == "RUN") ? "RUN" : "PEND"; jobStatus = "RDY"; done = "released"; break;
                case "*END": runStatus = "END"; jobStatus = "END"; done = "ended"; break;
                case "*OMIT": runStatus = "OMIT"; jobStatus = "OMIT"; done = "omitted"; break;
                default: return Error(string.Format("Operation {0} is not valid.", operation));
            }

            int sequence;
            if (int.TryParse(Get(parameters, "SEQ"), out sequence) && sequence > 0)
            {
                JobRun job;
                if (!run.Jobs.TryGetValue(sequence, out job))
                    return Error(string.Format("Job {0} of {1} was not found.", sequence, run.Group.Name));
                job.Status = jobStatus;
                run.Log(DateTime.Now, "HJS0202", string.Format("Job {0} {1} by {2}.", sequence, done, session.User));
            }
            else
            {
                run.Status = runStatus;
                // Holding stops the jobs not yet started, releasing frees the held ones, ending and
                // omitting take every job not finished.
                foreach (var job in run.Jobs.Values.Where(j => !Finished.Contains(j.Status)))
                    if ((operation != "*HLD" || job.Status == "RDY") && (operation != "*RLS" || job.Status == "HLD"))
                        job.Status = jobStatus;
                run.Log(DateTime.Now, "HJS0201", string.Format("Run {0} by {1}.", done, session.User));
            }
            return "E\n";
        }

        private string Add(Session session, Dictionary<string, string> parameters)
        {
            var group = schedule.Groups.FirstOrDefault(g => g.Name == Get(parameters, "GROUP"));
            if (group == null)
                return Error(string.Format("Job group {0} was not found.", Get(parameters, "GROUP")));

            var now = DateTime.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
            var time = Get(parameters, "DATE") == "*TODAY" && Get(parameters, "TIME") == "*NOW" ? now
                : ParseDate(Get(parameters, "DATE")) + TimeSpan.ParseExact(Get(parameters, "TIME").PadLeft(4, '0'), "hhmm", CultureInfo.InvariantCulture);
            bool running = time <= now;

            var run = new Run { Group = group, Time = time, Status = running ? "RUN" : "PEND" };
            foreach (var job in group.Jobs)
                run.Jobs[job.Number] = new JobRun { Status = running && job == group.Jobs.First() ? "RUN" : "RDY", Start = running && job == group.Jobs.First() ? (DateTime?)now : null };
            run.Log(now, "HJS0101", string.Format("Run added by {0}{1}.", session.User, Get(parameters, "IGNCND") == "Y" ? ", conditions ignored" : ""));
            runs.Add(run);
            runs.Sort((x, y) => x.Time != y.Time ? x.Time.CompareTo(y.Time) : string.CompareOrdinal(x.Group.Name, y.Group.Name));
            return "E\n";
        }

        private Run FindRun(Dictionary<string, string> parameters)
        {
            var time = ParseDate(Get(parameters, "SCHDATE")) + Times.Parse(Get(parameters, "SCHTIME"));
            return runs.FirstOrDefault(r => r.Group.Name == Get(parameters, "GROUP") && r.Time == time);
        }

        private static int Job(Dictionary<string, string> parameters)
        {
            int job;
            return int.TryParse(Get(parameters, "JOB"), out job) ? job : 0;
        }

        private static string Get(Dictionary<string, string> parameters, string name)
        {
            string value;
            return parameters.TryGetValue(name, out value) ? value : "";
        }

        private static DateTime ParseDate(string yyyyMMdd)
        {
            return DateTime.ParseExact(yyyyMMdd, "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        private static string Date(DateTime time) { return time.ToString("yyyyMMdd", CultureInfo.InvariantCulture); }

        private static string Time(DateTime time) { return time.ToString("HHmmss", CultureInfo.InvariantCulture); }

        private static string Record(params string[] fields)
        {
            return "R\t" + string.Join("\t", fields.Select(SocketProtocol.Escape)) + "\n";
        }

        private static string Error(string message)
        {
            return "X\t" + SocketProtocol.Escape(message) + "\n";
        }
    }
}
