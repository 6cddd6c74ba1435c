/*
 * Maps records that link an action to a role within an application, and builds SQL parameters for
 * that link. All three ids together form the key, so only the PrimaryKey flag causes any mapping.
 * A mask holding just FullRecord leaves the entity unchanged and yields no parameters.
 */
using System.Collections.Generic;
using Halcyon.Data.Mappers;
using Halcyon.Security.Entities;
using System.Data.SqlClient;
using System.Data;
using System.Data.Common;
using Halcyon.Data;
using Halcyon.Data.Utils;
using Halcyon.Misc;

namespace Halcyon.Security.Mappers
{
    /// <summary>
    /// Actions in roles mapper
    /// </summary>
    public class ActionsInRolesMapper : MapperBase<ActionsInRoles, SqlParameter>
    {
        /// <summary>
        /// These names are plain string constants for the application, action and role id columns.
        /// </summary>
        public const string APPLICATION_ID = "ApplicationId";
        public const string ACTION_ID = "ActionId";
        public const string ROLE_ID = "RoleId";

        #region " protected methods "

        /// <summary>
        /// Maps to entity.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="entity">The entity.</param>
        /// <remarks>
        /// This method needs to swallow exceptions when a field does not exist.
        /// </remarks>
        protected override void MapToEntity(IDataRecord record, ActionsInRoles entity, FieldMappings fieldMappings)
        {
            // Any exception is swallowed, so a missing column leaves this and later ids at their
            // previous values.
            try
            {                
                if ((fieldMappings & FieldMappings.PrimaryKey) == FieldMappings.PrimaryKey)
                {
                    // Each ShortGuid id is built from the Guid read at its ActionsInRolesFields
                    // ordinal. ApplicationId stays a plain Guid.
                    entity.ActionId = (ShortGuid)Converters.GetGuid(record, (int)ActionsInRolesFields.ActionId);
                    entity.ApplicationId = Converters.GetGuid(record, (int)ActionsInRolesFields.ApplicationId);
                    entity.RoleId = (ShortGuid)Converters.GetGuid(record, (int)ActionsInRolesFields.RoleId);
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps to parameters.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        protected override List<DbParameter> MapToParameters(ActionsInRoles entity, FieldMappings fieldMappings)
        {
            List<DbParameter> results = new List<DbParameter>();

            if ((fieldMappings & FieldMappings.PrimaryKey) == FieldMappings.PrimaryKey)
            {
                // Both ids are passed as their underlying Guid values, followed by ApplicationId.
                results.Add(Converters.SetParameter(ActionsInRolesFields.ActionId, entity.ActionId.Guid));
                results.Add(Converters.SetParameter(ActionsInRolesFields.RoleId, entity.RoleId.Guid));
                results.Add(Converters.SetParameter(ActionsInRolesFields.ApplicationId, entity.ApplicationId));
            }

            return results;
        }

        #endregion
    }
}
