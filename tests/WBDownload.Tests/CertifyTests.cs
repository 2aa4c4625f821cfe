/*
 * Drives frmProjects through its private handlers by reflection against a served project with two
 * scripts, a script.project and a text file. A first run checks that the certify item is disabled.
 * A second run, with certify.exe and key.wbc in the folder, certifies, certifies with the 3 form,
 * removes certification and builds updates.ini.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class CertifyTests
    {
        [Fact]
        public void CertifyCertify3AndRemoveCertificationRunCertifyExe()
        {
            using (WebServer web = new WebServer())
            {
                // p carries a "(P)" suffix for the Ui.Node lookups; it is stripped again for the
                // Folder call.
                string p = web.Project("p", "P", "Apps/a.script", "[Main]\r\nTitle=A\r\nVersion=1.0\r\n", "Apps/Sub/b.script", "[Main]\r\nTitle=B\r\n",
                    "Apps/script.project", "[Main]\r\nTitle=P\r\n", "Apps/c.txt", "c") + "(P)";
                string folder = WebServer.Folder(new[] { p.Replace("(P)", "") }, 1);
                string apps = Path.Combine(folder, "Projects", "Apps");
                using (frmProjects form = Ui.Start(folder))
                {
                    // SelectedNode is set directly and ctxFolder_Opening is invoked, as opening
                    // the folder's context menu would.
                    typeof(frmProjects).GetField("SelectedNode", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, Ui.Node(form, p, "Apps"));
                    typeof(frmProjects).GetMethod("ctxFolder_Opening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, new CancelEventArgs() });
                    Assert.False(((ToolStripMenuItem)typeof(frmProjects).GetField("certifyScriptsToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form)).Enabled);
                }
                // Both files are put in place before the second run, which is the one that
                // certifies.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "certify.exe"), Path.Combine(folder, "certify.exe"));
                File.WriteAllText(Path.Combine(folder, "key.wbc"), "");

                using (frmProjects form = Ui.Start(folder))
                {
                    // The project is downloaded first, because every later check reads the files
                    // under apps.
                    Ui.Menu(form, "downloadAllToolStripMenuItem_Click", Ui.Node(form, p));
                    Ui.Menu(form, "certifyScriptsToolStripMenuItem_Click", Ui.Node(form, p, "Apps"));
                    // Certifying the folder must reach the subfolder script and script.project as
                    // well.
                    foreach (string f in new[] { "a.script", "Sub/b.script", "script.project" })
                        Assert.Equal(frmProjects.CertStatus.certOK, frmProjects.verifyCert(Path.Combine(apps, f)));
                    Assert.Equal("c", File.ReadAllText(Path.Combine(apps, "c.txt")));
                    string a = new IniFile(Path.Combine(apps, "a.script")).IniReadValue("Main", "Certification");
                    Ui.Tree(form).SelectedNode = Ui.Node(form, p, "Apps", "a.script");
                    Assert.Equal("Certificate: " + a, Ui.Find<Label>(form, "lblCertificate").Text);

                    // The 3 variant must write a value starting with "3:" and update the node's
                    // UpdatesFile tag to match.
                    Ui.Menu(form, "certify3ScriptToolStripMenuItem_Click", Ui.Node(form, p, "Apps", "Sub", "b.script"));
                    string b = new IniFile(Path.Combine(apps, "Sub", "b.script")).IniReadValue("Main", "Certification");
                    Assert.StartsWith("3:", b);
                    Assert.Equal(b, ((UpdatesFile)Ui.Node(form, p, "Apps", "Sub", "b.script").Tag).Certificate);

                    Ui.Menu(form, "removeCertificationToolStripMenuItem_Click", Ui.Node(form, p, "Apps", "a.script"));
                    // Removal must give back the file exactly as downloaded, with its CRLF line
                    // ends, and the label must fall back to None.
                    Assert.Equal("[Main]\r\nTitle=A\r\nVersion=1.0\r\n", File.ReadAllText(Path.Combine(apps, "a.script")));
                    Assert.Equal("Certificate: None", Ui.Find<Label>(form, "lblCertificate").Text);

                    // b.script is changed after certifying: a new title and a Certification line
                    // of BAD.
                    File.WriteAllText(Path.Combine(apps, "Sub", "b.script"), "[Main]\r\nTitle=B2\r\nCertification=BAD\r\n");
                    Ui.Menu(form, "generateUpdatesiniToolStripMenuItem_Click", Ui.Node(form, p));
                    string written = File.ReadAllText(Path.Combine(folder, "Projects", "updates.ini"));
                    // updates.ini is expected to take the new title B2 but the earlier certificate
                    // b rather than BAD. CRs are dropped so the checks hold whatever line ends are
                    // written.
                    Assert.Contains(",B2,,,,#", written);
                    Assert.Contains("," + b + "\n", written.Replace("\r", ""));
                    Assert.Contains("," + new IniFile(Path.Combine(apps, "script.project")).IniReadValue("Main", "Certification") + "\n", written.Replace("\r", ""));
                }
            }
        }
    }
}
