/*
 * Opens a Realm with DataConfig's schema version, caching it on first access; Destroy disposes it,
 * deletes the realm's files and clears the cache so the next access opens afresh.
 */
using Realms;
using Shared.Data.Interface;

namespace Shared.Data;

public class RealmConnection : IRealmConnection
{
    private readonly RealmConfiguration _config;
    private Realm _instance;
    public RealmConnection()
    {
        _config = new RealmConfiguration()
        {
            SchemaVersion = DataConfig.Instance.Version
        };
    }

    public  Realm Connection => _instance ??= Realm.GetInstance(_config);

    public void Destroy()
    {

        using var connection = Connection;
        connection.Dispose();
        if (connection.IsClosed)
        {
            Realm.DeleteRealm(_config);
            _instance = null;
        }
    }

}
