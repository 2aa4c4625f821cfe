/*
 * Dialog holding one web site path; WebsitePath fills the box when set and returns it trimmed when
 * read.
 */
using System.Windows.Forms;

namespace WBDownload
{
    public partial class SetWebPath : Form
    {
        public SetWebPath()
        {
            InitializeComponent();
        }

        public string WebsitePath
        {
            get { return this.txtWebsitePath.Text.Trim(); }
            set { this.txtWebsitePath.Text = value; }
        }
    }
}
