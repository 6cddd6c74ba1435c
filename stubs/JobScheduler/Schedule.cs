// Stand-in for the IBM i job scheduler: the schedule it keeps in memory, loaded from the data file.
// Days in the file are relative to the day the stand-in starts; times are HHmmss.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace JobScheduler
{
    public class Schedule
    {
        public string System { get; set; }
        public string TimeZone { get; set; }
        public int FirstDay { get; set; }
        public int LastDay { get; set; }
        public List<User> Users { get; set; }
        public Monitors Monitors { get; set; }
        public List<Group> Groups { get; set; }
        public List<RunData> Runs { get; set; }

        public static Schedule Load(string path)
        {
            return JsonConvert.DeserializeObject<Schedule>(File.ReadAllText(path));
        }
    }

    public class User
    {
        public string Name { get; set; }
        public string Password { get; set; }
    }

    public class Monitors
    {
        public bool Control { get; set; }
        public bool Reply { get; set; }
    }

    public class Group
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public List<JobData> Jobs { get; set; }
    }

    public class JobData
    {
        public int Number { get; set; }
        public string Text { get; set; }
    }

    public class RunData
    {
        public string Group { get; set; }
        public int Day { get; set; }
        public string Time { get; set; }
        public string Status { get; set; }
        public Dictionary<int, string> Jobs { get; set; }
        public List<MessageData> Messages { get; set; }
        public InquiryData Inquiry { get; set; }
    }

    public class MessageData
    {
        public string Time { get; set; }
        public string Id { get; set; }
        public string Text { get; set; }
        public string Help { get; set; }
    }

    public class InquiryData : MessageData
    {
        public int Job { get; set; }
    }

    /// <summary>
    /// One run of a group at a time, with its jobs' statuses, its log and any waiting inquiry.
    /// Version grows with every change, so a session can be sent only what changed.
    /// </summary>
    public class Run
    {
        public Group Group;
        public DateTime Time;
        public string Status;
        public SortedDictionary<int, JobRun> Jobs = new SortedDictionary<int, JobRun>();
        public List<Message> Messages = new List<Message>();
        public Message Inquiry;
        public int InquiryJob;
        public int Version = 1;

        public string Key { get { return Group.Name + "-" + Time.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture); } }

        public void Log(DateTime time, string id, string text)
        {
            Messages.Add(new Message { Time = time, Id = id, Text = text, Help = "" });
            Version++;
        }
    }

    public class JobRun
    {
        public string Status;
        public DateTime? Start;
        public DateTime? End;
    }

    public class Message
    {
        public DateTime Time;
        public string Id;
        public string Text;
        public string Help;
    }

    public static class Times
    {
        public static TimeSpan Parse(string hhmmss)
        {
            return TimeSpan.ParseExact(hhmmss.PadLeft(6, '0'), "hhmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The runs of the file, on days counted from today.
        /// </summary>
        public static List<Run> Runs(Schedule schedule, DateTime today)
        {
            var runs = new List<Run>();
            foreach (var data in schedule.Runs)
            {
                var group = schedule.Groups.Single(g => g.Name == data.Group);
                var run = new Run { Group = group, Time = today.AddDays(data.Day) + Parse(data.Time), Status = data.Status };
                var start = run.Time;
                foreach (var job in group.Jobs)
                {
                    string status;
                    data.Jobs.TryGetValue(job.Number, out status);
                    var jobRun = new JobRun { Status = status ?? "RDY" };
                    if (jobRun.Status != "RDY" && jobRun.Status != "HLD")
                        jobRun.Start = start;
                    if (jobRun.Status == "CNDC" || jobRun.Status == "ERRC" || jobRun.Status == "END")
                        jobRun.End = start = start.AddMinutes(4);
                    run.Jobs[job.Number] = jobRun;
                }
                foreach (var message in data.Messages ?? new List<MessageData>())
                    run.Messages.Add(new Message { Time = run.Time.Date + Parse(message.Time), Id = message.Id, Text = message.Text, Help = message.Help ?? "" });
                if (data.Inquiry != null)
                {
                    run.Inquiry = new Message { Time = run.Time.Date + Parse(data.Inquiry.Time), Id = data.Inquiry.Id, Text = data.Inquiry.Text, Help = data.Inquiry.Help ?? "" };
                    run.InquiryJob = data.Inquiry.Job;
                }
                runs.Add(run);
            }
            return runs.OrderBy(r => r.Time).ThenBy(r => r.Group.Name).ToList();
        }
    }
}
