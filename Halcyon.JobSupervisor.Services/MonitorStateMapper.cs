/*
 * Sets the control and reply flags when the text in column 0 contains HJSCTL=*ACTIVE or
 * HJSRPY=*ACTIVE respectively.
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
	public class MonitorStateMapper : iSeriesMapperBase<MonitorState, SpoolParameter>
	{
		protected override void MapToEntity(IDataRecord record, MonitorState entity, FieldMappings fieldMappings)
		{
			string job = record.GetString(0);

			// String.Contains is an ordinal, case-sensitive test, so lower-case text does not
			// match.
			entity.control = job.Contains("HJSCTL=*ACTIVE");
			entity.reply = job.Contains("HJSRPY=*ACTIVE");
		}

		protected override List<DbParameter> MapToParameters(MonitorState entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
