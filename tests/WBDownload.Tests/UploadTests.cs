/*
 * Tests FTP upload from a project built from local files, against an FTP server run with Python's
 * pyftpdlib on a free local port. FTP properties are stored per site in the settings provider, so
 * after each test the class deletes the settings file and clears the cached document. The second
 * test starts from cleared settings. It checks that the upload entry is disabled and the upload
 * cancelled until properties are set.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class UploadTests : IDisposable
    {
        /// <summary>
        /// Reaches private members of the form and the settings provider, whether instance or
        /// static.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

        /// <summary>
        /// The FTP properties set here leave the settings: the other tests' servers are named
        /// "127.0.0.1:port", which is no XML name once an ftp element exists.
        /// </summary>
        public void Dispose()
        {
            File.Delete(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "WBDownload.settings"));
            // Clearing the cache keeps the provider from serving the FTP entries from memory after
            // the file is gone.
            typeof(PortableSettingsProvider).GetField("m_SettingsXML", Any).SetValue(null, null);
        }

        /// <summary>
        /// A project that is not served: its tree is made from the local files by Add New Files.
        /// </summary>
        private static frmProjects StartLocalProject(string site, out string projects)
        {
            // site becomes the settings key for the FTP properties, and demo becomes the folder
            // under the remote folder.
            string folder = WebServer.Folder(new[] { site + "/demo" }, 0);
            projects = Path.Combine(folder, "Projects");
            Directory.CreateDirectory(Path.Combine(projects, "Apps", "Tools"));
            File.WriteAllText(Path.Combine(projects, "readme.txt"), "readme");
            File.WriteAllText(Path.Combine(projects, "Apps", "a.txt"), "a");
            // A 300000-byte file checks that a larger upload arrives whole.
            File.WriteAllText(Path.Combine(projects, "Apps", "Tools", "t.txt"), new string('t', 300000));
            frmProjects form = Ui.Start(folder);
            // Add New Files fills the tree from these files, since nothing is served.
            Ui.Menu(form, "addNewFilesToolStripMenuItem_Click", Ui.Tree(form).Nodes[0]);
            return form;
        }

        [Fact]
        public void SetFtpPropertiesThenUploadUpdatesIniFolderAndFileReachTheServer()
        {
            // Binding port 0 lets the system pick a free port, which is then released for the FTP
            // server.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string root = WebServer.TempFolder();
            // The user gets write rights with -w, and the temporary root as home.
            Process ftp = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + port + " -u wb -P secret -w -d " + root) { UseShellExecute = false, RedirectStandardError = true });
            try
            {
                // Waits until the server accepts TCP connections.
                Ui.Pump(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } });
                string projects;
                using (frmProjects form = StartLocalProject("uploads", out projects))
                {
                    TreeNode project = Ui.Tree(form).Nodes[0];
                    // Site, remote folder, user and password for the FTP properties prompts.
                    Ui.Answer("127.0.0.1:" + port, "/pub", "wb", "secret");
                    Ui.Menu(form, "setFTPPropertiesToolStripMenuItem_Click", project);
                    Assert.True(Upload.ArePropertiesSet(project));
                    // The password is stored under the site name.
                    Assert.Equal("secret", PortableSettingsProvider.Provider().GetFTPProperties("uploads", false).Password);

                    Ui.Menu(form, "generateUpdatesiniToolStripMenuItem_Click", project);
                    Ui.Menu(form, "uploadUpdatesiniToolStripMenuItem_Click", project);
                    // The uploaded index lands under the remote folder plus the project name.
                    Assert.Equal(File.ReadAllText(Path.Combine(projects, "updates.ini")), File.ReadAllText(Path.Combine(root, "pub", "demo", "updates.ini")));

                    ToolStripItem transferred = Ui.Find<StatusStrip>(form, "statusStrip1").Items["lblTransferred"];
                    string progress = "";
                    // Collects every text the transfer label shows, since the label changes during
                    // the upload.
                    transferred.TextChanged += delegate { progress += transferred.Text; };
                    Ui.Menu(form, "uploadFolderToolStripMenuItem_Click", Ui.Node(form, project.Text, "Apps"));
                    Assert.Contains("Uploaded ", progress);
                    Assert.Equal("a", File.ReadAllText(Path.Combine(root, "pub", "demo", "Apps", "a.txt")));
                    Assert.Equal(300000, new FileInfo(Path.Combine(root, "pub", "demo", "Apps", "Tools", "t.txt")).Length);
                    // Only the chosen folder is sent, with its subfolders, so readme.txt at the
                    // project top isn't.
                    Assert.False(File.Exists(Path.Combine(root, "pub", "demo", "readme.txt")));

                    // the server refuses a file where a folder of that name is: the upload says so
                    Directory.CreateDirectory(Path.Combine(root, "pub", "demo", "readme.txt"));
                    using (System.Windows.Forms.Timer answer = Ui.Answer())
                    {
                        Ui.Menu(form, "uploadFileToolStripMenuItem_Click", Ui.Node(form, project.Text, "readme.txt"));
                        Assert.False(answer.Enabled);
                    }
                    // With the blocking folder gone, the same upload succeeds.
                    Directory.Delete(Path.Combine(root, "pub", "demo", "readme.txt"));

                    Ui.Menu(form, "uploadFileToolStripMenuItem_Click", Ui.Node(form, project.Text, "readme.txt"));
                    Assert.Equal("readme", File.ReadAllText(Path.Combine(root, "pub", "demo", "readme.txt")));
                    // Opening with no sharing fails if any handle to the local file is still open,
                    // so this confirms the upload released it.
                    File.Open(Path.Combine(projects, "readme.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
                }
            }
            finally
            {
                // Stops the FTP server even when an assertion fails.
                ftp.Kill();
            }
        }

        [Fact]
        public void FreshSettingsTakeFtpPropertiesAndWithoutThemUploadIsCancelled()
        {
            // Starts from cleared cached settings, so the site fresh has no FTP properties.
            typeof(PortableSettingsProvider).GetField("m_SettingsXML", Any).SetValue(null, null);
            string projects;
            using (frmProjects form = StartLocalProject("fresh", out projects))
            {
                TreeNode project = Ui.Tree(form).Nodes[0];
                // Sets the node the context menu acts on and runs its Opening handler directly,
                // which enables or disables the entries.
                typeof(frmProjects).GetField("SelectedNode", Any).SetValue(form, project);
                typeof(frmProjects).GetMethod("ctxProject_Opening", Any).Invoke(form, new object[] { form, new CancelEventArgs() });
                Assert.False(((ToolStripMenuItem)typeof(frmProjects).GetField("uploadUpdatesiniToolStripMenuItem", Any).GetValue(form)).Enabled);
                // When run anyway, the upload reports Cancelled because no properties exist.
                Ui.Menu(form, "uploadUpdatesiniToolStripMenuItem_Click", project);
                Assert.Equal("Cancelled", Ui.Status(form));

                // An empty remote folder is accepted, and afterwards only the site is checked.
                Ui.Answer("ftp.example", "", "me", "pw");
                Ui.Menu(form, "setFTPPropertiesToolStripMenuItem_Click", project);
                Assert.Equal("ftp.example", PortableSettingsProvider.Provider().GetFTPProperties("fresh", false).FtpWebsite);
                typeof(frmProjects).GetMethod("ctxProject_Opening", Any).Invoke(form, new object[] { form, new CancelEventArgs() });
                // With properties set, the upload entry is enabled.
                Assert.True(((ToolStripMenuItem)typeof(frmProjects).GetField("uploadUpdatesiniToolStripMenuItem", Any).GetValue(form)).Enabled);
            }
        }
    }
}
