namespace Shared.Business.Base
{
    /// <summary>
    /// The versions of the Shared.Business library, oldest first. The load screen stores the number
    /// of the last one (SharedCache.LibVersionApp) as the version the app last ran with; add a new
    /// value at the end when the library changes what it keeps on the phone.
    /// </summary>
    public enum BusinessVersion
    {
        V1 = 1,
        V2 = 2,
        V3 = 3
    }
}
