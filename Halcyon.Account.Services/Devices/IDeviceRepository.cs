/*
 * Device data access contract that adds deletion and lookups by id, id batch, name or address and
 * port to the generic repository.
 */
using System;
using Halcyon.Data.Interfaces;
using Halcyon.Misc;
using Halcyon.Mvc.ViewModels;

namespace Halcyon.Account.Services.Devices
{
    public interface IDeviceRepository : IDataRepository<Device>, IDisposable
    {
        int Delete(ShortGuid deviceId);
        int Delete(ShortGuid[] deviceIds);
        Device Select(ShortGuid deviceId);
        Device Select(string name);
        Device SelectByAddressPort(string address, int port);
    }
}
