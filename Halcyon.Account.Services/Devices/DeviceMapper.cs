/*
 * Maps device rows to Device entities and Device entities to SQL parameters for the device
 * repository. Both directions honour FieldMappings: the Identity flag covers DeviceId and the
 * Fields flag covers the ten descriptive, timeout and pool columns, so a caller can read or send
 * only the key, only the data, or both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Halcyon.Data;
using Halcyon.Data.Mappers;
using Halcyon.Data.Utils;
using Converters = Halcyon.Data.Utils.Converters;

namespace Halcyon.Account.Services.Devices
{
    public class DeviceMapper : MapperBase<Device, SqlParameter>
    {
      
        #region Dto to Entity mappers

        /// <summary>
        /// Reads columns by ordinal taken from DeviceFields, so the stored procedure's column order
        /// must match that enum.
        /// </summary>
        protected override void MapToEntity(IDataRecord record, Device entity, FieldMappings fieldMappings)
        {
            // A flag counts only when all its bits are set; with Identity | Fields both blocks run
            // and eleven properties are filled.
            if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
            {
                entity.DeviceId = Converters.GetGuid(record, (int)DeviceFields.DeviceId);
            }

            if ((fieldMappings & FieldMappings.Fields) == FieldMappings.Fields)
            {
                entity.Name = Converters.GetString(record, (int)DeviceFields.Name);
                entity.Address = Converters.GetString(record, (int)DeviceFields.Address);
                entity.Port = Converters.GetInt(record, (int)DeviceFields.Port);
                entity.Description = Converters.GetString(record, (int)DeviceFields.Description);
                entity.TimeoutConnect = Converters.GetInt(record, (int)DeviceFields.TimeoutConnect);
                entity.TimeoutRead = Converters.GetInt(record, (int)DeviceFields.TimeoutRead);
                // TimeZoneId is the one column read as nullable, so a NULL value leaves the
                // property null.
                entity.TimeZoneId = Converters.GetStringNullable(record, (int)DeviceFields.TimeZoneId);
                entity.UsePool = Converters.GetBool(record, (int)DeviceFields.UsePool);
                entity.MaxPoolSize = Converters.GetInt(record, (int)DeviceFields.MaxPoolSize);
                entity.MinPoolSize = Converters.GetInt(record, (int)DeviceFields.MinPoolSize);
            }
        }

        #endregion

        #region Entity to Dto mappers

        /// <summary>
        /// Builds parameters in the same two groups; with Identity alone the list holds one
        /// parameter, with Fields alone ten.
        /// </summary>
        protected override List<DbParameter> MapToParameters(Device entity, FieldMappings fieldMappings)
        {
            List<DbParameter> prams = new List<DbParameter>();

            if ((fieldMappings & FieldMappings.Identity) == FieldMappings.Identity)
            {
                prams.Add(Converters.SetParameter(DeviceFields.DeviceId, (Guid)entity.DeviceId));
            }

            if ((fieldMappings & FieldMappings.Fields) == FieldMappings.Fields)
            {
                prams.Add(Converters.SetParameter(DeviceFields.Name, entity.Name));
                prams.Add(Converters.SetParameter(DeviceFields.Address, entity.Address));
                prams.Add(Converters.SetParameter(DeviceFields.Port, entity.Port));
                prams.Add(Converters.SetParameter(DeviceFields.Description, entity.Description));
                prams.Add(Converters.SetParameter(DeviceFields.TimeoutConnect, entity.TimeoutConnect));
                prams.Add(Converters.SetParameter(DeviceFields.TimeoutRead, entity.TimeoutRead));
                // A null TimeZoneId is sent as DBNull.Value so the parameter carries a database
                // NULL rather than no value.
                if (entity.TimeZoneId != null) prams.Add(Converters.SetParameter(DeviceFields.TimeZoneId, entity.TimeZoneId)); 
                else prams.Add(Converters.SetParameter(DeviceFields.TimeZoneId, DBNull.Value));
                prams.Add(Converters.SetParameter(DeviceFields.UsePool, entity.UsePool));
                prams.Add(Converters.SetParameter(DeviceFields.MaxPoolSize, entity.MaxPoolSize));
                prams.Add(Converters.SetParameter(DeviceFields.MinPoolSize, entity.MinPoolSize));    
            }

            return prams;
        }

        #endregion

    }
}
