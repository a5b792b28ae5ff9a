using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

// The stand-in engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameFolder
{
    // The game's Resources/ are read from the source tree, wherever the tests are built.
    [ModuleInitializer]
    internal static void Find()
    {
        UnityEngine.Host.DataPath = typeof(GameFolder).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "GameFolder").Value;
    }
}
