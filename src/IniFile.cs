/*
 * Both public methods trim each line, take a bracketed line as a section header and the text
 * before the first '=' as a key. IniWriteValue then rewrites the whole file with one line changed
 * or added, and creates the file if it is missing.
 */
using System.Collections.Generic;
using System.IO;

namespace WBDownload
{
    /// <summary>
    /// Reads and writes the keys of an ini file in managed code. Section and key names match
    /// without regard to case; a missing file, section or key reads as "".
    /// </summary>
    public class IniFile
    {
        public string Path { get; set; }

        public IniFile(string INIPath)
        {
            Path = INIPath;
        }

        private static bool IsSection(string line)
        {
            return line.StartsWith("[") && line.EndsWith("]");
        }

        private static bool IsName(string name, string wanted)
        {
            return string.Compare(name.Trim(), wanted, true) == 0;
        }

        private static bool IsKey(string line, string Key)
        {
            // index > 0 rejects a line with no '=' and one that starts with '=', so an empty key
            // never matches.
            int index = line.IndexOf('=');
            return index > 0 && IsName(line.Substring(0, index), Key);
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            List<string> lines = new List<string>();
            if (File.Exists(Path))
                lines.AddRange(File.ReadAllLines(Path));
            // insert ends just after the last non-empty line of the matching section, or just
            // after its header when that section holds nothing; -1 means no section matched.
            int insert = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (IsSection(line))
                {
                    // Only the first section with a matching name is searched, and the next header
                    // ends it.
                    if (inSection)
                        break;
                    inSection = IsName(line.Substring(1, line.Length - 2), Section);
                    if (inSection)
                        insert = i + 1;
                }
                else if (inSection && IsKey(line, Key))
                {
                    // The whole line is replaced, so any indentation is lost and the key takes the
                    // caller's spelling.
                    lines[i] = Key + "=" + Value;
                    File.WriteAllLines(Path, lines);
                    return;
                }
                else if (inSection && line.Length != 0)
                    insert = i + 1;
            }
            if (insert < 0)
            {
                lines.Add("[" + Section + "]");
                insert = lines.Count;
            }
            // Writing A, y=2 into the lines [A], x=1, blank, [B] gives insert 2, so y=2 lands
            // after x=1 and before the blank line.
            lines.Insert(insert, Key + "=" + Value);
            File.WriteAllLines(Path, lines);
        }

        public string IniReadValue(string Section, string Key)
        {
            if (!File.Exists(Path))
                return "";
            bool inSection = false;
            // Unlike IniWriteValue, this searches every section with the matching name, and the
            // first matching key wins; only the first '=' splits, so a=b=c reads as b=c.
            foreach (string l in File.ReadLines(Path))
            {
                string line = l.Trim();
                if (IsSection(line))
                    inSection = IsName(line.Substring(1, line.Length - 2), Section);
                else if (inSection && IsKey(line, Key))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return "";
        }
    }
}
