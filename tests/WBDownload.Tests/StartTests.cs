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
                web.Put("a/updates.ini", "[info]\r\nTitle=Alpha\r\nVersion=2.0\r\n\r\n[Updates]\r\nApps=folder\r\nnew.txt=new.txt,00000000000000000000000000000000,S5\r\n" +
                    "[Updates\\Apps]\r\nx.script=Apps/x.script,00000000000000000000000000000000,1.0,X#$sscript,Desc,Me,me@x,S9,1\r\n");
                web.Put("b/updates.ini", "[info]\r\nTitle=Beta\r\n[Updates]\r\nb.txt=b.txt,00000000000000000000000000000000,S1\r\n");
                string folder = WebServer.TempFolder();
                File.WriteAllText(Path.Combine(folder, "WinBuilder.ini"),
                    "[Main]\r\nWebServer=" + web.Host + "/a," + web.Host + "/b\r\nWebServer_Selected=" + web.Host + "/a\r\n");

                using (frmProjects form = Ui.Start(folder))
                {
                    var nodes = Ui.Tree(form).Nodes;
                    Assert.Equal(2, nodes.Count);
                    Assert.Equal(web.Host + "/a(Alpha)", nodes[0].Text);
                    Assert.True(nodes[0].Checked);
                    Assert.Equal(2, nodes[0].Nodes.Count);
                    Assert.Equal("Apps", nodes[0].Nodes[0].Text);
                    Assert.Equal("new.txt", nodes[0].Nodes[1].Text);
                    Assert.True(nodes[0].Nodes[1].Checked);
                    UpdatesFile script = (UpdatesFile)nodes[0].Nodes[0].Nodes[0].Tag;
                    Assert.Equal("X script", script.Title);
                    Assert.Equal(9, script.FileSize);
                    Assert.False(nodes[1].Checked);
                    Assert.Empty(nodes[1].Nodes);
                    Assert.True(Directory.Exists(Path.Combine(folder, "Projects")));
                }
            }
        }
    }
}
