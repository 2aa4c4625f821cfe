/*
 * Checks the download paths of the project window against a local HTTP server. Each test serves
 * projects with WebServer.Project and builds a working folder with WebServer.Folder, whose first N
 * servers start selected. It then seeds local files and starts frmProjects there with Ui.Start. It
 * drives the form by its buttons or by menu handlers invoked through reflection, and waits for the
 * tree to be enabled again before it checks the files on disk and the status label. Tests share no
 * state: each one owns its server and temp folders, which are disposed by using.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// Reads a file as the server holds it under Root, so the asserts compare against served
        /// content instead of repeating literals; path is relative to Root, e.g. "p/a.txt".
        /// </summary>
        private static string Served(WebServer web, string path)
        {
            return File.ReadAllText(Path.Combine(web.Root, path));
        }

        [Fact]
        public void DownloadButtonFetchesCheckedFilesOfCheckedServersAndCancelStopsIt()
        {
            using (WebServer web = new WebServer())
            {
                // b.script has a [Main] Title, so it is listed in long form with Version 2.0.
                // big.bin is 8 << 20 = 8,388,608 bytes, sent as 128 chunks of 65,536 bytes with a
                // 10 ms pause after each, so its download lasts over a second and can be cancelled
                // midway.
                string p = web.Project("p", "P", "a.txt", "a", "Apps/b.script", "[Main]\r\nTitle=B\r\nVersion=2.0\r\n",
                    "Apps/same.txt", "same", "Apps/big.bin", new string('x', 8 << 20));
                string q = web.Project("q", "Q", "q.txt", "q");
                string r = web.Project("r", "R", "r.txt", "r");
                // With selected = 2, p and q are selected and r is listed but not selected; the
                // test later expects q.txt fetched and r.txt absent.
                string folder = WebServer.Folder(new[] { p, q, r }, 2);
                string projects = Path.Combine(folder, "Projects");
                Directory.CreateDirectory(Path.Combine(projects, "Apps"));
                // The local b.script is Version 1.0 against the served 2.0, and the local same.txt
                // holds "mine", so any overwrite of it would show.
                File.WriteAllText(Path.Combine(projects, "Apps", "b.script"), "[Main]\r\nTitle=B\r\nVersion=1.0\r\n");
                File.WriteAllText(Path.Combine(projects, "Apps", "same.txt"), "mine");

                using (frmProjects form = Ui.Start(folder))
                {
                    // Unchecking same.txt must keep it out of the download, so "mine" is expected
                    // to survive.
                    Ui.Node(form, p + "(P)", "Apps", "same.txt").Checked = false;
                    Button download = Ui.Find<Button>(form, "btnDownload");
                    ToolStripItem transferred = Ui.Find<StatusStrip>(form, "statusStrip1").Items["lblTransferred"];
                    download.PerformClick();
                    // Waits until lblTransferred shows any text before waiting for the tree to be
                    // enabled again.
                    Ui.Pump(() => transferred.Text.Length != 0);
                    Assert.StartsWith("Downloaded ", transferred.Text);
                    Ui.WaitIdle(form);
                    foreach (string f in new[] { "a.txt", "Apps/b.script", "Apps/big.bin" })
                        Assert.Equal(Served(web, "p/" + f), File.ReadAllText(Path.Combine(projects, f)));
                    Assert.Equal("q", File.ReadAllText(Path.Combine(projects, "q.txt")));
                    Assert.False(File.Exists(Path.Combine(projects, "r.txt")));
                    Assert.Equal("mine", File.ReadAllText(Path.Combine(projects, "Apps", "same.txt")));
                    // Once downloaded, b.script's node is expected to be unchecked.
                    Assert.False(Ui.Node(form, p + "(P)", "Apps", "b.script").Checked);
                    Assert.Equal("Done", Ui.Status(form));

                    // Second phase: big.bin is removed locally and p's root node (the first
                    // server) is checked again, so after Refresh the 8 MiB file is due once more.
                    File.Delete(Path.Combine(projects, "Apps", "big.bin"));
                    Ui.Tree(form).Nodes[0].Checked = true;
                    Ui.Find<Button>(form, "btnRefresh").PerformClick();
                    Ui.WaitIdle(form);
                    download.PerformClick();
                    Ui.Pump(() => transferred.Text.Length != 0);
                    // This second click lands while big.bin is still streaming and acts as cancel.
                    // FileInfo.Length throws for a missing file, so the last assert needs a
                    // partial big.bin left on disk.
                    download.PerformClick();
                    Ui.WaitIdle(form);
                    Assert.Equal("Cancelled", Ui.Status(form));
                    Assert.True(new FileInfo(Path.Combine(projects, "Apps", "big.bin")).Length < 8 << 20);
                }
            }
        }

        [Fact]
        public void DownloadAllUpdatedAndExact()
        {
            using (WebServer web = new WebServer())
            {
                // new.script has Download_Level=3 and no Version; b.script is served as 2.0
                // against a local 1.0; same.script has the same version as the local copy but
                // different content.
                string p = web.Project("p", "P", "a.txt", "a", "Apps/new.script", "[Main]\r\nTitle=N\r\nDownload_Level=3\r\n",
                    "Apps/b.script", "[Main]\r\nTitle=B\r\nVersion=2.0\r\n", "Apps/same.script", "[Main]\r\nTitle=S\r\nVersion=1.0\r\n");
                string folder = WebServer.Folder(new[] { p }, 1);
                string apps = Path.Combine(folder, "Projects", "Apps");
                // stale.txt, Old/old.txt and keep.link exist only locally; the Exact pass is
                // expected to delete the first two and keep keep.link.
                Directory.CreateDirectory(Path.Combine(apps, "Old"));
                File.WriteAllText(Path.Combine(apps, "b.script"), "[Main]\r\nTitle=B\r\nVersion=1.0\r\n");
                File.WriteAllText(Path.Combine(apps, "same.script"), "[Main]\r\nTitle=S\r\nVersion=1.0\r\nmine=1\r\n");
                File.WriteAllText(Path.Combine(apps, "stale.txt"), "stale");
                File.WriteAllText(Path.Combine(apps, "Old", "old.txt"), "old");
                File.WriteAllText(Path.Combine(apps, "keep.link"), "link");

                using (frmProjects form = Ui.Start(folder))
                {
                    TreeNode project = Ui.Tree(form).Nodes[0];
                    // "Updated" on Apps is expected to fetch only b.script, whose local version is
                    // lower, and to leave new.script and a.txt (outside Apps) absent.
                    Ui.Menu(form, "downloadUpdatedToolStripMenuItem_Click", Ui.Node(form, project.Text, "Apps"));
                    Assert.Equal(Served(web, "p/Apps/b.script"), File.ReadAllText(Path.Combine(apps, "b.script")));
                    Assert.False(File.Exists(Path.Combine(apps, "new.script")));
                    Assert.False(File.Exists(Path.Combine(folder, "Projects", "a.txt")));

                    // "All" on the project fetches everything, including same.script despite its
                    // equal version, which replaces its local extra line.
                    Ui.Menu(form, "downloadAllToolStripMenuItem_Click", project);
                    Assert.Equal(Served(web, "p/Apps/new.script"), File.ReadAllText(Path.Combine(apps, "new.script")));
                    Assert.Equal(Served(web, "p/Apps/same.script"), File.ReadAllText(Path.Combine(apps, "same.script")));
                    Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "Projects", "a.txt")));

                    // "Exact" is expected to leave Apps with the served files plus keep.link, and
                    // to remove the unlisted Old folder.
                    Ui.Menu(form, "downloadExactToolStripMenuItem_Click", project);
                    Assert.Equal(new[] { "b.script", "keep.link", "new.script", "same.script" },
                        Directory.GetFiles(apps).Select(Path.GetFileName).OrderBy(n => n));
                    Assert.False(Directory.Exists(Path.Combine(apps, "Old")));

                    File.WriteAllText(Path.Combine(apps, "stale.txt"), "stale");
                    project.Checked = true;
                    // Runs Download directly on the test thread at Project level: the
                    // BackgroundWorker is never started, so Start returns only when done.
                    // stale.txt, written again, is expected gone, and a.txt is kept.
                    new Download(Ui.Tree(form).Nodes, Download.DownloadMode.Exact, Download.LevelType.Project)
                        .Start(new BackgroundWorker { WorkerReportsProgress = true }, new DoWorkEventArgs(null));
                    Assert.False(File.Exists(Path.Combine(apps, "stale.txt")));
                    Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "Projects", "a.txt")));
                }
            }
        }

        [Fact]
        public void AMissingOrAlteredFileIsReportedAndNotKept()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "a.txt", "a", "b.txt", "b");
                // a.txt stays listed in updates.ini but is deleted from the server, which answers
                // 404. b.txt is replaced with "altered", so it no longer matches its listed MD5
                // and size.
                File.Delete(Path.Combine(web.Root, "p", "a.txt"));
                web.Put("p/b.txt", "altered");
                string folder = WebServer.Folder(new[] { p }, 1);

                using (frmProjects form = Ui.Start(folder))
                {
                    Ui.Menu(form, "downloadToolStripMenuItem_Click", Ui.Node(form, p + "(P)", "a.txt"));
                    // Only the start of the message is fixed; the error text after "a.txt, " is
                    // not checked.
                    Assert.StartsWith("Download failed P: a.txt, ", Ui.Status(form));
                    Ui.Menu(form, "downloadToolStripMenuItem_Click", Ui.Node(form, p + "(P)", "b.txt"));
                    // The altered file is reported as not the listed one, and no local copy of it
                    // may remain.
                    Assert.Equal("Download failed P: b.txt is not the file listed", Ui.Status(form));
                    Assert.False(File.Exists(Path.Combine(folder, "Projects", "b.txt")));
                }
            }
        }

        [Fact]
        public void DownloadAsWritesToTheChosenFolderOrName()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "a.txt", "a", "Apps/b.txt", "b", "Apps/Tools/c.txt", "c");
                string folder = WebServer.Folder(new[] { p }, 1);
                string chosen = WebServer.TempFolder();
                Directory.CreateDirectory(Path.Combine(folder, "Projects", "Apps"));
                // The local b.txt already holds the served content "b", so the "updated" variant
                // is expected to skip it.
                File.WriteAllText(Path.Combine(folder, "Projects", "Apps", "b.txt"), "b");

                using (frmProjects form = Ui.Start(folder))
                {
                    TreeNode apps = Ui.Node(form, p + "(P)", "Apps");
                    // Ui.Answer arms a timer that fills the next dialog with this path and presses
                    // OK. It must be armed before Menu, because the handler blocks inside the
                    // dialog.
                    Ui.Answer(chosen + "/updated");
                    Ui.Menu(form, "downloadUpdatedAsToolStripMenuItem_Click", apps);
                    // Only Tools appears: b.txt is current locally, and c.txt has no local copy.
                    Assert.Equal(new[] { "Tools" }, Directory.GetFileSystemEntries(Path.Combine(chosen, "updated")).Select(Path.GetFileName));
                    Assert.Equal("c", File.ReadAllText(Path.Combine(chosen, "updated", "Tools", "c.txt")));

                    Ui.Answer(chosen + "/all");
                    Ui.Menu(form, "downloadAllAsToolStripMenuItem_Click", apps);
                    Assert.Equal("b", File.ReadAllText(Path.Combine(chosen, "all", "b.txt")));
                    Assert.Equal("c", File.ReadAllText(Path.Combine(chosen, "all", "Tools", "c.txt")));

                    // On a file node the answer is a full file name, so a.txt is written as
                    // renamed.txt and the Projects folder still has no a.txt.
                    Ui.Answer(chosen + "/renamed.txt");
                    Ui.Menu(form, "downloadAsToolStripMenuItem_Click", Ui.Node(form, p + "(P)", "a.txt"));
                    Assert.Equal("a", File.ReadAllText(Path.Combine(chosen, "renamed.txt")));
                    Assert.False(File.Exists(Path.Combine(folder, "Projects", "a.txt")));

                    // A plain download afterwards goes to the working folder's Projects.
                    Ui.Menu(form, "downloadToolStripMenuItem_Click", Ui.Node(form, p + "(P)", "a.txt"));
                    Assert.Equal("a", File.ReadAllText(Path.Combine(folder, "Projects", "a.txt")));
                }
            }
        }
    }
}
