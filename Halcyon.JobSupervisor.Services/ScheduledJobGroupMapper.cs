/*
 * Walks one record that lists groups and jobs back to back and builds them into a
 * ScheduledJobsList. Field 0 may carry an error text, and only the first non-empty one is kept in
 * Status. From field 1, each item starts with a type tag: a *GRP item spans 13 fields and a *JOB
 * item spans 11, and parseIndex steps past each item. A job joins the latest group, a matching
 * group already in the list, or a group built from the job's own fields. Writing back is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data;
using Halcyon.Data.Utils;
using Halcyon.JobSupervisor.Services.Providers;

namespace Halcyon.JobSupervisor.Services
{
	internal class ScheduledJobGroupMapper : iSeriesMapperBase<ScheduledJobsList, SpoolParameter>
	{
		public enum JobEntryFields
		{
			ITEMTYPE = 0,
			ITEMSTS = 1,
			GROUP = 2,
			JOB = 3,
			TEXT = 4,
			SCHDATE = 5,
			SCHTIME = 6,
			SCHSTR = 7,
			SCHEND = 8,
			RMTSYS = 9,
			STATUS = 10
		}

		/// <summary>
		/// The 13 members here match the step taken after each group.
		/// </summary>
		public enum JobGroupFields
		{
			ITEMTYPE = 0,
			ITEMSTS = 1,
			GROUP = 2,
			TEXT = 3,
			SCHTYPE = 4,
			SCHDATE = 5,
			SCHTIME = 6,
			REPEAT = 7,
			UNTIL = 8,
			INVKSYS = 9,
			INVKGRP = 10,
			FORECAST = 11,
			STATUS = 12
		}

		protected override void MapToEntity(IDataRecord record, ScheduledJobsList entity, FieldMappings fieldMappings)
		{
			ScheduledJobGroup jobGroup = null;
			ScheduledJobEntry jobEntry;

			int parseIndex = 1; // ignore IO feedback header (1)

			// iSeries version string will be empty unless there's an error
			if (Converters.GetString(record, 0) != "" && String.IsNullOrEmpty(entity.Status))
				entity.Status = Converters.GetString(record, 0);

			// don't error if nothing's returned
			string type;
			// Reading past the last field throws IndexOutOfRangeException, which counts as an
			// empty tag, so an empty response adds nothing.
			try { type = Converters.GetString(record, parseIndex); }
			catch (System.IndexOutOfRangeException) { type = ""; }

			// The tag is read once per pass, so after a group the *JOB test below still sees
			// "*GRP", and each pass maps exactly one item.
			while (type == "*GRP" || type == "*JOB")
			{
				if (type == "*GRP")
				{
					// jobGroup outlives this pass, so jobs that follow in the record join it when
					// their IDs match.
					jobGroup = new ScheduledJobGroup();
					jobGroup.ItemStatus = Converters.GetString(record, parseIndex + (int)JobGroupFields.ITEMSTS);
					jobGroup.Name = Converters.GetString(record, parseIndex + (int)JobGroupFields.GROUP);
					jobGroup.Description = Converters.GetString(record, parseIndex + (int)JobGroupFields.TEXT);
					jobGroup.ScheduleType = Converters.GetString(record, parseIndex + (int)JobGroupFields.SCHTYPE);
					jobGroup.ScheduleTime = parseiSeriesDateTime(record, parseIndex + (int)JobGroupFields.SCHDATE, parseIndex + (int)JobGroupFields.SCHTIME);
					jobGroup.InvokerSystem = Converters.GetString(record, parseIndex + (int)JobGroupFields.INVKSYS);
					jobGroup.InvokerGroup = Converters.GetString(record, parseIndex + (int)JobGroupFields.INVKGRP);
					jobGroup.Forecast = Converters.GetString(record, parseIndex + (int)JobGroupFields.FORECAST) == "F";
					jobGroup.Status = Converters.GetString(record, parseIndex + (int)JobGroupFields.STATUS);

					// A REPEAT of 0 leaves the interval and until values unset; otherwise, e.g.,
					// "100" is padded to "000100", one minute.
					if (Converters.GetInt(record, parseIndex + (int)JobGroupFields.REPEAT) != 0)
					{
						jobGroup.Repeat = true;
						jobGroup.RepeatInterval = parseiSeriesTimeSpan(record, parseIndex + (int)JobGroupFields.REPEAT);
						jobGroup.RepeatUntil = parseiSeriesTime(record, parseIndex + (int)JobGroupFields.UNTIL);
					}
					else
						jobGroup.Repeat = false;

					// tell the while-loop to expect 13 fields in this record
					parseIndex = parseIndex + 13;

					entity.Groups.Add(jobGroup);
				}

				if (type == "*JOB")
				{
					jobEntry = new ScheduledJobEntry();
					jobEntry.ItemStatus = Converters.GetString(record, parseIndex + (int)JobEntryFields.ITEMSTS);
					jobEntry.JobNumber = (UInt16)Converters.GetShort(record, parseIndex + (int)JobEntryFields.JOB);
					jobEntry.Description = Converters.GetString(record, parseIndex + (int)JobEntryFields.TEXT);
					jobEntry.ScheduleTime = parseiSeriesDateTime(record, parseIndex + (int)JobEntryFields.SCHDATE, parseIndex + (int)JobEntryFields.SCHTIME);

					// Both "-1" and "0" mean no start time, which leaves StartTime unset.
					if (Converters.GetString(record, parseIndex + (int)JobEntryFields.SCHSTR) != "-1" &&
							Converters.GetString(record, parseIndex + (int)JobEntryFields.SCHSTR) != "0")
					{
						// The parsed time carries the day of parsing, so with a group at hand only
						// its time of day is kept and moved onto the group's date, e.g. "93000"
						// becomes 09:30:00 on that date.
						jobEntry.StartTime = parseiSeriesTime(record, parseIndex + (int)JobEntryFields.SCHSTR);

						if (jobGroup != null)
							jobEntry.StartTime = jobGroup.ScheduleTime.Date + jobEntry.StartTime.TimeOfDay;
					}

					// The end time follows the same rules as the start time.
					if (Converters.GetString(record, parseIndex + (int)JobEntryFields.SCHEND) != "-1" &&
							Converters.GetString(record, parseIndex + (int)JobEntryFields.SCHEND) != "0")
					{
						jobEntry.EndTime = parseiSeriesTime(record, parseIndex + (int)JobEntryFields.SCHEND);

						if (jobGroup != null)
							jobEntry.EndTime = jobGroup.ScheduleTime.Date + jobEntry.EndTime.TimeOfDay;
					}

					// no remote system at this time
					// IBM *LOCAL = '*'
					jobEntry.Status = Converters.GetString(record, parseIndex + (int)JobEntryFields.STATUS);
					// remove any '*-' prefixes (seemingly unused in any circumstance)
					if (jobEntry.Status.StartsWith("*-"))
						jobEntry.Status = jobEntry.Status.Substring(2);

					// This group is built from the job's own GROUP, SCHDATE and SCHTIME fields,
					// and only its ID is used to find where the job belongs.
					ScheduledJobGroup temporaryGroup = new ScheduledJobGroup();
					temporaryGroup.Name = Converters.GetString(record, parseIndex + (int)JobEntryFields.GROUP);
					temporaryGroup.ScheduleTime = parseiSeriesDateTime(record, parseIndex + (int)JobEntryFields.SCHDATE, parseIndex + (int)JobEntryFields.SCHTIME);
					temporaryGroup.ItemStatus = "C";

					// The built group is added only when no listed group has the same ID, so later
					// jobs of that group share one entry.
					if (jobGroup == null || jobGroup.ID != temporaryGroup.ID)
					{
						// attempt to reconcile this 'lost' job with an existing group in the entity list
						int reconciledGroupIndex = entity.Groups.FindIndex(g => g.ID == temporaryGroup.ID);
						if (reconciledGroupIndex >= 0)
							jobGroup = entity.Groups[reconciledGroupIndex];
						else
						{
							// populate the job with information from its label
							jobGroup = temporaryGroup;
							// synthesize a fake group
							entity.Groups.Add(jobGroup);
						}
					}

					jobEntry.Group = jobGroup;
					// Whichever group is chosen takes the job's item status, so its ItemStatus
					// ends as its last job's, replacing the "C" above.
					jobGroup.ItemStatus = Converters.GetString(record, parseIndex + (int)JobEntryFields.ITEMSTS);
					jobGroup.Jobs.Add(jobEntry);

					// tell the while-loop to expect 11 fields in this record
					parseIndex = parseIndex + 11;
				}

				// don't error if nothing's returned
				try { type = Converters.GetString(record, parseIndex); }
				catch (System.IndexOutOfRangeException) { type = ""; }
			}
		}

		protected override List<DbParameter> MapToParameters(ScheduledJobsList entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
