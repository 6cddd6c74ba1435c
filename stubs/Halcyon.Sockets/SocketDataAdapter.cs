// Stand-in for the maker's socket provider (Halcyon.Sockets.Provider): the adapter type the
// services name; nothing fills data sets through it.
using System.Data.Common;

namespace Halcyon.Sockets.Provider
{
    public class SocketDataAdapter : DbDataAdapter
    {
    }
}
