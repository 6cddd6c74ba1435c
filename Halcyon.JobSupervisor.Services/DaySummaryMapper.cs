/*
 * Turns one positional record into a DaySummary: a date, a schedule flag and five job counts by
 * state, each read from the fixed column that DaySummaryFields gives. Writing back is not
 * supported, since MapToParameters throws.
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
	internal class DaySummaryMapper : iSeriesMapperBase<DaySummary, SpoolParameter>
	{
		private enum DaySummaryFields
		{
			DATE = 0,
			STS = 1,
			PEND = 2,
			RUN = 3,
			MSGW = 4,
			COMP = 5,
			FAIL = 6
		}

		protected override void MapToEntity(IDataRecord record, DaySummary entity, FieldMappings fieldMappings)
		{
			string[] values = new string[record.FieldCount];
			record.GetValues(values);

			// An empty or "0" date gives DateTime.MinValue; otherwise the yyyyMMdd text is paired
			// with time 000000, so the result is midnight of that day.
			entity.date = parseiSeriesDate(values[(int)DaySummaryFields.DATE]);
			entity.schedule = values[(int)DaySummaryFields.STS] == "Y";
			// Each count must be numeric text from 0 to 65535, or Convert.ToUInt16 throws.
			entity.completed = Convert.ToUInt16(values[(int)DaySummaryFields.COMP]);
			entity.failed = Convert.ToUInt16(values[(int)DaySummaryFields.FAIL]);
			entity.waiting = Convert.ToUInt16(values[(int)DaySummaryFields.MSGW]);
			entity.pending = Convert.ToUInt16(values[(int)DaySummaryFields.PEND]);
			entity.running = Convert.ToUInt16(values[(int)DaySummaryFields.RUN]);
		}

		protected override List<DbParameter> MapToParameters(DaySummary entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
