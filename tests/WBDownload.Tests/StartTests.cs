/*
 * Tests the form's start. With a prepared folder it reads the selected servers and builds their
 * trees. Without an INI file it downloads one from the catalog address, which Catalog redirects to
 * the test server, or it closes when that download fails.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReadsTheServersAndFillsTheSelectedOnesTree()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "Alpha", "new.txt", "new", "Apps/x.script", "[Main]\r\nTitle=X\r\nVersion=1.0\r\n");
                string b = web.Project("b", "Beta", "b.txt", "b");
                string folder = WebServer.Folder(new[] { a, b }, 1);

                using (frmProjects form = Ui.Start(folder))
                {
                    var nodes = Ui.Tree(form).Nodes;
                    Assert.Equal(2, nodes.Count);
                    Assert.Equal(a + "(Alpha)", nodes[0].Text);
                    // The first server is checked and read, while the second stays unchecked and
                    // unread.
                    Assert.True(nodes[0].Checked);
                    Assert.Equal(new[] { "Apps", "new.txt" }, new[] { nodes[0].Nodes[0].Text, nodes[0].Nodes[1].Text });
                    Assert.True(Ui.Node(form, a + "(Alpha)", "new.txt").Checked);
                    // A script's title comes from the script's own [Main] section.
                    Assert.Equal("X", ((UpdatesFile)Ui.Node(form, a + "(Alpha)", "Apps", "x.script").Tag).Title);
                    Assert.False(nodes[1].Checked);
                    Assert.Empty(nodes[1].Nodes);
                    Assert.True(Directory.Exists(Path.Combine(folder, "Projects")));
                }
            }
        }

        /// <summary>
        /// Hands the catalog's fixed address on to the test's own server.
        /// </summary>
        private sealed class Catalog : IWebRequestCreate
        {
            /// <summary>
            /// Static, so each start in the test can point the catalog at another file. It must be
            /// set before the form shows.
            /// </summary>
            public static string Url;

            /// <summary>
            /// Ignores the requested address and always sends the request to Url.
            /// </summary>
            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateDefault(new Uri(Catalog.Url));
            }
        }

        [Fact]
        public void FirstStartWithoutIniDownloadsWinBuilderIniOrReportsTheFailure()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "Alpha", "new.txt", "new");
                string b = web.Project("b", "Beta", "b.txt", "b");
                // The catalog serves the INI file that Folder writes for both projects.
                web.Put("catalog/winbuilder.ini", File.ReadAllText(Path.Combine(WebServer.Folder(new[] { a, b }, 1), "WinBuilder.ini")));
                // Requests under the catalog prefix are created by Catalog instead of the default
                // creator.
                WebRequest.RegisterPrefix("https://wb.catalog-files.example/", new Catalog());
                // Lets asynchronous work started on this thread resume through the Windows Forms
                // message queue.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

                Catalog.Url = "http://" + web.Host + "/catalog/winbuilder.ini";
                // A fresh, empty working folder has no INI file, so the form takes the first-start
                // path.
                Environment.CurrentDirectory = WebServer.TempFolder();
                using (frmProjects form = new frmProjects())
                {
                    form.Show();
                    using (Ui.Answer())
                        Ui.WaitIdle(form);
                    Assert.Equal(new[] { a + "(Alpha)", b }, new[] { Ui.Tree(form).Nodes[0].Text, Ui.Tree(form).Nodes[1].Text });
                    Assert.Equal("new.txt", Ui.Tree(form).Nodes[0].Nodes[0].Text);
                }

                // This time the catalog address leads to a missing file.
                Catalog.Url = "http://" + web.Host + "/catalog/missing.ini";
                Environment.CurrentDirectory = WebServer.TempFolder();
                using (frmProjects form = new frmProjects())
                using (System.Windows.Forms.Timer answer = Ui.Answer())
                {
                    form.Show();
                    // The failed download ends with the form disposing itself.
                    Ui.Pump(() => form.IsDisposed);
                    Assert.False(answer.Enabled);
                    Assert.True(form.IsDisposed);
                }
            }
        }
    }
}
