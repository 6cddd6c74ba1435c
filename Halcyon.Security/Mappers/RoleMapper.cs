/*
 * Maps role rows to Role entities and Role entities to a parameter list, with FieldMappings flags
 * selecting the id, the descriptive fields and the paging columns. Columns are read by ordinal
 * from RoleFields cast to int, so the query's column order must follow that enumeration. Paging
 * values are only read; MapToParameters never emits RowCount or RowNumber.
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
    public class RoleMapper : MapperBase<Role, SqlParameter>
    {
        // object property mapping
        protected override void MapToEntity(IDataRecord record, Role entity, FieldMappings fieldMappings)
        {
            // no need to remove this try-catch block
            try
            {
                if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
                {
                    entity.RoleId = Converters.GetGuid(record, (int)RoleFields.RoleId);
                }
                // A failing converter's exception reaches the caller through the catch below.
                if ((fieldMappings & FieldMappings.All) == FieldMappings.All)
                {
                    entity.ApplicationId = Converters.GetGuid(record, (int)RoleFields.ApplicationId);
                    entity.Name = Converters.GetString(record, (int)RoleFields.Name);
                    entity.Description = Converters.GetString(record, (int)RoleFields.Description);
                    entity.IsDefault = Converters.GetBool(record, (int)RoleFields.IsDefault);
                }

                // Only set this flag for result sets that carry the RowCount and RowNumber columns
                // at their RoleFields ordinals.
                if ((fieldMappings & FieldMappings.Paging) == FieldMappings.Paging)
                {
                    entity.RowCount = Converters.GetInt(record, (int)RoleFields.RowCount);
                    entity.RowNumber = Converters.GetInt(record, (int)RoleFields.RowNumber);
                }
            }
            catch { throw; }
        }

        // mapping entity to SqlParameters
        protected override List<DbParameter> MapToParameters(Role entity, FieldMappings fieldMappings)
        {
            // Parameters are added in field order: the id first when Identity is set, then
            // application, name, description and default flag.
            List<DbParameter> parameters = new List<DbParameter>();

            if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
            {
                // Only the role id is unwrapped through Guid; ApplicationId below is passed as it
                // is.
                parameters.Add(Converters.SetParameter(RoleFields.RoleId, entity.RoleId.Guid));
            }
            if ((fieldMappings & FieldMappings.All) == FieldMappings.All)
            {
                parameters.Add(Converters.SetParameter(RoleFields.ApplicationId, entity.ApplicationId));
                parameters.Add(Converters.SetParameter(RoleFields.Name, entity.Name));
                // A null and an empty description are both sent as DBNull, so an empty string is
                // not stored as such; Name has no such check and is passed as it is.
                if(string.IsNullOrEmpty(entity.Description))
                {
                    parameters.Add(Converters.SetParameter(RoleFields.Description, DBNull.Value));
                }
                else
                {
                    parameters.Add(Converters.SetParameter(RoleFields.Description, entity.Description));
                }
                parameters.Add(Converters.SetParameter(RoleFields.IsDefault, entity.IsDefault));
            }
            return parameters;
        }
    }
}
