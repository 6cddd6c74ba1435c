/*
 * Device repository over the settings database: each operation picks a stored procedure name and
 * builds SqlParameters, then hands them to the inherited DeleteEntity or SelectEntity, with
 * DeviceMapper from GetMapper turning rows into Device entities.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Halcyon.Account.Services.Infrastructure;
using Halcyon.Data.Interfaces;
using Halcyon.Data.Mappers;
using Halcyon.Misc;
using Halcyon.Data;
using Halcyon.Data.Helpers;

namespace Halcyon.Account.Services.Devices
{
    public class DeviceService : SettingsRepositoryBase<Device>, IDeviceRepository
    {

        #region Constructor

        public DeviceService() {}

        public DeviceService(int connectionTimeout) : base(connectionTimeout) { }

        public DeviceService(SettingsConnectionString connectionString, int connectionTimeout)
            : base(connectionString, connectionTimeout) { }

        #endregion


        /// <summary>
        /// Supplies the DeviceMapper that the base repository uses to map rows and parameters.
        /// </summary>
        protected override IDataMapper<Device, SqlParameter> GetMapper()
        {
            return new DeviceMapper();
        }

        /// <summary>
        /// The Get* methods name the stored procedures for the standard delete, insert, select-all,
        /// select and update operations.
        /// </summary>
        protected override string GetDelete()
        {
            return "spDeleteDevice";
        }

        protected override string GetInsert()
        {
            return "spInsertDevice";
        }

        protected override string GetSelectAll()
        {
            return "spSelectDevices";
        }

        protected override string GetSelect()
        {
            return "spSelectDevice";
        }

        protected override string GetUpdate()
        {
            return "spUpdateDevice";
        }


        #region Public Methods

        /// <summary>
        /// ShortGuid ids are cast to Guid before being sent as the DeviceId parameter.
        /// </summary>
        public int Delete(ShortGuid deviceId)
        {
            return DeleteEntity(
                GetDelete(),
                ParamHelper.GetParams(new SqlParameter("DeviceId", (Guid)deviceId)));
        }

        /// <summary>
        /// Sends all ids in one call as a single comma-joined Guid string, so two ids become
        /// "&lt;guid1&gt;,&lt;guid2&gt;"; an empty array sends an empty string.
        /// </summary>
        public int Delete(ShortGuid[] deviceIds)
        {
            return DeleteEntity(
                "spDeleteDevices",
                ParamHelper.GetParams(new SqlParameter("DeviceIds", string.Join(",", deviceIds.Select(d => (Guid)d)))));
        }

        public Device Select(ShortGuid deviceId)
        {
            return SelectEntity(
                GetSelect(),
                ParamHelper.GetParams(new SqlParameter("DeviceId", (Guid)deviceId)));
        }

        public Device Select(string name)
        {
            return SelectEntity(
                "spSelectDeviceByName",
                ParamHelper.GetParams(new SqlParameter("Name", name)));
        }
        /// <summary>
        /// Passes Identity | Fields explicitly, so the returned device has its key and every mapped
        /// column filled.
        /// </summary>
        public Device SelectByAddressPort(string address, int port)
        {
            return SelectEntity(
                "spSelectDeviceByAddressPort",
                FieldMappings.Identity | FieldMappings.Fields,
                ParamHelper.GetParams(new SqlParameter("Address", address), new SqlParameter("Port", port)));
        }

        #endregion
    }
}
