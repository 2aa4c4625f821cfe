using System.IO;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class ScriptStateTests
    {
        [Fact]
        public void DownloadWithPreserveScriptStateKeepsSelectedAndInterfaceValues()
        {
            using (WebServer web = new WebServer())
            {
                web.Put("p/updates.ini", "[info]\r\nTitle=P\r\n[Updates]\r\nscript.project=script.project,0,S1\r\nApps=folder\r\n" +
                    "[Updates\\Apps]\r\ns.script=Apps/s.script,0,2.0,S,D,A,C,S9,1\r\n");
                web.Put("p/Apps/s.script", "[Main]\r\nTitle=New\r\nSelected=True\r\n[Interface]\r\npCheck=True\r\npText=\"server\"\r\npNew=1\r\n");
                string folder = WebServer.TempFolder();
                File.WriteAllText(Path.Combine(folder, "WinBuilder.ini"), "[Main]\r\nWebServer=" + web.Host + "/p\r\nWebServer_Selected=" + web.Host + "/p\r\n");
                Directory.CreateDirectory(Path.Combine(folder, "Projects", "Apps"));
                string local = Path.Combine(folder, "Projects", "Apps", "s.script");
                File.WriteAllText(local, "[Main]\r\nTitle=Old\r\nSelected=False\r\n[Interface]\r\npCheck=False\r\npText=\"mine\"\r\npGone=1\r\n");

                using (frmProjects form = Ui.Start(folder))
                {
                    ((CheckBox)form.Controls.Find("chkPreserveState", true)[0]).Checked = true;
                    TreeNode script = Ui.Tree(form).Nodes[0].Nodes[0].Nodes[0];
                    Ui.Menu(form, "downloadToolStripMenuItem_Click", script);
                }
                Assert.Equal("[Main]\r\nTitle=New\r\nSelected=False\r\n[Interface]\r\npCheck=False\r\npText=\"mine\"\r\npNew=1\r\n",
                    File.ReadAllText(local));
            }
        }
    }
}
