/*
 * Runs a named stored procedure on a connection the caller supplies, through StoredProcCommand,
 * and turns the result into a count, one entity or a list of entities. Each public method gets its
 * command from CreateCommand and disposes it before returning, so all mapping has to finish inside
 * that using block. The IDataMapper does the mapping by reading the current record of the
 * command's DataReader.
 */
using System.Collections.Generic;
using System.Data.Common;
using Halcyon.Data.Entities;
using Halcyon.Data.Interfaces;

namespace Halcyon.Data.Repository
{
    /// <summary>
    /// Runs a stored procedure on a connection and maps what it returns.
    /// </summary>
    public static class RepositoryHelper<TAdapter, TWrapper, TCommand, TConnection, TEntity, TParameter>
        where TAdapter : DbDataAdapter, new()
        where TWrapper : CommandWrapper<TCommand>, new()
        where TCommand : DbCommand, new()
        where TConnection : DbConnection, new()
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
    {
        /// <summary>
        /// Gives whatever count ExecuteNonQuery reports for the procedure; nothing is mapped.
        /// </summary>
        public static int DeleteEntity(string storedProc, TConnection connection, List<DbParameter> parameters)
        {
            using (var cmd = CreateCommand(storedProc, connection, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Maps the first record, or gives null when there is none.
        /// </summary>
        public static TEntity SelectEntity(string storedProc, TConnection connection, IDataMapper<TEntity, TParameter> mapper, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            return SelectEntity(storedProc, connection, mapper, fieldMappings, false, parameters);
        }

        /// <summary>
        /// With doRepeat, every further record is mapped into the entity the first one made.
        /// </summary>
        public static TEntity SelectEntity(string storedProc, TConnection connection, IDataMapper<TEntity, TParameter> mapper, FieldMappings fieldMappings, bool doRepeat, List<DbParameter> parameters)
        {
            // The command is disposed when this block ends, so the entity must be fully mapped
            // before returning.
            using (var cmd = CreateCommand(storedProc, connection, parameters))
            {
                // No record gives default(TEntity), which is null because TEntity is a class.
                if (!cmd.Read())
                    return default(TEntity);

                var entity = mapper.MapFields(cmd.DataReader, fieldMappings);

                // Each later record goes to the overload that takes the existing entity, and its
                // return value replaces the entity. With three records and doRepeat true, the
                // first creates the entity and the second and third add to it.
                while (doRepeat && cmd.Read())
                    entity = mapper.MapFields(entity, cmd.DataReader, fieldMappings);

                return entity;
            }
        }

        /// <summary>
        /// Maps one entity a record.
        /// </summary>
        public static IEnumerable<TEntity> SelectEntities(string storedProc, TConnection connection, IDataMapper<TEntity, TParameter> mapper, FieldMappings fieldMappings, List<DbParameter> parameters)
        {
            var entities = new List<TEntity>();

            // The list is filled while the command is still open, so enumerating the result
            // afterwards never touches the disposed reader.
            using (var cmd = CreateCommand(storedProc, connection, parameters))
            {
                while (cmd.Read())
                    entities.Add(mapper.MapFields(cmd.DataReader, fieldMappings));
            }

            return entities;
        }

        private static StoredProcCommand<TAdapter, TWrapper, TCommand, TParameter> CreateCommand(string storedProc, TConnection connection, List<DbParameter> parameters)
        {
            var cmd = new StoredProcCommand<TAdapter, TWrapper, TCommand, TParameter>(storedProc, connection);

            // A null list adds no parameters, so the procedure runs with none.
            if (parameters != null)
                cmd.Parameters.AddRange(parameters.ToArray());

            return cmd;
        }
    }
}
