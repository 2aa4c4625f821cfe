/*
 * Checks that window size, download level and the preserve-state option are written to the
 * settings file next to the executable when the form closes. It also checks that they come back at
 * the next start.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace WBDownload.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SizeDownloadLevelAndPreserveStateComeBackFromWBDownloadSettings()
        {
            string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "WBDownload.settings");
            // No test server is started for this address.
            string folder = WebServer.Folder(new[] { "127.0.0.1:9/none" }, 0);
            try
            {
                using (frmProjects form = Ui.Start(folder))
                {
                    form.Size = new Size(700, 500);
                    Ui.Find<ComboBox>(form, "cboLevel").SelectedIndex = 3;
                    Ui.Find<CheckBox>(form, "chkPreserveState").Checked = true;
                    // Closing the form writes the settings file.
                    form.Close();
                }
                Assert.Contains("<DownloadLevel>3</DownloadLevel>", File.ReadAllText(file));
                // The next start: the settings document is read again from the file.
                typeof(PortableSettingsProvider).GetField("m_SettingsXML", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                // With the cached document cleared, Reload reads the settings from the file again,
                // as at a fresh start.
                WBDownload.Properties.Settings.Default.Reload();
                using (frmProjects form = Ui.Start(folder))
                {
                    Assert.Equal(new Size(700, 500), form.Size);
                    Assert.Equal(3, Ui.Find<ComboBox>(form, "cboLevel").SelectedIndex);
                    Assert.True(Ui.Find<CheckBox>(form, "chkPreserveState").Checked);
                }
            }
            finally
            {
                // Deletes the file and clears the cache again, so later tests start without these
                // settings.
                File.Delete(file);
                typeof(PortableSettingsProvider).GetField("m_SettingsXML", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
                WBDownload.Properties.Settings.Default.Reload();
            }
        }
    }
}
