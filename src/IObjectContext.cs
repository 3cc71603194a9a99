using System;
using System.Collections.Generic;

namespace Brimerel.MIP.Platform.Domain
{
    /// <summary>
    /// Unit-of-work over the data store; dispose it after use.
    /// </summary>
    public interface IObjectContext : IDisposable
    {
        /// <summary>
        /// includes lists navigation paths to load eagerly; null loads none.
        /// </summary>
        IObjectSet<T> CreateObjectSet<T>(List<String> includes = null) where T : Entity;
        /// <summary>
        /// Check before attaching so the same entity is not tracked twice.
        /// </summary>
        bool IsAttached<T>(T entity) where T : Entity;
        /// <summary>
        /// Copies the values of newEntity onto the tracked entity.
        /// </summary>
        void SetValues<T>(T entity, T newEntity) where T : Entity;
        /// <summary>
        /// State changes are written only on SaveChanges.
        /// </summary>
        void MarkAsAdded<T>(T entity) where T : Entity;
        /// <summary>
        /// The entity is removed on SaveChanges.
        /// </summary>
        void MarkAsDeleted<T>(T entity) where T : Entity;
        /// <summary>
        /// Forces an update of the entity on SaveChanges.
        /// </summary>
        void MarkAsModified<T>(T entity) where T : Entity;
        /// <summary>
        /// Stops tracking; later changes are not saved.
        /// </summary>
        void MarkAsDetached<T>(T entity) where T : Entity;
        /// <summary>
        /// Writes all marked changes.
        /// </summary>
        void SaveChanges();
        /// <summary>
        /// Turns lazy loading on.
        /// </summary>
        void EnableLazyLoading();
        /// <summary>
        /// Turns off proxy creation for loaded entities.
        /// </summary>
        void DisableProxyCreation();
        /// <summary>
        /// Prepares the context ahead of the first real query.
        /// </summary>
        void WarmUp();
        /// <summary>
        /// Pair with Commit or Rollback.
        /// </summary>
        void BeginTransaction();
        /// <summary>
        /// Ends the transaction begun by BeginTransaction.
        /// </summary>
        void Commit();
        /// <summary>
        /// Undoes the transaction begun by BeginTransaction.
        /// </summary>
        void Rollback();
    }

    /// <summary>
    /// Factory; each call gives a new context that the caller must dispose.
    /// </summary>
    public interface IObjectContextCreator
    {
        /// <summary>
        /// Creates an instance of a IObjectContext derived class
        /// The instance could use in a transaction context which use the same connection id
        /// </summary>
        /// <returns></returns>
        IObjectContext Create();
    }

    /// <summary>
    /// Context limited to one entity type.
    /// </summary>
    public interface IObjectContext<T> : IDisposable where T : Entity
    {
        /// <summary>
        /// Query set of that type.
        /// </summary>
        IObjectSet<T> CreateObjectSet();
        /// <summary>
        /// Writes pending changes.
        /// </summary>
        void SaveChanges();
    }

    /// <summary>
    /// Queryable set; include paths must be added before the query runs.
    /// </summary>
    public interface IObjectSet<T> : IEnumerable<T>, System.Linq.IQueryable<T> where T : Entity
    {
        // dot notation
        void IncludeChilds(String path);

        // lambda notation
        void IncludeChilds(System.Linq.Expressions.Expression<Func<T, Object>> path);

        // lambda notation
        void IncludeChildsForType<CType>(System.Linq.Expressions.Expression<Func<CType, Object>> path)
            where CType : Entity;

        /// <summary>
        /// Tracks an existing entity without marking it as new.
        /// </summary>
        void AttachObject(T entity);
        /// <summary>
        /// The entity is inserted on SaveChanges.
        /// </summary>
        void AddObject(T entity);
        /// <summary>
        /// The entity is removed on SaveChanges.
        /// </summary>
        void DeleteObject(T entity);

        /// <summary>
        /// Add in batch mode with workaround code for NET70.
        /// For EF7 uses the AddRange. For EF6 use UseTransaction + Add
        /// </summary>
        /// <param name="entityBatch"></param>
        void AddObjectBacth(IList<T> entityBatch);
        /// <summary>
        /// Delete in batch mode with workaround code for NET70.
        /// For EF7 uses the AddRange. For EF6 use UseTransaction + Delete
        /// </summary>
        /// <param name="entityBatch"></param>
        void DeleteObjectBacth(IList<T> entityBatch);
    }
}
