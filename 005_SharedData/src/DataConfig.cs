/*
 * Holds the schema version that RealmConnection passes to Realm. The singleton starts at the
 * largest listed value, 23; Init overrides it, affecting only connections constructed afterwards,
 * since each reads Version once.
 */
namespace Shared.Data;

public class DataConfig
{
    public ulong Version { get; set; }

    private DataConfig()
    {
        Version = Version20220317;
    }
    public static void Init(ulong version)
    {
        Instance.Version = version;
    }

    private static ulong Version14052020 = 7;
    private static ulong Version22122020 = 7;
    private static ulong Version09062021 = 8;
    private static ulong Version20082021 = 9;
    private static ulong Version16092021 = 12;
    private static ulong Version06102021 = 14;
    private static ulong Version121102021 = 16;
    private static ulong Version20220104 = 19;
    private static ulong Version20220317 = 23;
    public static DataConfig Instance { get; } = new DataConfig();
}
