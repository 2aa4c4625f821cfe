/*
 * Checks the editing actions of the tree: adding local scripts and files to a served project,
 * creating and deleting folders and files, setting a web site path and setting a local folder.
 * Each action runs its menu handler on a chosen node through Ui.Menu, with its dialog answered by
 * Ui.Answer. The results are then read back from node Tags (UpdatesFile, UpdatesFolder), from the
 * order of child nodes, and from the generated updates.ini. The last test starts the form twice in
 * one folder to check that a setting comes back at the next start.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class EditTests
    {
        /// <summary>
        /// Texts of a node's direct children in tree order, so the asserts check both content and
        /// order.
        /// </summary>
        private static string[] Names(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        [Fact]
        public void AddNewScriptsNewFilesAndSelectedFiles()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "Apps/a.txt", "a");
                string folder = WebServer.Folder(new[] { p }, 1);
                string apps = Path.Combine(folder, "Projects", "Apps");
                // These exist only locally: n.script with a [Main] Title, Version and
                // Download_Level, n.txt, and d.txt two folders down.
                Directory.CreateDirectory(Path.Combine(apps, "Sub", "Deep"));
                File.WriteAllText(Path.Combine(apps, "n.script"), "[Main]\r\nTitle=New\r\nVersion=0.5\r\nDownload_Level=1\r\n");
                File.WriteAllText(Path.Combine(apps, "n.txt"), "n");
                File.WriteAllText(Path.Combine(apps, "Sub", "Deep", "d.txt"), "deep");

                using (frmProjects form = Ui.Start(folder))
                {
                    TreeNode node = Ui.Node(form, p + "(P)", "Apps");
                    // Adding d.txt is expected to create the Sub and Deep nodes and list it by its
                    // forward-slash path from the project root, its GetMD5 hash and size 4L, the
                    // four bytes of "deep".
                    Ui.Answer(Path.Combine(apps, "Sub", "Deep", "d.txt"));
                    Ui.Menu(form, "addSelectedFilesToolStripMenuItem_Click", node);
                    UpdatesFile d = (UpdatesFile)Ui.Node(form, p + "(P)", "Apps", "Sub", "Deep", "d.txt").Tag;
                    Assert.Equal(new object[] { "Apps/Sub/Deep/d.txt", frmProjects.GetMD5(Path.Combine(apps, "Sub", "Deep", "d.txt")), 4L },
                        new object[] { d.Path, d.MD5, d.FileSize });

                    // Only n.script is added here, ordered after Sub and a.txt, with Version,
                    // Title and Download_Level taken from its [Main]; n.txt comes in with the next
                    // action.
                    Ui.Menu(form, "addNewScriptsToolStripMenuItem_Click", node);
                    Assert.Equal(new[] { "Sub", "a.txt", "n.script" }, Names(node));
                    UpdatesFile n = (UpdatesFile)Ui.Node(form, p + "(P)", "Apps", "n.script").Tag;
                    Assert.Equal(new object[] { "Apps/n.script", "0.5", "New", 1 }, new object[] { n.Path, n.Version, n.Title, n.DownLoadLevel });

                    Ui.Menu(form, "addNewFilesToolStripMenuItem_Click", node);
                    Assert.Equal(new[] { "Sub", "a.txt", "n.script", "n.txt" }, Names(node));
                }
            }
        }

        [Fact]
        public void CreateFolderDeleteFolderAndFileAndSetWebSitePathShowInGeneratedUpdatesIni()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "a.txt", "a", "b.txt", "b", "Apps/c.txt", "c");
                // Nothing is put under /empty on the server, so that node offers an empty place to
                // create folders in.
                string folder = WebServer.Folder(new[] { p, web.Host + "/empty" }, 1);

                using (frmProjects form = Ui.Start(folder))
                {
                    TreeNode empty = Ui.Node(form, web.Host + "/empty");
                    // The answer is a full local path two levels below Projects, and both New and
                    // Deep are expected as UpdatesFolder nodes.
                    Ui.Answer(Path.Combine(folder, "Projects", "New", "Deep"));
                    Ui.Menu(form, "createFolderToolStripMenuItem_Click", empty);
                    Assert.IsType<UpdatesFolder>(Ui.Node(form, empty.Text, "New", "Deep").Tag);

                    TreeNode project = Ui.Node(form, p + "(P)");
                    Ui.Answer("mirror/a-2.txt");
                    Ui.Menu(form, "setWebSitePathToolStripMenuItem_Click", Ui.Node(form, project.Text, "a.txt"));
                    Assert.Equal("http://" + p + "/mirror/a-2.txt", Ui.Find<TextBox>(form, "txtPath").Text);
                    Ui.Menu(form, "deleteFolderToolStripMenuItem_Click", Ui.Node(form, project.Text, "Apps"));
                    // The same delete handler removes a file node, so only a.txt remains under the
                    // project.
                    Ui.Menu(form, "deleteFolderToolStripMenuItem_Click", Ui.Node(form, project.Text, "b.txt"));
                    Assert.Equal(new[] { "a.txt" }, Names(project));

                    // The generated updates.ini is expected to keep the changed web path and to
                    // drop the deleted file and folder.
                    Ui.Menu(form, "generateUpdatesiniToolStripMenuItem_Click", project);
                    string written = File.ReadAllText(Path.Combine(folder, "Projects", "updates.ini"));
                    Assert.Contains("a.txt=mirror/a-2.txt,", written);
                    Assert.DoesNotContain("b.txt", written);
                    Assert.DoesNotContain("Apps", written);
                }
            }
        }

        [Fact]
        public void SetLocalFolderNameTakesTheDownloadsAndComesBackAtTheNextStart()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "Apps/a.txt", "a");
                string folder = WebServer.Folder(new[] { p }, 1);
                string local = Path.Combine(folder, "Projects", "Mine");
                Directory.CreateDirectory(local);

                using (frmProjects form = Ui.Start(folder))
                {
                    Ui.Answer(local);
                    // Points Apps at Projects/Mine, so "All" is expected to write a.txt there and
                    // never create Projects/Apps.
                    Ui.Menu(form, "setLocalFolderNameToolStripMenuItem_Click", Ui.Node(form, p + "(P)", "Apps"));
                    Ui.Menu(form, "downloadAllToolStripMenuItem_Click", Ui.Node(form, p + "(P)"));
                    Assert.Equal("a", File.ReadAllText(Path.Combine(local, "a.txt")));
                    Assert.False(Directory.Exists(Path.Combine(folder, "Projects", "Apps")));
                }
                // The file is removed between the two starts, so the second form finds it missing.
                File.Delete(Path.Combine(local, "a.txt"));
                using (frmProjects form = Ui.Start(folder))
                {
                    // On restart, LocalFolder is expected to be "Mine" again and the missing a.txt
                    // checked, so btnDownload writes it back into Mine.
                    Assert.Equal("Mine", ((UpdatesFolder)Ui.Node(form, p + "(P)", "Apps").Tag).LocalFolder);
                    Assert.True(Ui.Node(form, p + "(P)", "Apps", "a.txt").Checked);
                    Ui.Find<Button>(form, "btnDownload").PerformClick();
                    Ui.WaitIdle(form);
                    Assert.Equal("a", File.ReadAllText(Path.Combine(local, "a.txt")));
                }
            }
        }
    }
}
