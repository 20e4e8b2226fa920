namespace Shared.Connect.Model
{
    /// <summary>
    /// One API call as kept in NetStore's log: where it went, what was sent and what came back.
    /// </summary>
    public class ApiLogModel
    {
        public string Url { get; set; }
        public string Key { get; set; }
        public string RequestJson { get; set; }
        public string ResponseJson { get; set; }

        public override string ToString() => $"{Url}{Key}\n{RequestJson}\n{ResponseJson}";
    }
}
