/*
 * Wraps one shared Realm connection behind a lazily created singleton and offers generic create,
 * update, delete and query operations for any RealmObject that also implements IRealmEntity.
 * Except AddRangeAsync, each write method takes _lock, opens a write transaction on Connection,
 * stamps Id and dates as needed and commits, catching exceptions, writing them to the console and
 * returning null, default or false instead of rethrowing. New Ids come from GetLastId, which scans
 * the table for the highest Id, so Add, AddRange and the insert path of UpdateOrInsert all rely on
 * it. Query methods return Realm results directly, so they stay live views tied to the shared
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using Realms;
using Shared.Data.Interface;

namespace Shared.Data;

public class BaseRepository
{
    private readonly IRealmConnection _realmConnection;
    private Realm _connection;

    private static BaseRepository _instance;

    /// <summary>
    /// Built on first access with a new RealmConnection; the constructor is private, so this
    /// property is the only way to obtain a repository.
    /// </summary>
    public static BaseRepository Instance => _instance ??= new BaseRepository(new RealmConnection());

    private Realm Connection
    {
        get
        {
            // A null _connection makes the ?? yield true, so both the first access and any access
            // after the realm was closed fetch the connection again from _realmConnection.
            if (_connection?.IsClosed ?? true)
                _connection = _realmConnection.Connection;
            return _connection;
        }
    }

    /// <summary>
    /// Guards every use of Connection in this class except AddRangeAsync; a C# lock is reentrant,
    /// so Add can call GetLastId, which locks again on the same thread, without deadlocking.
    /// </summary>
    private readonly object _lock = new object();

    private BaseRepository(IRealmConnection realmConnection)
    {
        _realmConnection = realmConnection;
        // Opens the realm eagerly, so an error from opening it surfaces when Instance is first
        // read.
        _connection = _realmConnection.Connection;
    }

    /// <summary>
    ///  Thêm mới entity
    /// </summary>
    /// <typeparam name="TEntity"> Entity cần thêm mới</typeparam>
    public TEntity Add<TEntity>(TEntity entity) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // GetLastId runs inside the open transaction and returns the current highest
                    // Id; with stored Ids 3, 7 and 5 the new entity gets 8, and on an empty table
                    // it gets 1.
                    entity.Id = GetLastId<TEntity>() + 1;
                    entity.CreateDate = DateTimeOffset.Now;
                    entity.UpdateDate = DateTimeOffset.Now;
                    // Realm's Add returns the now-managed entity; if anything throws before
                    // Commit, disposing the transaction discards the write.
                    var e = Connection.Add(entity);
                    trans.Commit();
                    return e;
                }
            }
        }
        catch (Exception e)
        {
            LogException(nameof(AddRange), e);
            return default;
        }
    }
    /// <summary>
    ///  Thêm mới entity
    /// </summary>
    /// <typeparam name="TModel"> Entity cần thêm mới</typeparam>
    /// <typeparam name="TEntity"> Entity lưu trong base data</typeparam>
    public TEntity Add<TModel, TEntity>(TModel model, Func<TEntity> func)
        where TModel : IRealmEntity where TEntity : RealmObject, IRealmEntity
    {
        if (model == null) return null;
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // func runs inside the write transaction, so it may build or look up realm
                    // objects; its result then gets the next Id and both dates before being added.
                    var entity = func.Invoke();
                    entity.Id = GetLastId<TEntity>() + 1;
                    entity.CreateDate = DateTimeOffset.Now;
                    entity.UpdateDate = entity.CreateDate;
                    var e = Connection.Add(entity);
                    trans.Commit();
                    // The assigned Id and dates are copied back to the caller's model only after
                    // Commit succeeds, so on an exception the model keeps its old values.
                    model.Id = entity.Id;
                    model.CreateDate = entity.CreateDate;
                    model.UpdateDate = entity.CreateDate;
                    return e;
                }
            }
        }
        catch (Exception e)
        {
            LogException(nameof(AddRange), e);
            return default;
        }
    }

    /// <summary>
    /// Unlike Add, keeps the caller's Id instead of computing one and stamps only the two dates; a
    /// duplicate primary key makes Realm's Add throw, which is logged and returns default.
    /// </summary>
    public TEntity AddNotAutoIncrease<TEntity>(TEntity entity) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    entity.CreateDate = DateTimeOffset.Now;
                    entity.UpdateDate = DateTimeOffset.Now;
                    var e = Connection.Add(entity);
                    e.Id = entity.Id;
                    trans.Commit();
                    return e;
                }
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Add), e);
            return default;
        }
    }

    /// <summary>
    /// Thêm mới danh sách entity
    /// </summary>
    public bool AddRange<TEntity>(IEnumerable<TEntity> entities) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // All entities go in one transaction, so an exception on any of them discards
                    // the whole batch and returns false. Each GetLastId call sees entities added
                    // earlier in the loop, so on an empty table three entities receive Ids 1, 2
                    // and 3.
                    foreach (var entity in entities)
                    {
                        entity.Id = GetLastId<TEntity>() + 1;
                        entity.CreateDate = DateTimeOffset.Now;
                        entity.UpdateDate = DateTimeOffset.Now;
                        Connection.Add(entity);
                    }
                    trans.Commit();
                }
                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(AddRange), e);
            return false;
        }
    }

    public void AddRangeAsync<TEntity>(IEnumerable<TEntity> entities) where TEntity : RealmObject, IRealmEntity
    {
        // Runs on a new thread without taking _lock and without setting dates; a Realm belongs to
        // the thread that opened it, so the thread opens its own, and an exception on it is not
        // caught here.
        new Thread(delegate ()
        {
            using (var realm = new RealmConnection().Connection)
            using (var trans = realm.BeginWrite())
            {
                foreach (var entity in entities)
                {
                    // Same highest-Id scan as GetLastId but against this thread's realm; inside
                    // the transaction each query sees the previous additions, so Ids still rise by
                    // one per entity.
                    entity.Id = (realm.All<TEntity>().ToList().OrderByDescending(x => x.Id).FirstOrDefault()?.Id ?? 0) + 1;
                    realm.Add(entity);
                }
                trans.Commit();
            }

        }).Start();

    }

    /// <summary>
    /// Update nếu đã tồn tại hoặc insert nếu chưa có
    /// </summary>
    public TEntity UpdateOrInsert<TEntity>(TEntity entity) where TEntity : RealmObject, IRealmEntity
    {
        // An Id of zero or below marks an entity that was never stored, so it is inserted with a
        // generated Id; any positive Id goes to Update, which upserts by primary key.
        if (entity.Id <= 0)
        {
            return Add(entity);
        }
        return Update(entity);
    }
    /// <summary>
    /// Update nếu đã tồn tại hoặc insert nếu chưa có
    /// </summary>
    public TEntity UpdateOrInsert<TModel, TEntity>(TModel model, Func<TEntity> func) where TModel : IRealmEntity
        where TEntity : RealmObject, IRealmEntity
    {
        if (model == null) return default;
        // Same rule as the single-entity overload, judged on the model's Id; func then builds the
        // entity inside the chosen method's transaction.
        if (model.Id <= 0)
        {
            return Add(model, func);
        }
        return Update(model, func);
    }


    /// <summary>
    /// Update entity
    /// </summary>
    public TEntity Update<TEntity>(TEntity entity) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                TEntity c;
                using (var trans = Connection.BeginWrite())
                {
                    entity.UpdateDate = DateTimeOffset.Now;
                    // Passing true makes Realm overwrite the stored object with the same primary
                    // key, or add it if none exists; only UpdateDate is restamped here.
                    c = Connection.Add(entity, true);
                    trans.Commit();
                }

                return c;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Update), e);
            return default;
        }
    }

    /// <summary>
    /// Update entity
    /// </summary>
    public TEntity Update<TModel, TEntity>(TModel model, Func<TEntity> func) where TModel : IRealmEntity
        where TEntity : RealmObject, IRealmEntity
    {
        if (model == null) return default;
        try
        {
            lock (_lock)
            {
                TEntity c;
                using (var trans = Connection.BeginWrite())
                {
                    var entity = func.Invoke();

                    entity.UpdateDate = DateTimeOffset.Now;
                    c = Connection.Add(entity, true);
                    trans.Commit();
                    // Only Id and UpdateDate are copied back to the model; its CreateDate is left
                    // as it was.
                    model.Id = entity.Id;
                    model.UpdateDate = entity.UpdateDate;
                }

                return c;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Update), e);
            return default;
        }
    }


    /// <summary>
    /// Update entity
    /// </summary>
    public bool Update<TModel, TEntity>(IEnumerable<TModel> models, Func<TModel, TEntity> func)
        where TModel : class, IRealmEntity where TEntity : RealmObject, IRealmEntity
    {
        // Upserts every non-null model in one transaction; null entries are skipped, and an
        // exception from func or Add rolls back all of them and returns false.
        if (models == null) return false;
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    foreach (var model in models)
                    {
                        if (model == null) continue;
                        var entity = func.Invoke(model);

                        entity.UpdateDate = DateTimeOffset.Now;
                        // An entity without a CreateDate takes the model's UpdateDate as its
                        // creation time; the model receives both dates before Commit, so earlier
                        // models keep them even if a later item fails.
                        if (!entity.CreateDate.HasValue)
                        {
                            entity.CreateDate = model.UpdateDate;
                        }
                        model.CreateDate = entity.CreateDate;
                        model.UpdateDate = entity.UpdateDate;
                        Connection.Add(entity, true);
                    }
                    trans.Commit();
                }

                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Update), e);
            return false;
        }
    }

    /// <summary>
    /// Xóa entity theo Id của entity
    /// </summary>
    /// <param name="id">Id của entity</param>
    public bool Delete<TEntity>(int id) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // Find looks up by primary key; a missing Id still commits an empty
                    // transaction and returns true.
                    var entity = Connection.Find<TEntity>(id);
                    if (entity != null)
                    {
                        Connection.Remove(entity);

                    }
                    trans.Commit();
                }

                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Delete), e);
            return false;
        }
    }



    /// <summary>
    /// Xóa entity
    /// </summary>
    public bool Delete<TEntity>(TEntity entity) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            // A null entity returns false before the lock is taken.
            if (entity == null)
                return false;
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    Connection.Remove(entity);
                    trans.Commit();
                }

                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Delete), e);
            return false;
        }
    }

    public bool Delete<TEntity>(Expression<Func<TEntity, bool>> predicate) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // Only the first match is removed, and finding no match still returns true.
                    var entity = Connection.All<TEntity>()?.FirstOrDefault(predicate);
                    if (entity != null)
                    {
                        Connection.Remove(entity);
                    }
                    trans.Commit();
                }

                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Delete), e);
            return false;
        }
    }

    /// <summary>
    /// Delete all entity
    /// </summary>
    public bool DeleteAll<TEntity>() where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // Removes only objects of type TEntity, unlike ClearAll, which removes every
                    // type.
                    Connection.RemoveAll<TEntity>();
                    trans.Commit();
                }
                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(DeleteAll), e);
            return false;
        }
    }

    /// <summary>
    /// Behaves like Delete(TEntity): null returns false, otherwise the object is removed and
    /// committed.
    /// </summary>
    public bool Remove<TEntity>(TEntity entity) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            if (entity == null)
                return false;
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    Connection.Remove(entity);
                    trans.Commit();
                }
                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(Delete), e);
            return false;
        }
    }

    public bool RemoveRange<TEntity>(IEnumerable<TEntity> range) where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            // A null range counts as success; all items are removed in one transaction, so a
            // failure on any of them removes none.
            if (range == null)
                return true;
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    foreach (var entity in range)
                    {
                        Connection.Remove(entity);
                    }
                    trans.Commit();
                }
                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(DeleteAll), e);
            return false;
        }
    }

    public bool ClearAll<TEntity>() where TEntity : RealmObject, IRealmEntity
    {
        try
        {
            lock (_lock)
            {
                using (var trans = Connection.BeginWrite())
                {
                    // RemoveAll with no type argument empties every object type in the realm;
                    // TEntity does not narrow what is removed.
                    Connection.RemoveAll();
                    trans.Commit();
                }
                return true;
            }
        }
        catch (Exception e)
        {
            LogException(nameof(ClearAll), e);
            return false;
        }
    }

    /// <summary>
    /// Check xem có entity tồn tại hay không
    /// </summary>
    public bool Any<TEntity>() where TEntity : RealmObject, IRealmEntity
    {
        lock (_lock)
        {
            // The ?. and == true turn a null result into false instead of an exception.
            return Connection.All<TEntity>()?.Any() == true;
        }
    }

    /// <summary>
    /// Kiểm tra xem có item hay không theo truyền vào predicate
    /// </summary>
    public bool Any<TEntity>(Expression<Func<TEntity, bool>> predicate) where TEntity : RealmObject, IRealmEntity
    {
        lock (_lock)
        {
            return Connection.All<TEntity>()?.Any(predicate) == true;
        }
    }

    /// <summary>
    /// Lấy về Id lớn nhất trong danh sách item của entity
    /// </summary>
    public int GetLastId<TEntity>() where TEntity : RealmObject, IRealmEntity
    {
        lock (_lock)
        {
            // Loads every object into a list and sorts it descending to read the top Id, so cost
            // grows with the table; an empty or null result yields 0.
            var list = Connection.All<TEntity>()?.ToList();
            if (list != null && list.Count > 0)
            {
                return list.OrderByDescending(x => x.Id).First().Id;
            }
            return 0;
        }
    }

    public TEntity GetLastOrDefault<TEntity>() where TEntity : RealmObject, IRealmEntity
    {
        // Returns the last object in the order All enumerates them, which is not necessarily the
        // one with the highest Id; a null from All yields null.
        var list = All<TEntity>(1);
        if (list == null) return null;
        return list.LastOrDefault();
    }

    public IEnumerable<TEntity> All<TEntity>(int retry = 1) where TEntity : RealmObject, IRealmEntity
    {
        lock (_lock)
        {
            // A retry of zero or less becomes one attempt. The loop repeats only while
            // Connection.All returns null, and an exception ends it at once with null. The caller
            // enumerates the live results after the lock is released.
            if (retry <= 0)
                retry = 1;
            IEnumerable<TEntity> list = null;
            for (int i = 0; i < retry; i++)
            {
                try
                {
                    list = Connection.All<TEntity>();

                    if (list != null) break;
                }
                catch (Exception e)
                {
                    LogException("Get All", e);
                    return null;
                }
            }

            return list;
        }
    }

    public IQueryable<TEntity> AllQueryable<TEntity>(int retry = 1) where TEntity : RealmObject, IRealmEntity
    {
        lock (_lock)
        {
            // Same retry rules as All, but the result stays an IQueryable so callers can add
            // further filters that Realm evaluates.
            if (retry <= 0)
                retry = 1;
            IQueryable<TEntity> list = null;
            for (int i = 0; i < retry; i++)
            {
                try
                {
                    list = Connection.All<TEntity>();

                    if (list != null) break;
                }
                catch (Exception e)
                {
                    LogException(nameof(AllQueryable), e);
                    return null;
                }
            }

            return list;
        }
    }

    /// <summary>
    /// Tìm IQueryable<typeparamref name="TEntity"/> theo predicate
    /// </summary>
    public IQueryable<TEntity> Find<TEntity>(Expression<Func<TEntity, bool>> predicate)
        where TEntity : RealmObject, IRealmEntity
    {
        lock (_lock)
        {
            try
            {
                // The predicate is an expression, so Realm evaluates it as part of the query; an
                // exception thrown here is logged and yields null.
                return Connection.All<TEntity>().Where(predicate);
            }
            catch (Exception e)
            {
                LogException("Find All", e);
                return null;
            }
        }
    }

    /// <summary>
    /// Check điều kiện truyền vào và convert kết quả trả về
    /// </summary>
    public TDest FirstOrDefault<TSource, TDest>(Func<TSource, bool> predicate)
        where TSource : RealmObject, IRealmEntity where TDest : IRealmMap<TSource>, new()
    {
        // predicate is a plain delegate, so LINQ to Objects tests the stored objects one by one in
        // memory; a match is converted through ConvertFrom into a new TDest, and no match gives
        // default.
        var entity = All<TSource>()?.FirstOrDefault(predicate);
        if (entity == null) return default;
        var model = new TDest();
        model.ConvertFrom(entity);
        return model;
    }



    private void LogException(string methodName, Exception e)
    {
        // Failures are only written to the console; callers learn of them solely through null,
        // default or false return values.
        Console.WriteLine($"BaseRepository=>{methodName}:{e}");
    }
}
