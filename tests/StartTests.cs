/*
 * Checks that Init finds GalbeRa.exe's folder and puts the simulator three levels above it.
 * Parallel runs are disabled because tests share the static Variables fields.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalbeRa.Tests
{
    public class StartTests
    {
        [Fact]
        public void InitPutsTheSimulatorThreeLevelsAboveTheProgram()
        {
            MinoTix.Init();

            Assert.True(File.Exists(Path.Combine(Variables.StartupPath, "GalbeRa.exe")));
            // GetFullPath resolves the .. steps so the two paths compare as text.
            Assert.Equal(Path.GetFullPath(Path.Combine(Variables.StartupPath, "..", "..", "..")), Variables.FSXpath);
        }
    }
}
