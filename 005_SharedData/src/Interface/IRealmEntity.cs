using System;

namespace Shared.Data.Interface;

/// <summary>
/// A stored record: BaseRepository assigns Id and keeps the two dates.
/// </summary>
public interface IRealmEntity
{
    int Id { get; set; }
    DateTimeOffset? CreateDate { get; set; }
    DateTimeOffset? UpdateDate { get; set; }
}
