/*
 * Adds servers through the form's prompt, removes one project and saves the server list. It then
 * starts again from the saved INI file to see the list come back.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class ServerTests
    {
        [Fact]
        public void AddNewServerRemoveProjectAndSaveWinBuilderIniForTheNextStart()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "A", "a.txt", "a");
                string b = web.Project("b", "B", "b.txt", "b");
                string c = web.Project("c", "C", "c.txt", "c");
                string folder = WebServer.Folder(new[] { a, b }, 1);

                using (frmProjects form = Ui.Start(folder))
                {
                    // An empty answer adds no server.
                    Ui.Answer("");
                    Ui.Menu(form, "addNewServerToolStripMenuItem_Click", null);
                    Ui.Answer(a.ToUpper());
                    Ui.Menu(form, "addNewServerToolStripMenuItem_Click", null);
                    // a's address in upper case doesn't add a second root.
                    Assert.Equal(2, Ui.Tree(form).Nodes.Count);
                    Ui.Answer(c);
                    Ui.Menu(form, "addNewServerToolStripMenuItem_Click", null);
                    TreeNode added = Ui.Node(form, c + "(C)");
                    // A newly added server is checked and read at once.
                    Assert.True(added.Checked);
                    Assert.Equal("c.txt", added.Nodes[0].Text);

                    Ui.Menu(form, "removeProjectToolStripMenuItem_Click", Ui.Node(form, a + "(A)"));
                    Ui.Menu(form, "saveWinbuilderiniToolStripMenuItem_Click", null);
                    // The saved list keeps the tree order and names only c as selected.
                    Assert.Equal(new[] { "[Main]", "WebServer=" + b + "," + c, "WebServer_Selected=" + c },
                        File.ReadAllLines(Path.Combine(folder, "WinBuilder.ini")));
                }
                using (frmProjects form = Ui.Start(folder))
                {
                    // Only c is read at this start, so b shows no title.
                    Assert.Equal(new[] { b, c + "(C)" }, Ui.Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
            }
        }
    }
}
