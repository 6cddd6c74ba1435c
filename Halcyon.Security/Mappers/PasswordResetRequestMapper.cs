/*
 * Moves password reset request data between database rows and PasswordResetRequest entities, with
 * a FieldMappings flags value choosing which fields take part in each direction. MapToEntity reads
 * columns by ordinal, casting each PasswordResetRequestFields value to int, so the result set's
 * column order must match that enumeration. MapToParameters turns the same fields into a new list
 * of parameters: the Identity flag gives the request id and the All flag gives the remaining three
 * fields.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Misc;
using Halcyon.Data.Utils;
using Halcyon.Data;
using Halcyon.Data.Mappers;
using Halcyon.Sql;
using Halcyon.Security.Entities;

namespace Halcyon.Security.Mappers
{
    public class PasswordResetRequestMapper : MapperBase<PasswordResetRequest, SqlParameter>
    {
        /// <summary>
        /// Name string matching the RequestId member of PasswordResetRequestFields, for code that
        /// refers to that column or parameter by name.
        /// </summary>
        public const string REQUEST_ID = "RequestId";

        // object property mapping
        protected override void MapToEntity(IDataRecord record, PasswordResetRequest entity, FieldMappings fieldMappings)
        {
            // no need to remove this try-catch block
            try
            {
                // True only when every Identity bit is present, so the flag can be combined with
                // others; the All block below is tested on its own.
                if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
                {
                    entity.RequestId = Converters.GetGuid(record, (int)PasswordResetRequestFields.RequestId);
                }
                // A converter failure here reaches the caller through the catch below.
                if ((fieldMappings & FieldMappings.All) == FieldMappings.All)
                {
                    entity.UserId = Converters.GetGuid(record, (int)PasswordResetRequestFields.UserId);
                    entity.ApplicationId = Converters.GetGuid(record, (int)PasswordResetRequestFields.ApplicationId);
                    entity.CreateDate = Converters.GetDateTime(record, (int)PasswordResetRequestFields.CreateDate);
                }
            }
            catch { throw; }
        }

        // mapping entity to SqlParameters
        protected override List<DbParameter> MapToParameters(PasswordResetRequest entity, FieldMappings fieldMappings)
        {
            // Built fresh on each call; with neither Identity nor All set it is returned empty.
            List<DbParameter> parameters = new List<DbParameter>();

            if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
            {
                // RequestId and UserId are unwrapped through their Guid property, while
                // ApplicationId is passed as it is.
                parameters.Add(Converters.SetParameter(PasswordResetRequestFields.RequestId, entity.RequestId.Guid));
            }
            if ((fieldMappings & FieldMappings.All) == FieldMappings.All)
            {
                parameters.Add(Converters.SetParameter(PasswordResetRequestFields.UserId, entity.UserId.Guid));
                parameters.Add(Converters.SetParameter(PasswordResetRequestFields.ApplicationId, entity.ApplicationId));
                parameters.Add(Converters.SetParameter(PasswordResetRequestFields.CreateDate, entity.CreateDate));
            }

            return parameters;
        }
    }
}
