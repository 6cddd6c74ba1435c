/*
 * Reads a job group's name and description from one host record by column position, using the
 * shared iSeries mapper base; mapping a group back to parameters is not supported.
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
	internal class JobGroupMapper : iSeriesMapperBase<JobGroup, SpoolParameter>
	{
		/// <summary>
		/// The values are column indexes, so changing them changes which column each property
		/// reads.
		/// </summary>
		public enum JobGroupFields
		{
			GROUP = 0,
			TEXT = 1
		}

		protected override void MapToEntity(IDataRecord record, JobGroup entity, FieldMappings fieldMappings)
		{
			// Column 0 is the group name and column 1 its text.
			entity.Name = Converters.GetString(record, (int)JobGroupFields.GROUP);
			entity.Description = Converters.GetString(record, (int)JobGroupFields.TEXT);
		}

		protected override List<DbParameter> MapToParameters(JobGroup entity, FieldMappings fieldMappings)
		{
			throw new NotSupportedException();
		}
	}
}
