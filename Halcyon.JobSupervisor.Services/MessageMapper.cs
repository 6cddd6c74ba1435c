/*
 * Maps one job-log record to a JobMessage. Every column is first copied as text; then the date and
 * time are combined, the sequence is parsed as an unsigned number, and the id, text and optional
 * help are assigned. Writing back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data;
using Halcyon.Data.Utils;
using Halcyon.JobSupervisor.Services.Providers;
using System.Linq;

namespace Halcyon.JobSupervisor.Services
{
	public class MessageMapper : iSeriesMapperBase<JobMessage, SpoolParameter>
	{
		public enum JobMessageFields
		{
			DATE = 0,
			TIME = 1,
			SEQ = 2,
			MSGID = 3,
			MSGTXT = 4,
			MSGHELP = 5
		}

		protected override void MapToEntity(IDataRecord record, JobMessage entity, FieldMappings fieldMappings)
		{
			string[] data = new string[record.FieldCount];
			// Each column is read as its text; a database null stays null.
			for (int i = 0; i < data.Length; i++)
				data[i] = record.IsDBNull(i) ? null : Convert.ToString(record.GetValue(i));
			entity.messageDate = parseiSeriesDateTime(data[(int)JobMessageFields.DATE], data[(int)JobMessageFields.TIME]);
			entity.sequence = Convert.ToUInt32(data[(int)JobMessageFields.SEQ]);
			entity.messageText = data[(int)JobMessageFields.MSGTXT];
			entity.messageID = data[(int)JobMessageFields.MSGID];
			// MSGHELP is index 5, so help is set only for records of six or more columns, with a
			// null becoming an empty string; shorter records leave messageHelp as it was.
			if ((int)JobMessageFields.MSGHELP < data.Count())
				entity.messageHelp = data[(int)JobMessageFields.MSGHELP] ?? "";
		}

		protected override List<DbParameter> MapToParameters(JobMessage entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
