/*
 * Record overloads of MapFields fill an entity through MapToEntity, and the entity overload builds
 * command parameters through MapToParameters; the FieldMappings flags passed along choose which
 * field groups each side covers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Halcyon.Data.Entities;
using Halcyon.Data.Interfaces;

namespace Halcyon.Data.Mappers
{
    /// <summary>
    /// Implements IDataMapper over the two mappings a concrete mapper writes. It holds nothing to
    /// release, but may be used in a using block.
    /// </summary>
    public abstract class MapperBase<TEntity, TParameter> : IDataMapper<TEntity, TParameter>, IDisposable
        where TEntity : EntityBase, new()
        where TParameter : DbParameter, new()
    {
        /// <summary>
        /// Fills the given entity in place; flags such as Standard (Key | Fields, 3) name the
        /// column groups the record holds.
        /// </summary>
        protected abstract void MapToEntity(IDataRecord record, TEntity entity, FieldMappings fieldMappings);

        protected abstract List<DbParameter> MapToParameters(TEntity entity, FieldMappings fieldMappings);

        public TEntity MapFields(IDataRecord record, FieldMappings fieldMappings)
        {
            return MapFields(new TEntity(), record, fieldMappings);
        }

        /// <summary>
        /// Fills and returns the caller's own instance, not a copy.
        /// </summary>
        public TEntity MapFields(TEntity entity, IDataRecord record, FieldMappings fieldMappings)
        {
            MapToEntity(record, entity, fieldMappings);
            return entity;
        }

        public List<DbParameter> MapFields(TEntity entity, FieldMappings fieldMappings)
        {
            return MapToParameters(entity, fieldMappings);
        }

        public virtual void Dispose()
        {
        }
    }
}
