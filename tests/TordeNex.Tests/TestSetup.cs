using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TordeNex.Tests;

/// <summary>The phone's files folder for this test run: a fresh folder under the temp dir.</summary>
internal static class TestSetup
{
    public static readonly string FilesDir = Path.Combine(Path.GetTempPath(), "tordenex-tests-" + Guid.NewGuid().ToString("N"));

    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(FilesDir);
        Environment.SetEnvironmentVariable("APP_FILES_DIR", FilesDir);
    }
}
