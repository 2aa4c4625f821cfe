/*
 * Checks a round trip: a served project is downloaded and updates.ini and index.html are generated
 * from its tree. The generated updates.ini is then served under a second path and loaded as a new
 * node. Dump must give the same string for both trees, which compares every node's text, icon and
 * file fields at once.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class GenerateTests
    {
        /// <summary>
        /// Serialises the subtree recursively. Each child becomes its text and image index, then
        /// all listed fields of an UpdatesFile tag joined by "|", then its own children, all inside
        /// one pair of parentheses.
        /// </summary>
        private static string Dump(TreeNode node)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TreeNode n in node.Nodes)
            {
                UpdatesFile f = n.Tag as UpdatesFile;
                sb.Append(n.Text + "(" + n.ImageIndex);
                if (f != null)
                    sb.Append(string.Join("|", f.Path, f.MD5, f.Version, f.Title, f.Description, f.Author, f.Contact, f.FileSize, f.DownLoadLevel, f.Certificate));
                sb.Append(Dump(n) + ")");
            }
            return sb.ToString();
        }

        [Fact]
        public void GeneratedUpdatesIniReadsBackIntoTheSameTreeAndIndexListsTheFiles()
        {
            using (WebServer web = new WebServer())
            {
                // The empty 0.txt checks that a size of zero survives the round trip; b.script is
                // listed in long form.
                string p = web.Project("p", "Demo", "a.txt", "a", "Apps/b.script", "[Main]\r\nTitle=B\r\nVersion=1.0\r\nDownload_Level=1\r\n",
                    "Apps/Tools/0.txt", "", "Apps/Tools/c.txt", "c");
                // The served title of b.script becomes "My#$stitle#$c#$p#$q". The later asserts
                // read it back as "My title,%\"" and show it in index.html as "My title,%&quot;",
                // so the generated file must keep the encoded form.
                web.Put("p/updates.ini", File.ReadAllText(Path.Combine(web.Root, "p", "updates.ini")).Replace(",B,Desc,", ",My#$stitle#$c#$p#$q,Desc,"));
                string folder = WebServer.Folder(new[] { p, web.Host + "/g" }, 1);

                using (frmProjects form = Ui.Start(folder))
                {
                    TreeNode project = Ui.Node(form, p + "(Demo)");
                    Ui.Menu(form, "downloadAllToolStripMenuItem_Click", project);
                    Ui.Menu(form, "generateUpdatesiniToolStripMenuItem_Click", project);
                    string written = File.ReadAllText(Path.Combine(folder, "Projects", "updates.ini"));
                    // The MD5 is recomputed from the downloaded copy and matches, because "All"
                    // fetched the file unchanged.
                    Assert.Contains("b.script=Apps/b.script," + frmProjects.GetMD5(Path.Combine(folder, "Projects", "Apps", "b.script")) +
                        ",1.0,My#$stitle#$c#$p#$q,Desc,Me,me@x,#", written);
                    string index = File.ReadAllText(Path.Combine(folder, "Projects", "index.html"));
                    Assert.Contains("<title>Demo</title>", index);
                    Assert.Contains("write_script(\"http://" + p + "/Apps/b.script\", \"My title,%&quot;\", \"1.0\"", index);
                    Assert.Contains("write_dir(\"http://" + p + "/Apps/Tools\", \"Tools\");", index);

                    // The generated file is served under /g; checking that node loads it, and
                    // WaitIdle waits for the load to finish.
                    web.Put("g/updates.ini", written);
                    TreeNode again = Ui.Node(form, web.Host + "/g");
                    again.Checked = true;
                    Ui.WaitIdle(form);
                    Assert.Equal("Demo", ((UpdatesInfo)again.Tag).Title);
                    Assert.Equal("My title,%\"", ((UpdatesFile)Ui.Node(form, again.Text, "Apps", "b.script").Tag).Title);
                    Assert.Equal(Dump(project), Dump(again));
                    Assert.Equal(0, ((UpdatesFile)Ui.Node(form, again.Text, "Apps", "Tools", "0.txt").Tag).FileSize);
                }
            }
        }
    }
}
