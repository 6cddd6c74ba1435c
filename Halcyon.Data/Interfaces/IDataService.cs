/*
 * Declares the same entity operations as IDataRepository without its procedure, mapping and
 * parameter overloads. It adds Validate, which takes a ValidationMode and returns bool, and
 * exposes an IValidationDictionary.
 */
using System;
using System.Collections.Generic;
using Halcyon.Data.Entities;

namespace Halcyon.Data.Interfaces
{
    public interface IDataService<TEntity> : IDisposable
        where TEntity : EntityBase
    {
        int Delete(TEntity entity);
        TEntity Insert(TEntity entity);
        void InsertMany(List<TEntity> entities);
        TEntity Select(TEntity entity);
        IEnumerable<TEntity> SelectAll();
        int Update(TEntity entity);
        bool Validate(TEntity entity, ValidationMode mode);
        IValidationDictionary ValidationDictionary { get; }
    }
}
