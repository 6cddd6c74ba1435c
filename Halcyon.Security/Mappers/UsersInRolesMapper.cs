/*
 * Maps user-to-role membership rows to UsersInRoles entities and back to parameters, where the
 * application, role and user ids together form the identity. Only the Identity flag is tested, in
 * both directions, so the three ids are the only values read or written.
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
    public class UsersInRolesMapper : MapperBase<UsersInRoles, SqlParameter>
    {
        /// <summary>
        /// Name strings matching the three UsersInRolesFields members, for code that refers to
        /// these columns by name.
        /// </summary>
        public const string APPLICATION_ID = "ApplicationId";
        public const string ROLE_ID = "RoleId";
        public const string USER_ID = "UserId";

        // object property mapping
        protected override void MapToEntity(IDataRecord record, UsersInRoles entity, FieldMappings fieldMappings)
        {
            // no need to remove this try-catch block
            try
            {
                 // A converter exception reaches the caller through the catch below, so no
                 // membership with empty ids is returned.
                 if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
                 {
                    // Columns are read by ordinal from UsersInRolesFields cast to int, so the row
                    // must hold the application, role and user ids at those positions.
                    entity.ApplicationId = Converters.GetGuid(record, (int)UsersInRolesFields.ApplicationId);
                    entity.RoleId = Converters.GetGuid(record, (int)UsersInRolesFields.RoleId);
                    entity.UserId = Converters.GetGuid(record, (int)UsersInRolesFields.UserId);
                }
            }
            catch { throw; }
        }

        // mapping entity to SqlParameters
        protected override List<DbParameter> MapToParameters(UsersInRoles entity, FieldMappings fieldMappings)
        {
            List<DbParameter> parameters = new List<DbParameter>();

            if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
            {
                // All three ids are passed as they are, without the Guid unwrapping the other
                // mappers apply to their own identity.
                parameters.Add(Converters.SetParameter(UsersInRolesFields.ApplicationId, entity.ApplicationId));
                parameters.Add(Converters.SetParameter(UsersInRolesFields.RoleId, entity.RoleId));
                parameters.Add(Converters.SetParameter(UsersInRolesFields.UserId, entity.UserId));
            }

            return parameters;
        }
    }
}
