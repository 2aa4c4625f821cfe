using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WBDownload;

namespace WBDownload.Tests
{
    /// <summary>
    /// Serves the files under Root over HTTP on 127.0.0.1, as a project server does. Large files
    /// go out in pieces with a pause, so that a download can be cancelled on the way.
    /// </summary>
    public sealed class WebServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string Root { get; private set; }
        public string Host { get; private set; }

        public WebServer()
        {
            Root = TempFolder();
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Host = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add("http://" + Host + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); }
                catch (Exception) { return; }
                string file = Path.Combine(Root, Uri.UnescapeDataString(c.Request.Url.AbsolutePath).TrimStart('/'));
                try
                {
                    if (File.Exists(file))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        c.Response.ContentLength64 = data.Length;
                        for (int i = 0; i < data.Length; i += 65536)
                        {
                            c.Response.OutputStream.Write(data, i, Math.Min(65536, data.Length - i));
                            if (data.Length > 65536)
                                Thread.Sleep(10);
                        }
                    }
                    else
                        c.Response.StatusCode = 404;
                    c.Response.Close();
                }
                catch (Exception) { }
            }
        }

        public void Put(string path, string text)
        {
            string file = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        /// <summary>
        /// Serves a project under name: each (path, content) pair of files, and an updates.ini that
        /// lists them; a file whose [Main] has a Title in the long form (Version, Download_Level,
        /// Certification from [Main]), the others in the short form.
        /// </summary>
        public string Project(string name, string title, params string[] files)
        {
            SortedDictionary<string, List<string>> sections = new SortedDictionary<string, List<string>>();
            sections[""] = new List<string>();
            for (int i = 0; i < files.Length; i += 2)
            {
                string[] parts = files[i].Split('/');
                string file = Path.Combine(Root, name, files[i]);
                Put(Path.Combine(name, files[i]), files[i + 1]);
                for (int j = 1; j < parts.Length; j++)
                {
                    string folder = string.Join("\\", parts, 0, j);
                    List<string> parent = sections[string.Join("\\", parts, 0, j - 1)];
                    if (!parent.Contains(folder + "=folder"))
                        parent.Add(folder + "=folder");
                    if (!sections.ContainsKey(folder))
                        sections[folder] = new List<string>();
                }
                IniFile ini = new IniFile(file);
                string line = parts[parts.Length - 1] + "=" + files[i] + "," + frmProjects.GetMD5(file) + ",";
                string size = "S" + new FileInfo(file).Length;
                string level = ini.IniReadValue("Main", "Download_Level");
                if (ini.IniReadValue("Main", "Title").Length == 0)
                    line += size;
                else
                    line += ini.IniReadValue("Main", "Version") + "," + ini.IniReadValue("Main", "Title") + ",Desc,Me,me@x," + size + "," +
                        (level.Length == 0 ? "2" : level) + "," + ini.IniReadValue("Main", "Certification");
                sections[string.Join("\\", parts, 0, parts.Length - 1)].Add(line);
            }
            string updates = "[info]\r\nTitle=" + title + "\r\nVersion=1.0\r\n";
            foreach (KeyValuePair<string, List<string>> s in sections)
                updates += "[Updates" + (s.Key.Length == 0 ? "" : "\\" + s.Key) + "]\r\n" + string.Join("\r\n", s.Value) + "\r\n";
            Put(Path.Combine(name, "updates.ini"), updates);
            return Host + "/" + name;
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "wbd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// A working folder whose WinBuilder.ini names the servers, the first ones selected.
        /// </summary>
        public static string Folder(string[] servers, int selected)
        {
            string folder = TempFolder();
            File.WriteAllText(Path.Combine(folder, "WinBuilder.ini"), "[Main]\r\nWebServer=" + string.Join(",", servers) +
                "\r\nWebServer_Selected=" + string.Join(",", servers, 0, selected) + "\r\n");
            return folder;
        }
    }

    public static class Ui
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Starts the main window in folder as Program does, and waits for its first reads.
        /// </summary>
        public static frmProjects Start(string folder)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Environment.CurrentDirectory = folder;
            frmProjects form = new frmProjects();
            form.Show();
            WaitIdle(form);
            return form;
        }

        public static T Find<T>(frmProjects form, string name) where T : class
        {
            return (object)form.Controls.Find(name, true)[0] as T;
        }

        public static TreeView Tree(frmProjects form)
        {
            return Find<TreeView>(form, "tvProjects");
        }

        public static string Status(frmProjects form)
        {
            return Find<StatusStrip>(form, "statusStrip1").Items["lblStatus"].Text;
        }

        /// <summary>
        /// Pumps messages until the tree is enabled again, that is until the background work ends.
        /// </summary>
        public static void WaitIdle(frmProjects form)
        {
            Pump(() => Tree(form).Enabled);
        }

        public static void Pump(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (!done() && DateTime.Now < end);
            Application.DoEvents();
        }

        /// <summary>
        /// Runs a menu handler of the form on node, as a right click and a menu item do.
        /// </summary>
        public static void Menu(frmProjects form, string handler, TreeNode node)
        {
            typeof(frmProjects).GetField("SelectedNode", Any).SetValue(form, node);
            typeof(frmProjects).GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });
            WaitIdle(form);
        }

        /// <summary>
        /// Answers the next dialog and presses its OK: texts go into the editable text boxes in
        /// turn, or become the file name or folder of Mono's file and folder dialogs. Disposing the
        /// timer stops waiting for a dialog.
        /// </summary>
        public static System.Windows.Forms.Timer Answer(params string[] texts)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is frmProjects)
                        continue;
                    timer.Stop();
                    int next = 0;
                    Button ok = null;
                    foreach (Control c in Controls(f))
                    {
                        if (c is TextBox && !((TextBox)c).ReadOnly && next < texts.Length)
                            c.Text = texts[next++];
                        else if (c is ComboBox && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                            c.Text = texts[0];
                        else if (c.GetType().Name == "FolderBrowserTreeView")
                            ((FolderBrowserDialog)c.GetType().GetField("parentDialog", Any).GetValue(c)).SelectedPath = texts[0];
                        else if (c is Button && (c.Text == "OK" || c.Text == "Save" || c.Text == "Open"))
                            ok = (Button)c;
                    }
                    ok.PerformClick();
                    return;
                }
            };
            timer.Start();
            return timer;
        }

        private static List<Control> Controls(Control parent)
        {
            List<Control> all = new List<Control>();
            foreach (Control c in parent.Controls)
            {
                all.Add(c);
                all.AddRange(Controls(c));
            }
            return all;
        }

        /// <summary>
        /// The node at a path of node texts below the tree's root nodes.
        /// </summary>
        public static TreeNode Node(frmProjects form, params string[] texts)
        {
            TreeNodeCollection nodes = Tree(form).Nodes;
            TreeNode found = null;
            foreach (string text in texts)
            {
                found = null;
                foreach (TreeNode n in nodes)
                    if (n.Text == text)
                        found = n;
                nodes = found.Nodes;
            }
            return found;
        }
    }
}
