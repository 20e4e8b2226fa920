namespace Shared.Connect.Http
{
    /// <summary>Outcome of a past trip in the history.</summary>
    public enum HistoryStatus
    {
        None = 0,
        Completed = 1,
        CustomerCancelled = 2,
        DriverCancelled = 3,
        NoCar = 4
    }
}
