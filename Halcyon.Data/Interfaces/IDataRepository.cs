/*
 * Declares disposable persistence operations for one entity type: delete, insert, bulk insert,
 * select by entity, select all and update. Overloads let the caller pass a FieldMappings set, a
 * stored procedure name or an extra DbParameter list; Delete and Update return int, while Insert
 * returns an entity.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Halcyon.Data.Entities;

namespace Halcyon.Data.Interfaces
{
    public interface IDataRepository<TEntity> : IDisposable
        where TEntity : EntityBase
    {
        int Delete(TEntity entity);
        int Delete(TEntity entity, List<DbParameter> parameters);
        TEntity Insert(TEntity entity);
        TEntity Insert(TEntity entity, FieldMappings fieldMappings);
        TEntity Insert(TEntity entity, string storedProc, FieldMappings fieldMappings);
        TEntity Insert(TEntity entity, string storedProc, FieldMappings fieldMappings, List<DbParameter> parameters);
        void InsertMany(List<TEntity> entities);
        void InsertMany(List<TEntity> entities, FieldMappings fieldMappings);
        TEntity Select(TEntity entity);
        IEnumerable<TEntity> SelectAll();
        int Update(TEntity entity);
        int Update(TEntity entity, string storedProc);
        int Update(TEntity entity, string storedProc, List<DbParameter> parameters);
    }
}
