// Stand-in for the program's Ini.IniFile class, which is not in this repository: just the constructor and
// IniWriteValue that the window calls, handing on to the ini-parser-netstandard package.
using System.Text;
using IniParser;
using IniParser.Model;

namespace Ini
{
    public class IniFile
    {
        string path;

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        // Sets the key in the section, adding either when missing, and keeps the rest of the file
        public void IniWriteValue(string Section, string Key, string Value)
        {
            FileIniDataParser parser = new FileIniDataParser();
            Encoding encoding = Encoding.GetEncoding("iso-8859-1");
            IniData data = parser.ReadFile(path, encoding);
            data.Sections.AddSection(Section);
            data[Section][Key] = Value;
            parser.WriteFile(path, data, encoding);
        }
    }
}
