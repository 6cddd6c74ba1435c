/*
 * Holds one shared default connection timeout constant for the data layer.
 */
namespace Halcyon.Data
{
    public class Constants
    {
        public const int DefaultConnectionTimeout = 60;
    }
}
