/*
 * Names each stored device property, from DeviceId through connection timeouts, time zone and
 * pooling limits.
 */
namespace Halcyon.Account.Services.Devices
{
    public enum DeviceFields
    {
        DeviceId,
        Name,
        Address,
        Port,
        Description,
        TimeoutConnect,
        TimeoutRead,
        TimeZoneId,
        UsePool,
        MaxPoolSize,
        MinPoolSize
    }
}
