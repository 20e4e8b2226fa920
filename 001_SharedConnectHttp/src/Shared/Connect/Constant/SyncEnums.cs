namespace Shared.Connect.Constant
{
    /// <summary>
    /// What the start-up sync tells the app besides its tables: Update = this build is too old
    /// and must be updated from the store; Updating = the service is under maintenance.
    /// </summary>
    public enum CustSyncState : byte
    {
        Normal = 0,
        Update = 1,
        Updating = 2
    }

    /// <summary>Why the start-up sync failed, as reported by SyncError.</summary>
    public enum SyncErrorType : byte
    {
        /// <summary>The sync call itself failed (no reply, bad reply, HTTP error).</summary>
        Http = 0,
        /// <summary>A first sync came back without the tables the app needs.</summary>
        NoData = 1,
        /// <summary>The synced data could not be loaded into the session.</summary>
        LoadData = 2
    }
}
