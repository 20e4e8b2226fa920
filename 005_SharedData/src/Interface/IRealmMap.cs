namespace Shared.Data.Interface;

/// <summary>
/// A model that fills itself from a stored entity (BaseRepository.FirstOrDefault).
/// </summary>
public interface IRealmMap<TSource>
{
    void ConvertFrom(TSource source);
}
