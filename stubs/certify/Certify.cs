// Stand-in for certify.exe, the outside program that frmProjects.RunCertify starts to certify
// scripts; the real one cannot be had. It takes the arguments RunCertify gives: one file path, or
// /P:<mask> /D:<folder> for every matching file in the folder and its subfolders; /X removes the
// Certification line from [Main], otherwise Certification=<checksum> is written there (with /3 as
// Certification=3:<checksum>); /Q is quiet. The checksum is the one the pscCert stand-in checks:
// 32-bit FNV-1a over the file's lines, each without its line end, leaving out lines whose key
// starts with "Certification", as 8 upper-case hex digits. Every other line stays as it was.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Certify
{
    internal static class Program
    {
        // Latin-1 maps each byte to one char, so the checksum is taken over the file's bytes.
        private static readonly Encoding Bytes = Encoding.GetEncoding(28591);

        private static bool IsCertification(string line)
        {
            return line.TrimStart(' ', '\t').StartsWith("Certification", StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsMainCertification(string line)
        {
            int index = line.IndexOf('=');
            return index > 0 && string.Compare(line.Substring(0, index).Trim(), "Certification", true) == 0;
        }

        private static string Checksum(List<string> lines)
        {
            uint hash = 2166136261;
            foreach (string line in lines)
            {
                if (IsCertification(line))
                    continue;
                foreach (char c in line.TrimEnd('\r'))
                {
                    hash ^= (byte)c;
                    hash *= 16777619;
                }
            }
            return hash.ToString("X8");
        }

        private static void Certify(string file, bool remove, bool three)
        {
            List<string> lines = new List<string>(File.ReadAllText(file, Bytes).Split('\n'));
            string end = lines[0].EndsWith("\r") ? "\r" : "";
            int main = -1;
            bool inMain = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    inMain = string.Compare(line, "[Main]", true) == 0;
                    if (inMain && main < 0)
                        main = i;
                }
                else if (inMain && IsMainCertification(line))
                    lines.RemoveAt(i--);
            }
            if (!remove)
            {
                if (main < 0)
                {
                    lines.Insert(0, "[Main]" + end);
                    main = 0;
                }
                lines.Insert(main + 1, "Certification=" + (three ? "3:" : "") + Checksum(lines) + end);
            }
            File.WriteAllText(file, string.Join("\n", lines), Bytes);
        }

        private static int Main(string[] args)
        {
            bool remove = false, three = false, quiet = false;
            string mask = null, folder = null;
            List<string> files = new List<string>();
            foreach (string arg in args)
            {
                string a = arg.ToUpperInvariant();
                if (a == "/X")
                    remove = true;
                else if (a == "/3")
                    three = true;
                else if (a == "/Q")
                    quiet = true;
                else if (a.StartsWith("/P:"))
                    mask = arg.Substring(3);
                else if (a.StartsWith("/D:"))
                    folder = arg.Substring(3).Trim('"');
                else
                    files.Add(arg);
            }
            if (folder != null)
                files.AddRange(Directory.GetFiles(folder.Replace('\\', Path.DirectorySeparatorChar), mask ?? "*", SearchOption.AllDirectories));
            foreach (string file in files)
            {
                Certify(file.Replace('\\', Path.DirectorySeparatorChar), remove, three);
                if (!quiet)
                    Console.WriteLine((remove ? "Removed: " : "Certified: ") + file);
            }
            return 0;
        }
    }
}
