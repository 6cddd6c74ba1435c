/*
 * Maps one schedule record to a JobSchedule: the schedule date and time, the invoking system and
 * group, a status, and repeat settings decoded from the REPEAT and UNTIL columns. Writing back is
 * not supported.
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
	public class JobScheduleMapper : iSeriesMapperBase<JobSchedule, SpoolParameter>
	{
		public enum JobScheduleFields
		{
			SCHDATE = 0,
			SCHTIME = 1,
			REPEAT = 2,
			UNTIL = 3,
			INVKSYS = 4,
			INVKGRP = 5,
			STATUS = 6
		}

		protected override void MapToEntity(IDataRecord record, JobSchedule entity, FieldMappings fieldMappings)
		{
			entity.ScheduleTime = parseiSeriesDateTime(record, (int)JobScheduleFields.SCHDATE, (int)JobScheduleFields.SCHTIME);
			entity.InvokerSystem = Converters.GetString(record, (int)JobScheduleFields.INVKSYS);
			entity.InvokerGroup = Converters.GetString(record, (int)JobScheduleFields.INVKGRP);
			entity.Status = Converters.GetString(record, (int)JobScheduleFields.STATUS);

			// A REPEAT of 0 means no repetition and leaves RepeatInterval and RepeatUntil unset.
			// Otherwise the same field is read as an *HMS span, e.g. "3000" is padded to "003000",
			// 30 minutes, and UNTIL is parsed as a time of day.
			if (Converters.GetInt(record, (int)JobScheduleFields.REPEAT) != 0)
			{
				entity.Repeat = true;
				entity.RepeatInterval = parseiSeriesTimeSpan(record, (int)JobScheduleFields.REPEAT);
				entity.RepeatUntil = parseiSeriesTime(record, (int)JobScheduleFields.UNTIL);
			}
			else
				entity.Repeat = false;
		}

		protected override List<DbParameter> MapToParameters(JobSchedule entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
