using System;
using System.IO;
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
                    Assert.True(nodes[0].Checked);
                    Assert.Equal(new[] { "Apps", "new.txt" }, new[] { nodes[0].Nodes[0].Text, nodes[0].Nodes[1].Text });
                    Assert.True(Ui.Node(form, a + "(Alpha)", "new.txt").Checked);
                    Assert.Equal("X", ((UpdatesFile)Ui.Node(form, a + "(Alpha)", "Apps", "x.script").Tag).Title);
                    Assert.False(nodes[1].Checked);
                    Assert.Empty(nodes[1].Nodes);
                    Assert.True(Directory.Exists(Path.Combine(folder, "Projects")));
                }
            }
        }

        [Fact]
        public void FirstStartWithoutIniReadsTheWinBuilderIniItsDownloadLeaves()
        {
            using (WebServer web = new WebServer())
            {
                string a = web.Project("a", "Alpha", "new.txt", "new");
                string b = web.Project("b", "Beta", "b.txt", "b");
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                Environment.CurrentDirectory = WebServer.TempFolder();
                using (frmProjects form = new frmProjects())
                {
                    // The catalog can't be reached here: the file is put where its download leaves it.
                    File.Copy(Path.Combine(WebServer.Folder(new[] { a, b }, 1), "WinBuilder.ini"), "WinBuilder.ini");
                    form.Show();
                    using (Ui.Answer())
                        Ui.WaitIdle(form);
                    Assert.Equal(new[] { a + "(Alpha)", b }, new[] { Ui.Tree(form).Nodes[0].Text, Ui.Tree(form).Nodes[1].Text });
                    Assert.Equal("new.txt", Ui.Tree(form).Nodes[0].Nodes[0].Text);
                }
            }
        }
    }
}
