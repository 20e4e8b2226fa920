/*
 * A persisted address record keyed by Id, holding a name, coordinates, formatted text, a type code
 * and a use count; BaseRepository fills Id, CreateDate and UpdateDate through IRealmEntity.
 */
using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Data.RealmEntity;

public class AddressHistoryRealm : RealmObject, IRealmEntity
{
    [PrimaryKey]
    public int Id { get; set; }
    public DateTimeOffset? CreateDate { get; set; }
    public DateTimeOffset? UpdateDate { get; set; }
    public string AddressName { get; set; }
    public float AddressLatitude { get; set; }
    public float AddressLongitude { get; set; }
    public string FormatAddress { get; set; }
    public int AddressType { get; set; }
    /// <summary>
    /// Nothing here changes it; callers are responsible for keeping it current.
    /// </summary>
    public int UsedCount { get; set; }

    /// <summary>
    /// Realm needs a public parameterless constructor to create objects it reads back from storage.
    /// </summary>
    public AddressHistoryRealm() { }
}
