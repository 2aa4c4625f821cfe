using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SaveScriptState
{
    public class ProgressEventHandler : EventArgs
    {
        public ProgressEventHandler(string scriptName)
        {
            ScriptName = scriptName;
        }

        public string ScriptName { get; private set; }
    }

    /// <summary>
    /// Saves what a user set in scripts: the Selected value of [Main] and the lines of
    /// [Interface] (script.project: only [Interface]). Each file is written as a "[path]" line
    /// followed by "section\key=value" lines, which RestoreScriptState reads back.
    /// </summary>
    public class SaveScriptState
    {
        // Latin-1 maps each byte to one char, so a file is read and written back byte for byte.
        internal static readonly Encoding FileEncoding = Encoding.GetEncoding(28591);

        private string[] Dirs { get; set; }

        public event EventHandler<ProgressEventHandler> Progress;

        public SaveScriptState(string[] dirs)
        {
            Dirs = dirs;
        }

        internal static string[] ReadLines(string path)
        {
            return File.ReadAllText(path, FileEncoding).Split('\n');
        }

        internal static string Value(string line)
        {
            return line.Substring(line.IndexOf('=') + 1).TrimEnd('\r');
        }

        /// <summary>
        /// Calls found(section, key, index) for each line that holds state.
        /// </summary>
        internal static void ForEachStateLine(string[] lines, bool isProject, Action<string, string, int> found)
        {
            string section = "";
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                int index = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2).Trim().ToLower();
                else if (index > 0 && (section == "interface" ||
                    (section == "main" && !isProject && string.Compare(line.Substring(0, index).Trim(), "Selected", true) == 0)))
                    found(section, line.Substring(0, index).Trim(), i);
            }
        }

        public void SaveState(StreamWriter sw)
        {
            foreach (string dir in Dirs)
            {
                if (!Directory.Exists(dir))
                    continue;
                foreach (string file in Directory.GetFiles(dir, "*.script", SearchOption.AllDirectories))
                    SaveState(file, new Dictionary<string, int>(), sw, false);
                foreach (string file in Directory.GetFiles(dir, "script.project", SearchOption.AllDirectories))
                    SaveState(file, new Dictionary<string, int>(), sw, true);
            }
        }

        /// <summary>
        /// Writes the state of one file; tableRecords counts the values saved per section.
        /// </summary>
        public void SaveState(string path, Dictionary<string, int> tableRecords, StreamWriter sw, bool isProject)
        {
            string[] lines = ReadLines(path);
            sw.WriteLine("[" + path + "]");
            ForEachStateLine(lines, isProject, delegate(string section, string key, int i)
            {
                sw.WriteLine(section + "\\" + key + "=" + Value(lines[i]));
                int count;
                tableRecords.TryGetValue(section, out count);
                tableRecords[section] = count + 1;
            });
            if (Progress != null)
                Progress(this, new ProgressEventHandler(Path.GetFileName(path)));
        }
    }
}
