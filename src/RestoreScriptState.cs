using System;
using System.Collections.Generic;
using System.IO;

namespace RestoreScriptState
{
    /// <summary>
    /// Puts the state that SaveScriptState wrote back into the file each value came from, where
    /// the new file still has that key; a key the new version dropped is not brought back.
    /// </summary>
    public class RestoreScriptState
    {
        public event EventHandler<SaveScriptState.ProgressEventHandler> Progress;

        // The saved state names its files, so the folders are not needed to restore.
        public RestoreScriptState(string[] dirs)
        {
        }

        public void RestoreState(StreamReader sr)
        {
            string path = null;
            Dictionary<string, string> values = null;
            while (true)
            {
                string line = sr.ReadLine();
                if (line == null || (line.StartsWith("[") && line.EndsWith("]")))
                {
                    if (path != null)
                        Restore(path, values);
                    if (line == null)
                        return;
                    path = line.Substring(1, line.Length - 2);
                    values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                }
                else if (line.IndexOf('=') > 0)
                    values[line.Substring(0, line.IndexOf('='))] = SaveScriptState.SaveScriptState.Value(line);
            }
        }

        private void Restore(string path, Dictionary<string, string> values)
        {
            if (!File.Exists(path))
                return;
            string[] lines = SaveScriptState.SaveScriptState.ReadLines(path);
            SaveScriptState.SaveScriptState.ForEachStateLine(lines, false, delegate(string section, string key, int i)
            {
                string value;
                if (values.TryGetValue(section + "\\" + key, out value))
                    lines[i] = lines[i].Substring(0, lines[i].IndexOf('=') + 1) + value + (lines[i].EndsWith("\r") ? "\r" : "");
            });
            File.WriteAllText(path, string.Join("\n", lines), SaveScriptState.SaveScriptState.FileEncoding);
            if (Progress != null)
                Progress(this, new SaveScriptState.ProgressEventHandler(Path.GetFileName(path)));
        }
    }
}
