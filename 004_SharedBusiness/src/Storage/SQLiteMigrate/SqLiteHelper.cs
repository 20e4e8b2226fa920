namespace Shared.Business.Storage.SQLiteMigrate
{
    /// <summary>
    /// Brings older stored data up to the current form at start. The app's store here (the Realm
    /// repository of Shared.Data) has no older form to convert, so there is nothing to migrate.
    /// </summary>
    public static class SqLiteHelper
    {
        public static void Migrate()
        {
        }
    }
}
