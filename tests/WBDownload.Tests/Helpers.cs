using System;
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
    /// Serves the files under Root over HTTP on 127.0.0.1, as a project server does.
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
                if (File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    c.Response.ContentLength64 = data.Length;
                    c.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                    c.Response.StatusCode = 404;
                c.Response.Close();
            }
        }

        public void Put(string path, string text)
        {
            string file = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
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
    }

    public static class Ui
    {
        /// <summary>
        /// Starts the main window in folder as Program does, and waits for its first reads.
        /// </summary>
        public static frmProjects Start(string folder)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Environment.CurrentDirectory = folder;
            frmProjects form = new frmProjects();
            WaitIdle(form);
            return form;
        }

        public static TreeView Tree(frmProjects form)
        {
            return (TreeView)form.Controls.Find("tvProjects", true)[0];
        }

        /// <summary>
        /// Pumps messages until the tree is enabled again, that is until the background work ends.
        /// </summary>
        public static void WaitIdle(frmProjects form)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (!Tree(form).Enabled && DateTime.Now < end);
            Application.DoEvents();
        }

        /// <summary>
        /// Runs a menu handler of the form on node, as a right click and a menu item do.
        /// </summary>
        public static void Menu(frmProjects form, string handler, TreeNode node)
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            typeof(frmProjects).GetField("SelectedNode", any).SetValue(form, node);
            typeof(frmProjects).GetMethod(handler, any).Invoke(form, new object[] { form, EventArgs.Empty });
            WaitIdle(form);
        }
    }
}
