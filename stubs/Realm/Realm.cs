// Stand-in for the Realm database (package Realm, not served here): only the members that
// Shared.Data calls. Objects of each type are kept in memory, keyed by their [PrimaryKey], and
// written to one JSON file on every commit, so they outlive a restart of the app.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Realms;

[AttributeUsage(AttributeTargets.Property)]
public class PrimaryKeyAttribute : Attribute
{
}

public abstract class RealmObject
{
}

public class RealmConfiguration
{
    /// <summary>The app's files folder: APP_FILES_DIR when set, else files/ beside the program.</summary>
    public static string DefaultFolder =>
        Environment.GetEnvironmentVariable("APP_FILES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "files");

    public RealmConfiguration(string databasePath = null)
    {
        DatabasePath = Path.GetFullPath(databasePath ?? Path.Combine(DefaultFolder, "default.realm"));
    }

    public string DatabasePath { get; }

    /// <summary>
    /// This stub only stores the value, while the real Realm compares it with the file's schema
    /// version and needs a migration when they differ.
    /// </summary>
    public ulong SchemaVersion { get; set; }
}

public class Transaction : IDisposable
{
    private readonly Realm _realm;
    private bool _done;

    internal Transaction(Realm realm) => _realm = realm;

    public void Commit()
    {
        _realm.EndWrite(true);
        _done = true;
    }

    /// <summary>Disposing without Commit rolls every change of the transaction back.</summary>
    public void Dispose()
    {
        if (_done) return;
        _done = true;
        _realm.EndWrite(false);
    }
}

public class Realm : IDisposable
{
    private static readonly JsonSerializerSettings JsonSettings = new() { NullValueHandling = NullValueHandling.Ignore };

    private readonly RealmConfiguration _config;
    private readonly JObject _file;
    private readonly Dictionary<Type, IList> _tables = new();
    private List<(IList table, object[] rows, Dictionary<object, string> values)> _snapshot;

    private Realm(RealmConfiguration config)
    {
        _config = config;
        _file = File.Exists(config.DatabasePath) ? JObject.Parse(File.ReadAllText(config.DatabasePath)) : new JObject();
    }

    public bool IsClosed { get; private set; }

    public bool IsInTransaction => _snapshot != null;

    /// <summary>Opens the file as it was last committed.</summary>
    public static Realm GetInstance(RealmConfiguration config) => new Realm(config);

    public static bool DeleteRealm(RealmConfiguration config)
    {
        if (!File.Exists(config.DatabasePath)) return false;
        File.Delete(config.DatabasePath);
        return true;
    }

    public Transaction BeginWrite()
    {
        CheckOpen();
        if (IsInTransaction) throw new InvalidOperationException("The realm is already in a write transaction");
        _snapshot = _tables.Values.Select(t => (t, t.Cast<object>().ToArray(),
            t.Cast<object>().ToDictionary(o => o, o => JsonConvert.SerializeObject(o, JsonSettings)))).ToList();
        return new Transaction(this);
    }

    internal void EndWrite(bool commit)
    {
        if (!commit)
        {
            foreach (var (table, rows, values) in _snapshot)
            {
                table.Clear();
                foreach (var row in rows)
                {
                    JsonConvert.PopulateObject(values[row], row, JsonSettings);
                    table.Add(row);
                }
            }
            foreach (var table in _tables.Values.Where(t => _snapshot.All(s => s.table != t)))
                table.Clear();
        }
        _snapshot = null;
        if (commit) Save();
    }

    public T Add<T>(T obj, bool update = false) where T : RealmObject
    {
        CheckWrite();
        var table = Table<T>();
        var key = KeyOf(typeof(T));
        var stored = key == null ? null : table.FirstOrDefault(o => Equals(key.GetValue(o), key.GetValue(obj)));
        if (stored == null || ReferenceEquals(stored, obj))
        {
            if (stored == null) table.Add(obj);
            return obj;
        }
        // This stub throws InvalidOperationException for a duplicate key, where Realm throws
        // RealmDuplicatePrimaryKeyValueException.
        if (!update) throw new InvalidOperationException($"An object of type {typeof(T).Name} with key {key.GetValue(obj)} already exists");
        foreach (var p in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite))
            p.SetValue(stored, p.GetValue(obj));
        return stored;
    }

    public T Find<T>(long? primaryKey) where T : RealmObject
    {
        var key = KeyOf(typeof(T)) ?? throw new InvalidOperationException($"{typeof(T).Name} has no primary key");
        return Table<T>().FirstOrDefault(o => Convert.ToInt64(key.GetValue(o)) == primaryKey);
    }

    public T Find<T>(string primaryKey) where T : RealmObject
    {
        var key = KeyOf(typeof(T)) ?? throw new InvalidOperationException($"{typeof(T).Name} has no primary key");
        return Table<T>().FirstOrDefault(o => Equals(key.GetValue(o), primaryKey));
    }

    public void Remove(RealmObject obj)
    {
        CheckWrite();
        var table = TableOf(obj.GetType());
        var key = KeyOf(obj.GetType());
        // Realm removes only objects it manages, but this stub also removes a stored object whose
        // primary key equals that of obj.
        var stored = table.Cast<object>().FirstOrDefault(o => ReferenceEquals(o, obj))
            ?? table.Cast<object>().FirstOrDefault(o => key != null && Equals(key.GetValue(o), key.GetValue(obj)))
            ?? throw new InvalidOperationException("The object is not stored in this realm");
        table.Remove(stored);
    }

    public void RemoveAll<T>() where T : RealmObject
    {
        CheckWrite();
        Table<T>().Clear();
    }

    public void RemoveAll()
    {
        CheckWrite();
        foreach (var type in _file.Properties().Select(p => Type.GetType(p.Name)).Where(t => t != null))
            TableOf(type);
        foreach (var table in _tables.Values)
            table.Clear();
    }

    /// <summary>Live: the query reads the table when it is enumerated.</summary>
    public IQueryable<T> All<T>() where T : RealmObject
    {
        CheckOpen();
        return Table<T>().AsQueryable();
    }

    public void Dispose()
    {
        if (IsClosed) return;
        if (IsInTransaction) EndWrite(false);
        IsClosed = true;
    }

    private List<T> Table<T>() => (List<T>)TableOf(typeof(T));

    private IList TableOf(Type type)
    {
        if (_tables.TryGetValue(type, out var table)) return table;
        var listType = typeof(List<>).MakeGenericType(type);
        table = (IList)(_file[Name(type)]?.ToObject(listType) ?? Activator.CreateInstance(listType));
        _tables[type] = table;
        return table;
    }

    private void Save()
    {
        foreach (var (type, table) in _tables)
            _file[Name(type)] = JArray.FromObject(table, JsonSerializer.Create(JsonSettings));
        Directory.CreateDirectory(Path.GetDirectoryName(_config.DatabasePath));
        File.WriteAllText(_config.DatabasePath, _file.ToString(Formatting.None));
    }

    private static string Name(Type type) => type.AssemblyQualifiedName;

    private static PropertyInfo KeyOf(Type type) =>
        type.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);

    private void CheckOpen()
    {
        if (IsClosed) throw new ObjectDisposedException(nameof(Realm), "The realm is closed");
    }

    private void CheckWrite()
    {
        CheckOpen();
        // This stub throws InvalidOperationException here, where Realm throws
        // RealmInvalidTransactionException for a write outside a transaction.
        if (!IsInTransaction) throw new InvalidOperationException("Cannot modify a realm outside a write transaction");
    }
}
