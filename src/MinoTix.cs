/*
 * Adds, detects and removes a one-gauge window for the add-on in the simulator's panel.cfg, and
 * stores a registration value under the current user's registry key. Every panel method builds its
 * path from Variables.FSXpath, so Init or another setter of that field must run before them. The
 * panel is read whole in Latin-1 and split with each line's end kept, so removing the same lines
 * that were added writes back the original bytes. FindEntries is shared by the verify and remove
 * steps, and write failures from IO or access are caught in WritePanel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace GalbeRa
{
    public static class MinoTix
    {
        const string WindowTitle = "MinoTix NGX Reboot";

        /// <summary>
        /// Becomes the gauge00 line of the added window; VerifyEntriesMinoTix looks for its
        /// MinoTixNGXRB! part.
        /// </summary>
        const string GaugeEntry = "..\\MinoTix2010\\Versions\\PMDG737NGXRB\\Gauges\\MinoTixNGXRB!MinoTixNGXRB, 0,0,1,1";

        const string RegistrationKey = "Software\\MinoTix2010\\PMDG737NGXRB";

        // One byte, one character: the panel is written back byte for byte, whatever its code page
        static readonly Encoding PanelEncoding = Encoding.GetEncoding("iso-8859-1");

        public static void Init()
        {
            // Trimming the separator lets each GetDirectoryName climb one real folder: without it,
            // a trailing backslash would use up one of the three steps. For example,
            // C:\Sim\MinoTix2010\Versions\PMDG737NGXRB\ gives C:\Sim.
            Variables.StartupPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            Variables.FSXpath = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(Variables.StartupPath)));
        }

        private static string PanelPath()
        {
            return Variables.FSXpath + "\\SimObjects\\Airplanes\\PMDG 737-800NGX\\panel\\panel.cfg";
        }

        // The panel's lines, each with its own line end, so that writing them back keeps the file as it was
        private static List<string> ReadPanel()
        {
            // With no panel, verify and legacy checks return false, and AddEntriesMinoTix finds no
            // titles section, so nothing is written.
            if (!File.Exists(PanelPath()))
            {
                return new List<string>();
            }
            // Splitting after each \n keeps \n or \r\n on its line; text ending in \n leaves a
            // final empty element, which concatenation restores unchanged.
            return Regex.Split(File.ReadAllText(PanelPath(), PanelEncoding), "(?<=\n)").ToList();
        }

        private static void WritePanel(IEnumerable<string> lines)
        {
            try
            {
                // A failed write returns normally; VerifyEntriesMinoTix is how a caller can see
                // whether the entries are there.
                File.WriteAllText(PanelPath(), string.Concat(lines), PanelEncoding);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        // The indexes of the lines that AddEntriesMinoTix writes: the title line and the window's section, up to the next section
        private static List<int> FindEntries(List<string> lines)
        {
            List<int> entries = new List<int>();
            List<string> windows = new List<string>();
            for (int i = 0; i < lines.Count; i++)
            {
                // A title line like Window02=MinoTix NGX Reboot yields the group Window02, stored
                // lowercased so it compares with section names in any case.
                Match title = Regex.Match(lines[i], "^\\s*(Window\\d+)\\s*=\\s*" + WindowTitle + "\\s*$", RegexOptions.IgnoreCase);
                if (title.Success)
                {
                    entries.Add(i);
                    windows.Add(title.Groups[1].Value.ToLower());
                }
            }

            bool inWindow = false;
            for (int i = 0; i < lines.Count; i++)
            {
                Match section = Regex.Match(lines[i], "^\\s*\\[(.*)\\]");
                if (section.Success)
                {
                    // Every section header resets the flag, so the collected lines run from the
                    // window's header through its blank line up to the next header.
                    inWindow = windows.Contains(section.Groups[1].Value.Trim().ToLower());
                }
                if (inWindow)
                {
                    entries.Add(i);
                }
            }
            return entries;
        }

        public static bool VerifyEntriesMinoTix()
        {
            List<string> lines = ReadPanel();
            // Only a gauge line inside the found window counts; a line starting //gauge00 fails
            // the ^\s*gauge test.
            return FindEntries(lines).Any(i => Regex.IsMatch(lines[i], "^\\s*gauge\\d+\\s*=.*\\bMinoTixNGXRB!", RegexOptions.IgnoreCase));
        }

        public static bool CheckLegacy()
        {
            // This scans the whole file; MinoTixNGXRB! does not match because the pattern needs !
            // straight after NGX.
            return ReadPanel().Any(line => Regex.IsMatch(line, "^\\s*gauge\\d+\\s*=.*\\bMinoTixNGX!", RegexOptions.IgnoreCase));
        }

        public static void AddEntriesMinoTix()
        {
            List<string> lines = ReadPanel();
            int titles = lines.FindIndex(line => Regex.IsMatch(line, "^\\s*\\[Window Titles\\]", RegexOptions.IgnoreCase));
            if (titles < 0)
            {
                return;
            }

            // Numbers come from both [WindowNN] headers and WindowNN= title lines, and the lowest
            // unused one is taken: with 0 and 1 in use, number becomes 2 and the window Window02.
            List<int> used = lines.Select(line => Regex.Match(line, "^\\s*\\[?Window(\\d+)\\s*[\\]=]", RegexOptions.IgnoreCase)).Where(m => m.Success).Select(m => int.Parse(m.Groups[1].Value)).ToList();
            int number = 0;
            while (used.Contains(number))
            {
                number++;
            }

            string window = "Window" + number.ToString("00");
            // New lines copy the line end of the [Window Titles] header, so the file keeps one
            // style.
            string newLine = lines[titles].EndsWith("\r\n") ? "\r\n" : "\n";
            // The title goes in below the header before the section block is inserted above it,
            // since that insertion shifts the header and its index would no longer hold.
            lines.Insert(titles + 1, window + "=" + WindowTitle + newLine);
            lines.InsertRange(titles, new string[] { "[" + window + "]" + newLine, "size_mm=1,1" + newLine, "visible=1" + newLine, "gauge00=" + GaugeEntry + newLine, newLine });
            WritePanel(lines);
        }

        public static void RemoveEntriesMinoTix()
        {
            List<string> lines = ReadPanel();
            List<int> entries = FindEntries(lines);
            if (entries.Count > 0)
            {
                // Index-based filtering drops exactly the lines FindEntries returned, blank line
                // included, which undoes AddEntriesMinoTix.
                WritePanel(lines.Where((line, i) => !entries.Contains(i)));
            }
        }

        public static bool GetRegistration()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistrationKey))
            {
                // Any stored value counts as registered; its content is not checked.
                return key != null && key.GetValue("Registration") != null;
            }
        }

        public static bool Register(string lastName)
        {
            try
            {
                // CreateSubKey opens the key or creates it; access, security or IO failures return
                // false.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistrationKey))
                {
                    key.SetValue("Registration", lastName);
                }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (SecurityException)
            {
                return false;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
