/*
 * Dialog for a project's FTP settings, with the project name shown read-only and not
 * tab-reachable. Each property reads and writes its own text box, so setting the properties before
 * the dialog is shown fills the boxes. URL and Path are trimmed when read, while Username and
 * Password come back exactly as typed.
 */
using System.Windows.Forms;

namespace WBDownload
{
    public partial class FTPProperties : Form
    {
        public FTPProperties()
        {
            InitializeComponent();
        }

        public string Website
        {
            get { return this.txtWebsite.Text; }
            set { this.txtWebsite.Text = value; }
        }

        public string URL
        {
            get { return this.txtURL.Text.Trim(); }
            set { this.txtURL.Text = value; }
        }

        public string Path
        {
            get { return this.txtPath.Text.Trim(); }
            set { this.txtPath.Text = value; }
        }

        public string Username
        {
            get { return this.txtUsername.Text; }
            set { this.txtUsername.Text = value; }
        }

        public string Password
        {
            get { return this.txtPassword.Text; }
            set { this.txtPassword.Text = value; }
        }
    }
}
