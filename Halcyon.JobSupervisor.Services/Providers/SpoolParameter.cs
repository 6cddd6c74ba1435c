/*
 * Builds named parameters for spool commands through SocketParameter's properties: a plain value,
 * a typed value with a source column, or a typed parameter with a direction.
 */
using System.Data;
using Halcyon.Sockets.Provider;

namespace Halcyon.JobSupervisor.Services.Providers
{
    /// <summary>
    /// A named parameter of a spool command.
    /// </summary>
    public class SpoolParameter : SocketParameter
    {
        public SpoolParameter() { }

        /// <summary>
        /// DbType is left at the base default; the services use this form for numeric session ids.
        /// </summary>
        public SpoolParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public SpoolParameter(string parameterName, DbType dbType, string sourceColumn, object value)
            : this(parameterName, value)
        {
            DbType = dbType;
            SourceColumn = sourceColumn;
        }

        /// <summary>
        /// Sets no Value, so the server has to supply one.
        /// </summary>
        public SpoolParameter(string parameterName, DbType dbType, ParameterDirection direction)
        {
            ParameterName = parameterName;
            DbType = dbType;
            Direction = direction;
        }
    }
}
