/*
 * Specializes the socket command so that the reader it creates is a SpoolDataReader. Each
 * constructor passes its command text, connection and transaction unchanged to the base command.
 */
using System.Data.Common;
using Halcyon.Sockets.Provider;

namespace Halcyon.JobSupervisor.Services.Providers
{
    public class SpoolCommand : SocketCommand
    {
        public SpoolCommand() { }

        public SpoolCommand(string commandText)
        : base(commandText)
        { }

        public SpoolCommand(string commandText, SocketConnection connection)
        : base(commandText, connection)
        { }

        public SpoolCommand(string commandText, SocketConnection connection, SocketTransaction transaction)
        : base(commandText, connection, transaction)
        { }

        /// <summary>
        /// Builds a new SpoolDataReader on every call from the given connection, command text and
        /// parameters, and keeps no reference to it.
        /// </summary>
        public override DbDataReader CreateDataReader(DbConnection connection, string commandText, SocketParameterCollection parameters)
        {
            return new SpoolDataReader(connection, commandText, parameters);
        }
    }
}
