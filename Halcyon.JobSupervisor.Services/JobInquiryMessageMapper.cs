/*
 * Maps one inquiry-message record to a JobInquiryMessage by fixed column positions. Type, id,
 * system and text are read as strings, and a date column and a time column are combined into one
 * DateTime. The help column is optional, and writing back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data;
using Halcyon.Data.Entities;
using Halcyon.Data.Utils;
using Halcyon.JobSupervisor.Services.Providers;

namespace Halcyon.JobSupervisor.Services
{
	public class JobInquiryMessageMapper : iSeriesMapperBase<JobInquiryMessage, SpoolParameter>
	{
		public enum JobInquiryMessageFields
		{
			TYPE = 0,
			MSGID = 1,
			DATE = 2,
			TIME = 3,
			SYSTEM = 4,
			MSGTEXT = 5,
			MSGHELP = 6
		}
		
		protected override void MapToEntity(IDataRecord record, JobInquiryMessage entity, FieldMappings fieldMappings)
		{
			entity.messageType = Converters.GetString(record, (int)JobInquiryMessageFields.TYPE);
			entity.messageID = Converters.GetString(record, (int)JobInquiryMessageFields.MSGID);
			// Fields 2 and 3 are joined as yyyyMMdd HHmmss, with the time left-padded to six
			// digits; an empty or "0" date gives DateTime.MinValue.
			entity.messageDate = parseiSeriesDateTime(record, (int)JobInquiryMessageFields.DATE, (int)JobInquiryMessageFields.TIME);
			entity.messageSystem = Converters.GetString(record, (int)JobInquiryMessageFields.SYSTEM);
			entity.messageText = Converters.GetString(record, (int)JobInquiryMessageFields.MSGTEXT);
			// Index 6 exists only in records of seven or more columns, and shorter records get an
			// empty help text.
			if (record.FieldCount >= 7)
				entity.messageHelp = Converters.GetString(record, (int)JobInquiryMessageFields.MSGHELP);
			else
				entity.messageHelp = "";
		}

		protected override List<DbParameter> MapToParameters(JobInquiryMessage entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
