/*
 * Declares two-way mapping between entities and database rows: an IDataRecord is read into a new
 * or given entity, or an entity becomes a DbParameter list, each filtered by FieldMappings.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data.Entities;

namespace Halcyon.Data.Interfaces
{
    public interface IDataMapper<TEntity, TParameter>
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
    {
        TEntity MapFields(IDataRecord record, FieldMappings fieldMappings);
        TEntity MapFields(TEntity entity, IDataRecord record, FieldMappings fieldMappings);
        List<DbParameter> MapFields(TEntity entity, FieldMappings fieldMappings);
    }
}
