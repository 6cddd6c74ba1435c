/*
 * Maps between database records and Action entities, and builds SQL parameters from an entity. A
 * FieldMappings bit mask decides what moves in each direction: PrimaryKey covers ActionId, and
 * FullRecord covers the application, group, category and type columns. Columns are read by ordinal
 * from the ActionFields enum, so the order of the record's columns must match it. The new()
 * constraint lets the same mapper serve any Action subtype.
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
    /// Action mapper
    /// </summary>
    public class ActionMapper<TAction> : MapperBase<TAction, SqlParameter>
        where TAction : Entities.Action, new()
    {
        public const string APPLICATION_ID = "ApplicationId";

        #region " protected methods "

        /// <summary>
        /// Maps to entity.
        /// </summary>
        /// <param name="record">The record.</param>
        /// <param name="entity">The entity.</param>
        /// <remarks>
        /// This method needs to swallow exceptions when a field does not exist.
        /// </remarks>
        protected override void MapToEntity(IDataRecord record, TAction entity, FieldMappings fieldMappings)
        {
            // The empty catch swallows any failure, such as a missing column. Properties set
            // before the failure keep their new values and the rest stay unchanged.
            try
            {
                // This test passes only when every PrimaryKey bit is set. Each flag is tested on
                // its own, so a mask holding both flags maps the key and also the other columns.
                if ((fieldMappings & FieldMappings.PrimaryKey) == FieldMappings.PrimaryKey)
                    entity.ActionId = (ShortGuid)Converters.GetGuid(record, (int)ActionFields.ActionId);

                if ((fieldMappings & FieldMappings.FullRecord) == FieldMappings.FullRecord)
                {
                    // Each column is read by its ActionFields ordinal cast to int, not by name.
                    entity.ApplicationId = Converters.GetGuid(record, (int)ActionFields.ApplicationId);
                    entity.Group = Converters.GetInt(record, (int)ActionFields.ActionGroup);
                    entity.Category = Converters.GetInt(record, (int)ActionFields.ActionCategory);
                    entity.Type = Converters.GetInt(record, (int)ActionFields.ActionType);
                }
            }
            catch { }
        }

        /// <summary>
        /// Maps to parameters.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        protected override List<DbParameter> MapToParameters(TAction entity, FieldMappings fieldMappings)
        {
            // The key parameter, when asked for, is added before the record parameters. If neither
            // flag is set, an empty list is returned.
            List<DbParameter> results = new List<DbParameter>();

            // ActionId is passed as its underlying Guid value, not as the ShortGuid wrapper.
            if ((fieldMappings & FieldMappings.PrimaryKey) == FieldMappings.PrimaryKey)
                results.Add(Converters.SetParameter(ActionFields.ActionId, entity.ActionId.Guid));

            if ((fieldMappings & FieldMappings.FullRecord) == FieldMappings.FullRecord)
            {
                results.Add(Converters.SetParameter(ActionFields.ApplicationId, entity.ApplicationId));
                results.Add(Converters.SetParameter(ActionFields.ActionGroup, entity.Group));
                results.Add(Converters.SetParameter(ActionFields.ActionCategory, entity.Category));
                results.Add(Converters.SetParameter(ActionFields.ActionType, entity.Type));
            }

            return results;
        }

        #endregion
    }
}
