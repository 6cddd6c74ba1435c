using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data;
using Halcyon.Data.Utils;
using Halcyon.JobSupervisor.Services.Providers;

namespace Halcyon.JobSupervisor.Services
{
	/// <summary>
	/// One record holds a count followed by a fixed-size block of fields per condition.
	/// </summary>
	internal class JobConditionMapper : iSeriesMapperBase<JobConditions, SpoolParameter>
	{
		private enum JobConditionFields
		{
			COND,
			SYSTEM,
			GROUP,
			JOB,
			STS,
			WITHIN,
			CNDSTS,
			WAIT,
			WAITTIME,
			WAITSTS,
			CCCOND,
			CCPGM,
			CCSTS,
			CCRTRY,
			CCITER,
			CCMAX,
			CCINTV,
			CCRSTS,
			TCCOND,
			TCTIME,
			TCSTS,
			EXCOND,
			EXMODE,
			EXSTS,
			MXRUNT,
			MXTIME,
			MXSTS
		}

		protected override void MapToEntity(IDataRecord record, JobConditions entity, FieldMappings fieldMappings)
		{
			string[] values = new string[record.FieldCount];
			record.GetValues(values);

			JobCondition condition;
			ushort offset;

			// Field 1 holds the number of condition blocks; field 0 is skipped.
			ushort count = Convert.ToUInt16(values[1]);
			// The mapper hands in a new JobConditions whose array is not made yet; it gets one
			// slot per condition of the first record.
			if (entity.conditions == null)
				entity.conditions = new JobCondition[count];

			for (int index = 0; index < count; index++)
			{
				condition = new JobCondition();
				// Blocks start at field 2 and are stepped 27 fields apart, one per field of
				// JobConditionFields, e.g. the second block starts at 29.
				offset = Convert.ToUInt16((index * 27) + 2);

				condition.condition = JobCondition.ConditionFromiSeriesString(values[offset]);
				condition.system = values[offset + 1];
				condition.group = values[offset + 2];
				condition.job = values[offset + 3];
				condition.checkStatus = Convert.ToChar(values[offset + 4]);
				condition.within = values[offset + 5];
				condition.currentStatus = values[offset + 6];
				condition.wait = values[offset + 7] == "Y";
				// "-1" means no wait time, which leaves waitTime at its default.
				if (values[offset + 8] != "-1")
					condition.waitTime = parseiSeriesTimeSpan(values[offset + 8]);
				condition.waitStatus = values[offset + 9];
				condition.custom = values[offset + 10] == "Y";
				condition.customProgram = values[offset + 11];
				condition.customStatus = values[offset + 12];
				condition.customRetry = values[offset + 13] == "Y";
				condition.customRetryIteration = Convert.ToUInt16(values[offset + 14]);
				condition.customRetryMaximum = Convert.ToUInt16(values[offset + 15]);
				condition.customRetryInterval = Convert.ToUInt16(values[offset + 16]);
				condition.customRetryStatus = values[offset + 17];
				condition.timeConstraint = values[offset + 18] == "Y";
				condition.timeConstraintTime = parseiSeriesTimeSpan(values[offset + 19]);
				condition.timeConstraintStatus = values[offset + 20];
				condition.exclusive = values[offset + 21] == "Y";
				condition.exclusiveMode = values[offset + 22];
				condition.exclusiveStatus = values[offset + 23];
				condition.maximumRuntime = values[offset + 24] == "Y";
				condition.maximumTime = parseiSeriesTimeSpan(values[offset + 25]);
				condition.maximumStatus = values[offset + 26];

				// Conditions beyond the entity's capacity are read and then dropped.
				if (index < entity.Length)
					entity.conditions[index] = condition;
			}
		}

		protected override List<DbParameter> MapToParameters(JobConditions entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
