using System.IO;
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
    }
}
