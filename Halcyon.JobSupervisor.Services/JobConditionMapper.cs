/*
 * Unpacks one record that holds several job conditions side by side into a JobConditions entity.
 * Field 1 holds the number of conditions, and each condition fills a block of 27 consecutive
 * fields in JobConditionFields order, so a single record yields the whole array. Flags are exact
 * "Y" tests, counters are 16-bit numbers and times go through the base class's string span parser.
 * Writing back is not supported.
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

			// The record needs at least 2 + 27 × count fields, e.g. 56 for two conditions; with
			// fewer, a later read runs past the array and throws.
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

				// COND is member 0, so the block's first field is read at offset itself.
				condition.condition = JobCondition.ConditionFromiSeriesString(values[offset]);
				condition.system = values[offset + (int)JobConditionFields.SYSTEM];
				condition.group = values[offset + (int)JobConditionFields.GROUP];
				condition.job = values[offset + (int)JobConditionFields.JOB];
				// STS must be exactly one character, because Convert.ToChar throws on empty or
				// longer text.
				condition.checkStatus = Convert.ToChar(values[offset + (int)JobConditionFields.STS]);
				condition.within = values[offset + (int)JobConditionFields.WITHIN];
				condition.currentStatus = values[offset + (int)JobConditionFields.CNDSTS];
				condition.wait = values[offset + (int)JobConditionFields.WAIT] == "Y";
				// A "-1" wait time leaves waitTime as it was. Other text is padded only to four
				// digits, e.g. "930" becomes "0930", 9 hours 30 minutes, while "13000" fails hhmm
				// and is retried as "013000", 1 hour 30 minutes.
				if (values[offset + (int)JobConditionFields.WAITTIME] != "-1")
					condition.waitTime = parseiSeriesTimeSpan(values[offset + (int)JobConditionFields.WAITTIME]);
				condition.waitStatus = values[offset + (int)JobConditionFields.WAITSTS];
				condition.custom = values[offset + (int)JobConditionFields.CCCOND] == "Y";
				condition.customProgram = values[offset + (int)JobConditionFields.CCPGM];
				condition.customStatus = values[offset + (int)JobConditionFields.CCSTS];
				condition.customRetry = values[offset + (int)JobConditionFields.CCRTRY] == "Y";
				condition.customRetryIteration = Convert.ToUInt16(values[offset + (int)JobConditionFields.CCITER]);
				condition.customRetryMaximum = Convert.ToUInt16(values[offset + (int)JobConditionFields.CCMAX]);
				condition.customRetryInterval = Convert.ToUInt16(values[offset + (int)JobConditionFields.CCINTV]);
				condition.customRetryStatus = values[offset + (int)JobConditionFields.CCRSTS];
				condition.timeConstraint = values[offset + (int)JobConditionFields.TCCOND] == "Y";
				// Here and for MXTIME, "0", empty or *NOMAX text yields TimeSpan.MinValue, not a
				// zero span.
				condition.timeConstraintTime = parseiSeriesTimeSpan(values[offset + (int)JobConditionFields.TCTIME]);
				condition.timeConstraintStatus = values[offset + (int)JobConditionFields.TCSTS];
				condition.exclusive = values[offset + (int)JobConditionFields.EXCOND] == "Y";
				condition.exclusiveMode = values[offset + (int)JobConditionFields.EXMODE];
				condition.exclusiveStatus = values[offset + (int)JobConditionFields.EXSTS];
				condition.maximumRuntime = values[offset + (int)JobConditionFields.MXRUNT] == "Y";
				condition.maximumTime = parseiSeriesTimeSpan(values[offset + (int)JobConditionFields.MXTIME]);
				condition.maximumStatus = values[offset + (int)JobConditionFields.MXSTS];

				// The slot is written only while index is below entity.Length, and any other
				// parsed condition is dropped.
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
