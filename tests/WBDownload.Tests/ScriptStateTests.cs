/*
 * Tests the option that keeps a script's local state when a newer copy is downloaded. The server's
 * copy arrives, but the local Selected value and the values of [Interface] keys still present on
 * the server are kept. The first test goes through Download Updated and Download Exact with a
 * script.project present. The second test has none and uses Download Updated and then the Download
 * button.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class ScriptStateTests
    {
        [Fact]
        public void PreserveScriptStateKeepsSelectedAndInterfaceThroughDownloadUpdatedAndExact()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "script.project", "[Main]\r\nTitle=P\r\n[Interface]\r\nx=1\r\n",
                    "Apps/s.script", "[Main]\r\nTitle=New\r\nVersion=2.0\r\nSelected=True\r\n[Interface]\r\npCheck=True\r\npText=\"server\"\r\npNew=1\r\n");
                string folder = WebServer.Folder(new[] { p }, 1);
                Directory.CreateDirectory(Path.Combine(folder, "Projects", "Apps"));
                string script = Path.Combine(folder, "Projects", "Apps", "s.script");
                string project = Path.Combine(folder, "Projects", "script.project");
                // The local copy differs from the server in every kind of line: an older Title and
                // Version, other Selected, pCheck and pText values, and a pGone key the server
                // lacks. The server adds pNew.
                File.WriteAllText(script, "[Main]\r\nTitle=Old\r\nVersion=1.0\r\nSelected=False\r\n[Interface]\r\npCheck=False\r\npText=\"mine\"\r\npGone=1\r\n");
                File.WriteAllText(project, "[Main]\r\nTitle=P\r\n[Interface]\r\nx=2\r\n");
                // Title and Version come from the server, and Selected and both [Interface] values
                // come from the local copy. pGone is dropped and pNew added.
                string kept = "[Main]\r\nTitle=New\r\nVersion=2.0\r\nSelected=False\r\n[Interface]\r\npCheck=False\r\npText=\"mine\"\r\npNew=1\r\n";

                using (frmProjects form = Ui.Start(folder))
                {
                    Ui.Find<CheckBox>(form, "chkPreserveState").Checked = true;
                    Ui.Menu(form, "downloadUpdatedToolStripMenuItem_Click", Ui.Tree(form).Nodes[0]);
                    Assert.Equal(kept, File.ReadAllText(script));

                    // Download Exact produces the same file again.
                    Ui.Menu(form, "downloadExactToolStripMenuItem_Click", Ui.Tree(form).Nodes[0]);
                    Assert.Equal(kept, File.ReadAllText(script));
                    // The local script.project keeps its own [Interface] value after both
                    // downloads.
                    Assert.Equal("[Main]\r\nTitle=P\r\n[Interface]\r\nx=2\r\n", File.ReadAllText(project));
                }
            }
        }

        [Fact]
        public void PreserveScriptStateWithoutScriptProjectThroughDownloadUpdatedAndTheDownloadButton()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P", "s.script", "[Main]\r\nTitle=New\r\nVersion=2.0\r\nSelected=True\r\n");
                string folder = WebServer.Folder(new[] { p }, 1);
                string script = Path.Combine(folder, "Projects", "s.script");
                Directory.CreateDirectory(Path.GetDirectoryName(script));
                File.WriteAllText(script, "[Main]\r\nTitle=Old\r\nVersion=1.0\r\nSelected=False\r\n");
                string kept = "[Main]\r\nTitle=New\r\nVersion=2.0\r\nSelected=False\r\n";

                using (frmProjects form = Ui.Start(folder))
                {
                    Ui.Find<CheckBox>(form, "chkPreserveState").Checked = true;
                    using (Ui.Answer())
                        Ui.Menu(form, "downloadUpdatedToolStripMenuItem_Click", Ui.Tree(form).Nodes[0]);
                    Assert.Equal(kept, File.ReadAllText(script));

                    // The old local copy is written back, so the button path starts from the same
                    // state.
                    File.WriteAllText(script, "[Main]\r\nTitle=Old\r\nVersion=1.0\r\nSelected=False\r\n");
                    Ui.Node(form, p + "(P)", "s.script").Checked = true;
                    // Both the file node and the project root are checked before the download
                    // starts.
                    Ui.Tree(form).Nodes[0].Checked = true;
                    using (Ui.Answer())
                    {
                        Ui.Find<Button>(form, "btnDownload").PerformClick();
                        Ui.WaitIdle(form);
                    }
                    Assert.Equal(kept, File.ReadAllText(script));
                }
            }
        }
    }
}
