/// <summary>
/// Marker class holding two constant version strings, one for Fody and one for Realm.
/// </summary>
internal class ProcessedByFody {
  internal const string FodyVersion = "6.0.0.0";
  internal const string Realm = "4.2.0.0";
}
