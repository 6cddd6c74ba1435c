using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data.Entities;
using Halcyon.Data.Interfaces;

namespace Halcyon.Data.Mappers
{
    /// <summary>
    /// Implements IDataMapper over the two mappings a concrete mapper writes.
    /// </summary>
    public abstract class MapperBase<TEntity, TParameter> : IDataMapper<TEntity, TParameter>
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
    {
        protected abstract void MapToEntity(IDataRecord record, TEntity entity, FieldMappings fieldMappings);

        protected abstract List<DbParameter> MapToParameters(TEntity entity, FieldMappings fieldMappings);

        public TEntity MapFields(IDataRecord record, FieldMappings fieldMappings)
        {
            return MapFields(new TEntity(), record, fieldMappings);
        }

        public TEntity MapFields(TEntity entity, IDataRecord record, FieldMappings fieldMappings)
        {
            MapToEntity(record, entity, fieldMappings);
            return entity;
        }

        public List<DbParameter> MapFields(TEntity entity, FieldMappings fieldMappings)
        {
            return MapToParameters(entity, fieldMappings);
        }
    }
}
