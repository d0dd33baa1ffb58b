using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace UtilModel
{
    /// <summary>
    /// Reads a plain ini file: [section] lines, key=value lines (values trimmed), ';' comments.
    /// Sections and keys are matched without regard to case; keys keep their order in the file.
    /// </summary>
    public class IniFile
    {
        public IniFile()
        {
            FileName = "";
        }

        public IniFile(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; set; }

        /// <summary>The value of key in section, or sDefault when the file, section or key is missing.</summary>
        public string ReadString(string section, string key, string sDefault)
        {
            foreach (KeyValuePair<string, string> pair in Read(section))
            {
                if (string.Compare(pair.Key, key, true) == 0)
                    return pair.Value;
            }
            return sDefault;
        }

        /// <summary>Fills keys with the keys of section, in file order.</summary>
        public void ReadSection(string section, StringCollection keys)
        {
            keys.Clear();
            foreach (KeyValuePair<string, string> pair in Read(section))
                keys.Add(pair.Key);
        }

        List<KeyValuePair<string, string>> Read(string section)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            if (!File.Exists(FileName)) return pairs;
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(FileName))
            {
                string line = raw.Trim();
                if (line.StartsWith("["))
                {
                    inSection = string.Compare(line.Trim('[', ']').Trim(), section, true) == 0;
                    continue;
                }
                int iPos = line.IndexOf('=');
                if (inSection && iPos > 0 && !line.StartsWith(";"))
                    pairs.Add(new KeyValuePair<string, string>(line.Substring(0, iPos).Trim(), line.Substring(iPos + 1).Trim()));
            }
            return pairs;
        }
    }
}
