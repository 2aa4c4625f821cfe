/*
 * Tests links through the project form against a local test web server. A file or folder of one
 * project is set as source and linked into another project, and the tests check the tree,
 * persistence at the next start, removal, refresh and download. StartWithLinks builds a set of
 * three links that three of the tests start from. Tree turns a subtree into one string, so a whole
 * tree is compared in a single assertion.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class LinkTests
    {
        /// <summary>
        /// Lists the children sorted by ordinal text, so capitals come first, marks nodes tagged
        /// with an UpdatesLink by '@' and nests non-empty folders in parentheses. For example, Deep
        /// holding a linked a.txt and its own x.txt gives "Deep(a.txt@ x.txt)". In the expected
        /// strings only linked files carry '@', and folders made by a link don't.
        /// </summary>
        private static string Tree(TreeNode node)
        {
            return string.Join(" ", node.Nodes.Cast<TreeNode>().OrderBy(n => n.Text, System.StringComparer.Ordinal).Select(n => n.Text + (n.Tag is UpdatesLink ? "@" : "") + (n.Nodes.Count == 0 ? "" : "(" + Tree(n) + ")")));
        }

        /// <summary>
        /// Links A's folder Apps into B's Docs/Deep, A's file Lib/f.txt into Docs, and A's folder
        /// Lib into Docs as a child folder. The out values return the root texts and the working
        /// folder to the test.
        /// </summary>
        private static frmProjects StartWithLinks(WebServer web, out string a, out string b, out string folder)
        {
            // A read project's root node shows the returned value followed by its title in
            // parentheses, so these strings find the roots.
            a = web.Project("a", "A", "Apps/a.txt", "a", "Apps/Sub/s.txt", "s", "Lib/f.txt", "f") + "(A)";
            b = web.Project("b", "B", "Docs/d.txt", "d", "Docs/Deep/x.txt", "x") + "(B)";
            folder = WebServer.Folder(new[] { a.Replace("(A)", ""), b.Replace("(B)", "") }, 2);
            frmProjects form = Ui.Start(folder);
            Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Apps"));
            Ui.Menu(form, "linkSourceToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Deep"));
            Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Lib", "f.txt"));
            Ui.Menu(form, "linkSourceToolStripMenuItem_Click", Ui.Node(form, b, "Docs"));
            Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Lib"));
            // Linking as child keeps Lib as a folder under Docs, whereas linking Apps into Deep
            // put Apps' contents straight into Deep.
            Ui.Menu(form, "linkSourceAsChildToolStripMenuItem_Click", Ui.Node(form, b, "Docs"));
            return form;
        }

        [Fact]
        public void LinksToFoldersFilesAndNestedTargetsComeBackAtTheNextLoad()
        {
            using (WebServer web = new WebServer())
            {
                string a, b, folder;
                // Deep holds A's Apps contents next to B's own x.txt. Lib holds the linked f.txt,
                // and Docs also gets f.txt directly beside B's d.txt.
                const string linked = "Deep(Sub(s.txt@) a.txt@ x.txt) Lib(f.txt@) d.txt f.txt@";
                using (frmProjects form = StartWithLinks(web, out a, out b, out folder))
                {
                    Assert.Equal(linked, Tree(Ui.Node(form, b, "Docs")));
                    Assert.Equal((int)NodeTypes.Link, Ui.Node(form, b, "Docs", "f.txt").ImageIndex);
                    // The deleted linked file stays gone at the next start, while the rest of the
                    // Apps link remains.
                    Ui.Menu(form, "deleteFolderToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Deep", "a.txt"));
                }
                using (frmProjects form = Ui.Start(folder))
                {
                    Assert.Equal(linked.Replace(" a.txt@", ""), Tree(Ui.Node(form, b, "Docs")));
                    Ui.Tree(form).SelectedNode = Ui.Node(form, b, "Docs", "f.txt");
                    // Selecting the linked f.txt in B shows the MD5 of its source node in A.
                    Assert.Equal("MD5: " + ((UpdatesFile)Ui.Node(form, a, "Lib", "f.txt").Tag).MD5, Ui.Find<Label>(form, "lblMD5").Text);
                    // A linked file downloads to its place under the target folder in Projects,
                    // with the source's content.
                    Ui.Menu(form, "downloadToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Deep", "Sub", "s.txt"));
                    Assert.Equal("s", File.ReadAllText(Path.Combine(folder, "Projects", "Docs", "Deep", "Sub", "s.txt")));
                }
            }
        }

        [Fact]
        public void DeleteSavedLinksOfOneProjectReadsItAgainWithoutThem()
        {
            using (WebServer web = new WebServer())
            {
                string a, b, folder;
                using (frmProjects form = StartWithLinks(web, out a, out b, out folder))
                {
                    // Deletes only B's saved links. Docs goes back to B's own files and A is
                    // unchanged, and this also holds after a restart.
                    Ui.Menu(form, "deleteSavedLinksToolStripMenuItem1_Click", Ui.Node(form, b));
                    Assert.Equal("Deep(x.txt) d.txt", Tree(Ui.Node(form, b, "Docs")));
                    Assert.Equal("Apps(Sub(s.txt) a.txt) Lib(f.txt)", Tree(Ui.Node(form, a)));
                }
                using (frmProjects form = Ui.Start(folder))
                    Assert.Equal("Deep(x.txt) d.txt", Tree(Ui.Node(form, b, "Docs")));
            }
        }

        [Fact]
        public void ReadingTheSourceAgainAndAnExcludedFileLeavingItKeepEachLinkOnce()
        {
            using (WebServer web = new WebServer())
            {
                string a, b, folder;
                const string linked = "Deep(Sub(s.txt@) a.txt@ x.txt) Lib(f.txt@) d.txt f.txt@";
                using (frmProjects form = StartWithLinks(web, out a, out b, out folder))
                {
                    // After two refreshes of A, each link still appears exactly once.
                    Ui.Menu(form, "refreshToolStripMenuItem_Click", Ui.Node(form, a));
                    Ui.Menu(form, "refreshToolStripMenuItem_Click", Ui.Node(form, a));
                    Assert.Equal(linked, Tree(Ui.Node(form, b, "Docs")));
                    Ui.Menu(form, "deleteFolderToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Deep", "a.txt"));
                }
                // The server's A now lacks Apps/a.txt, the same file that was excluded from the
                // Apps link. The next load therefore reads an exclusion that names a file the
                // source no longer has.
                web.Project("a", "A", "Apps/Sub/s.txt", "s", "Lib/f.txt", "f");
                using (frmProjects form = Ui.Start(folder))
                    Assert.Equal(linked.Replace(" a.txt@", ""), Tree(Ui.Node(form, b, "Docs")));
            }
        }

        [Fact]
        public void RemoveProjectSkipsLinksWhoseSourceIsAlreadyRemoved()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "A", "Lib/f.txt", "f") + "(A)";
                string b = web.Project("b", "B", "Docs/d.txt", "d") + "(B)";
                string c = web.Project("c", "C", "c.txt", "c") + "(C)";
                string folder = WebServer.Folder(new[] { a.Replace("(A)", ""), b.Replace("(B)", ""), c.Replace("(C)", "") }, 3);
                using (frmProjects form = Ui.Start(folder))
                {
                    Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Lib", "f.txt"));
                    Ui.Menu(form, "linkSourceToolStripMenuItem_Click", Ui.Node(form, b, "Docs"));
                    // Removing A takes its link out of B. Removing C afterwards still succeeds and
                    // leaves only B, holding just its own d.txt.
                    Ui.Menu(form, "removeProjectToolStripMenuItem_Click", Ui.Node(form, a));
                    Ui.Menu(form, "removeProjectToolStripMenuItem_Click", Ui.Node(form, c));
                    Assert.Equal(new[] { b }, Ui.Tree(form).Nodes.Cast<TreeNode>().Select(n => n.Text));
                    Assert.Equal("Docs(d.txt)", Tree(Ui.Node(form, b)));
                }
            }
        }

        [Fact]
        public void ALinkedFileWhoseLocalCopyDiffersIsCheckedAndNotItsSource()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "A", "Lib/f.txt", "f") + "(A)";
                string b = web.Project("b", "B", "Docs/d.txt", "d") + "(B)";
                string folder = WebServer.Folder(new[] { a.Replace("(A)", ""), b.Replace("(B)", "") }, 2);
                // A's local Lib/f.txt matches the server. Docs/f.txt, where the link will put A's
                // f.txt, holds different content.
                Directory.CreateDirectory(Path.Combine(folder, "Projects", "Lib"));
                Directory.CreateDirectory(Path.Combine(folder, "Projects", "Docs"));
                File.WriteAllText(Path.Combine(folder, "Projects", "Lib", "f.txt"), "f");
                File.WriteAllText(Path.Combine(folder, "Projects", "Docs", "f.txt"), "old");
                using (frmProjects form = Ui.Start(folder))
                {
                    Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Lib", "f.txt"));
                    Ui.Menu(form, "linkSourceToolStripMenuItem_Click", Ui.Node(form, b, "Docs"));
                    // The check follows the local file at the link target, not the unchanged
                    // source.
                    Assert.True(Ui.Node(form, b, "Docs", "f.txt").Checked);
                    Assert.False(Ui.Node(form, a, "Lib", "f.txt").Checked);
                }
            }
        }

        [Fact]
        public void DeletingExactlyTheLinkedFolderOfALinkWithExclusionsDropsThatLink()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "A", "Apps/a.txt", "a", "Apps/Sub/s.txt", "s", "Apps/Sub/t.txt", "t") + "(A)";
                string b = web.Project("b", "B", "Docs/Sub/x.txt", "x") + "(B)";
                string folder = WebServer.Folder(new[] { a.Replace("(A)", ""), b.Replace("(B)", "") }, 2);
                using (frmProjects form = Ui.Start(folder))
                {
                    // Links A's Apps/Sub into B's Docs/Sub and excludes s.txt from that link. Then
                    // all of A's Apps is linked into Docs.
                    Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Apps", "Sub"));
                    Ui.Menu(form, "linkSourceToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Sub"));
                    Ui.Menu(form, "deleteFolderToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Sub", "s.txt"));
                    Ui.Menu(form, "setAsSourceToolStripMenuItem_Click", Ui.Node(form, a, "Apps"));
                    Ui.Menu(form, "linkSourceToolStripMenuItem_Click", Ui.Node(form, b, "Docs"));
                    // Deleting Docs/Sub hits exactly the folder of the first link. In this session
                    // the whole Sub node goes, B's own x.txt included, and only a.txt from the
                    // Apps link is left.
                    Ui.Menu(form, "deleteFolderToolStripMenuItem_Click", Ui.Node(form, b, "Docs", "Sub"));
                    Assert.Equal("a.txt@", Tree(Ui.Node(form, b, "Docs")));
                }
                // After a restart B's x.txt is back under Sub. Nothing of A's Sub appears there,
                // neither through the dropped Sub link nor through the Apps link.
                using (frmProjects form = Ui.Start(folder))
                    Assert.Equal("Sub(x.txt) a.txt@", Tree(Ui.Node(form, b, "Docs")));
            }
        }
    }
}
