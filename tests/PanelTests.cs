/*
 * Checks the panel edits on a copy of the sample panel.cfg inside a fresh temporary folder set as
 * FSXpath. Add followed by remove must restore the file byte for byte, and verification must need
 * the gauge line inside the window. The older gauge is looked for anywhere in the file, and a
 * missing panel must stay missing after an add.
 */
using System;
using System.IO;
using Xunit;

namespace GalbeRa.Tests
{
    // Each test works on a copy of stubs/sim's panel.cfg, with FSXpath pointed at a folder of its own
    public class PanelTests : IDisposable
    {
        string panel;

        public PanelTests()
        {
            // A random folder per test keeps runs from touching each other's panel.
            Variables.FSXpath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string folder = Path.Combine(Variables.FSXpath, "SimObjects", "Airplanes", "PMDG 737-800NGX", "panel");
            Directory.CreateDirectory(folder);
            panel = Path.Combine(folder, "panel.cfg");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubs", "sim", "SimObjects", "Airplanes", "PMDG 737-800NGX", "panel", "panel.cfg"), panel);
        }

        public void Dispose()
        {
            // Recursive delete removes the whole copied tree.
            Directory.Delete(Variables.FSXpath, true);
        }

        // As the toggle and -addMinoTixEntries do it: remove, add and verify; then the toggle's remove
        [Fact]
        public void AddThenRemoveGivesBackThePanel()
        {
            byte[] before = File.ReadAllBytes(panel);

            // Removing first, as the toggle does, must leave the sample unchanged before the add.
            MinoTix.RemoveEntriesMinoTix();
            MinoTix.AddEntriesMinoTix();
            Assert.True(MinoTix.VerifyEntriesMinoTix());
            // The sample already uses windows 0 and 1, so the lowest free number is 2.
            Assert.Contains("Window02=MinoTix NGX Reboot", File.ReadAllText(panel));

            MinoTix.RemoveEntriesMinoTix();
            Assert.False(MinoTix.VerifyEntriesMinoTix());
            // Equality holds because the panel is split keeping line ends and written back in
            // Latin-1.
            Assert.Equal(before, File.ReadAllBytes(panel));
        }

        [Fact]
        public void VerifyNeedsTheGaugeInTheWindow()
        {
            MinoTix.AddEntriesMinoTix();
            // Commenting out the gauge line leaves the window but fails the gauge pattern.
            File.WriteAllText(panel, File.ReadAllText(panel).Replace("gauge00=..\\MinoTix2010", "//gauge00=..\\MinoTix2010"));

            Assert.False(MinoTix.VerifyEntriesMinoTix());
        }

        [Fact]
        public void LegacyGaugeIsDetected()
        {
            MinoTix.AddEntriesMinoTix();
            Assert.False(MinoTix.CheckLegacy());

            // An appended window carrying the older gauge name is what CheckLegacy looks for.
            File.AppendAllText(panel, "\n[Window09]\ngauge00=MinoTixNGX!MinoTixNGX, 0,0,1,1\n");
            Assert.True(MinoTix.CheckLegacy());
        }

        [Fact]
        public void AddOnAMissingPanelWritesNothing()
        {
            File.Delete(panel);

            MinoTix.AddEntriesMinoTix();
            Assert.False(MinoTix.VerifyEntriesMinoTix());
            // The missing panel gives no titles section, so nothing is created.
            Assert.False(File.Exists(panel));
        }
    }
}
