/*
 * Checks how the form reads a project's updates.ini from the test server and which files it checks
 * for download. The first test supplies an index full of edge cases and inspects the tree, the
 * node tags and the detail labels. The second test prepares local copies that differ in version,
 * content or certificate. It then steps through the compare modes and download levels, refreshing
 * after each change.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class ReadTests
    {
        [Fact]
        public void UpdatesIniFormsSectionsEscapesAndPathsOutsideProjects()
        {
            using (WebServer web = new WebServer())
            {
                // before any section, another section, a folder not declared and one in other letter case
                web.Put("p/updates.ini", " \r\nx=1\r\n; a comment\r\n[INFO]\r\nTitle=Demo\r\nVersion=3.1\r\nWebsite=http://example.org\r\n\r\n" +
                    "[Updates]\r\nApps=folder\r\n..\\Out=folder\r\nplain.txt=plain.txt,abc,S12\r\n..\\up.txt=up.txt,abc,S1\r\n" +
                    "[Other]\r\nkey=value\r\n[Updates\\Apps]\r\nApps\\Tools=folder\r\n" +
                    "s.script=Apps/s.script,def,1.2,My#$stitle#$c#$p#$q,Line#$sone,Au,Co,S2048,1,CERT\r\n" +
                    "[Updates\\Later]\r\nl.txt=l.txt,0,S1\r\n[Updates\\apps\\TOOLS]\r\nt.txt=Apps/Tools/t.txt,0,S3\r\n" +
                    "[Updates\\..\\Out]\r\nx.txt=x.txt,0,S1\r\n");
                // q has only an [Updates] section, and it ends up reported as not valid and left
                // without children.
                web.Put("q/updates.ini", "[Updates]\r\nx.txt=x.txt,0,S1\r\n");
                string folder = WebServer.Folder(new[] { web.Host + "/p", web.Host + "/q" }, 2);

                using (frmProjects form = Ui.Start(folder))
                {
                    Assert.Equal(web.Host + "/q is not a valid winbuilder project", Ui.Status(form));
                    TreeNode p = Ui.Tree(form).Nodes[0];
                    // Only Apps and plain.txt remain at the top. Keys before any section, entries
                    // that climb out of Projects with '..', the [Other] section and the undeclared
                    // folder Later add no nodes.
                    Assert.Equal(new[] { "Apps", "plain.txt" }, new[] { p.Nodes[0].Text, p.Nodes[1].Text });
                    Assert.Equal(2, p.Nodes.Count);
                    Assert.Empty(Ui.Tree(form).Nodes[1].Nodes);

                    UpdatesFile plain = (UpdatesFile)p.Nodes[1].Tag;
                    // The size comes from the S-prefixed field. Without a level field, the file
                    // gets level 2.
                    Assert.Equal(12, plain.FileSize);
                    Assert.Equal(2, plain.DownLoadLevel);
                    Assert.Equal(3, p.Nodes[1].ImageIndex);

                    TreeNode s = Ui.Node(form, p.Text, "Apps", "s.script");
                    UpdatesFile script = (UpdatesFile)s.Tag;
                    // The escapes in the title give the asserted value: #$s becomes a space, #$c a
                    // comma, #$p a percent sign and #$q a double quote.
                    Assert.Equal("My title,%\"", script.Title);
                    Assert.Equal("Line one", script.Description);
                    // The later comma fields give version, size, level and certificate. A script
                    // gets image 4, whereas the plain file got image 3.
                    Assert.Equal(new object[] { "1.2", 2048L, 1, "CERT", 4 }, new object[] { script.Version, script.FileSize, script.DownLoadLevel, script.Certificate, s.ImageIndex });
                    // t.txt lands under Apps/Tools although its section is written in another
                    // letter case, and it keeps the path from its entry.
                    Assert.Equal("Apps/Tools/t.txt", ((UpdatesFile)Ui.Node(form, p.Text, "Apps", "Tools", "t.txt").Tag).Path);

                    Ui.Tree(form).SelectedNode = p;
                    // Selecting the root shows Title and Version from [INFO], with Website in the
                    // description box.
                    Assert.Equal(new[] { "Demo", "3.1", "http://example.org" },
                        new[] { Ui.Find<Label>(form, "lblTitle").Text, Ui.Find<Label>(form, "lblVersion").Text, Ui.Find<TextBox>(form, "txtDescription").Text });
                    Ui.Tree(form).SelectedNode = s;
                    // A file shows its details in the labels, and its path box joins the server
                    // address with the entry path.
                    Assert.Equal(new[] { "My title,%\"", "Version 1.2", "Author: Au", "File Size: 2,048", "Certificate: CERT", "Download Level: 1", "http://" + web.Host + "/p/Apps/s.script" },
                        new[] { "lblTitle", "lblVersion", "lblAuthor", "lblFileSize", "lblCertificate", "lblDownLoadLevel", "txtPath" }.Select(n => form.Controls.Find(n, true)[0].Text));
                    Ui.Tree(form).SelectedNode = p.Nodes[0];
                    // A folder shows its name in lower case, and the description box shows the
                    // local folder under Projects that it maps to.
                    Assert.Equal(new[] { "apps", folder + "\\Projects\\Apps" }, new[] { Ui.Find<Label>(form, "lblTitle").Text, Ui.Find<TextBox>(form, "txtDescription").Text });
                }
            }
        }
    
        /// <summary>
        /// Collects checked leaf texts depth first, in tree order. A folder adds its children's
        /// result instead of its own check, and empty results from folders with nothing checked are
        /// dropped. So a tree with only a.txt checked under Apps gives "a.txt".
        /// </summary>
        private static string Checked(TreeNode node)
        {
            List<string> names = new List<string>();
            foreach (TreeNode n in node.Nodes)
            {
                if (n.Checked && n.Nodes.Count == 0)
                    names.Add(n.Text);
                if (n.Nodes.Count != 0)
                    names.Add(Checked(n));
            }
            return string.Join(" ", names.Where(n => n.Length != 0));
        }

        [Fact]
        public void CompareModesAndDownloadLevelChooseTheCheckedFiles()
        {
            using (WebServer web = new WebServer())
            {
                string p = web.Project("p", "P",
                    "same.script", "[Main]\r\nTitle=S\r\nVersion=1.0\r\nx=new\r\n",
                    "old.script", "[Main]\r\nTitle=O\r\nVersion=2.0\r\n",
                    "cert.script", "[Main]\r\nTitle=C\r\nVersion=2.0\r\nCertification=AAA\r\n",
                    "other.script", "[Main]\r\nTitle=D\r\nVersion=1.0\r\nCertification=AAA\r\n",
                    "beta.script", "[Main]\r\nTitle=B\r\nDownload_Level=3\r\n",
                    "old3.script", "[Main]\r\nTitle=B\r\nVersion=2.0\r\nDownload_Level=3\r\n",
                    "new.txt", "new", "same.txt", "same");
                string folder = WebServer.Folder(new[] { p }, 1);
                string projects = Path.Combine(folder, "Projects");
                Directory.CreateDirectory(projects);
                // same.script has the same version but other content, while old.script and
                // cert.script are older. other.script has another certificate. old3.script is
                // older, but its server copy is level 3. same.txt is identical, and new.txt and
                // beta.script have no local copy.
                File.WriteAllText(Path.Combine(projects, "same.script"), "[Main]\r\nTitle=S\r\nVersion=1.0\r\nx=old\r\n");
                File.WriteAllText(Path.Combine(projects, "old.script"), "[Main]\r\nTitle=O\r\nVersion=1.0\r\n");
                File.WriteAllText(Path.Combine(projects, "cert.script"), "[Main]\r\nTitle=C\r\nVersion=1.0\r\nCertification=AAA\r\n");
                File.WriteAllText(Path.Combine(projects, "other.script"), "[Main]\r\nTitle=D\r\nVersion=1.0\r\nCertification=BBB\r\n");
                File.WriteAllText(Path.Combine(projects, "old3.script"), "[Main]\r\nTitle=B\r\nVersion=1.0\r\n");
                File.WriteAllText(Path.Combine(projects, "same.txt"), "same");

                using (frmProjects form = Ui.Start(folder))
                {
                    Button refresh = Ui.Find<Button>(form, "btnRefresh");
                    try
                    {
                        // The default version compare checks the newer versions and the missing
                        // file. Both level-3 scripts stay out at the current level, and same.txt
                        // and same.script compare equal.
                        Assert.Equal("cert.script new.txt old.script", Checked(Ui.Tree(form).Nodes[0]));
                        Ui.Find<RadioButton>(form, "rbMD5").Checked = true;
                        refresh.PerformClick();
                        Ui.WaitIdle(form);
                        // MD5 mode also catches same.script and other.script, whose content
                        // differs at equal versions.
                        Assert.Equal("cert.script new.txt old.script other.script same.script", Checked(Ui.Tree(form).Nodes[0]));
                        Ui.Find<RadioButton>(form, "rbCertificate").Checked = true;
                        refresh.PerformClick();
                        Ui.WaitIdle(form);
                        // In certificate mode cert.script drops out, because its certificate is
                        // the same on both sides. other.script, whose certificate differs, stays.
                        Assert.Equal("new.txt old.script other.script same.script", Checked(Ui.Tree(form).Nodes[0]));
                        Ui.Find<ComboBox>(form, "cboLevel").SelectedIndex = (int)Download.LevelType.Beta;
                        refresh.PerformClick();
                        Ui.WaitIdle(form);
                        // The Beta level lets the two level-3 scripts in.
                        Assert.Equal("beta.script new.txt old.script old3.script other.script same.script", Checked(Ui.Tree(form).Nodes[0]));
                        Ui.Find<ComboBox>(form, "cboLevel").SelectedIndex = (int)Download.LevelType.Minimum;
                        refresh.PerformClick();
                        Ui.WaitIdle(form);
                        // At the Minimum level nothing is checked.
                        Assert.Equal("", Checked(Ui.Tree(form).Nodes[0]));
                    }
                    finally
                    {
                        // The version mode is put back even when an assertion fails.
                        Ui.Find<RadioButton>(form, "rbVersion").Checked = true;
                    }
                }
            }
        }
    }
}
