using System.Data.Common;

namespace Halcyon.Data.Repository
{
    /// <summary>
    /// Runs a provider's command, turning its errors into the data layer's exceptions.
    /// </summary>
    public abstract class CommandWrapper<TCommand>
        where TCommand : DbCommand, new()
    {
        public abstract int ExecuteNonQuery(TCommand command);

        public abstract object ExecuteScalar(TCommand command);
    }
}
