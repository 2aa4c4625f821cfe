/*
 * Dialog that asks for one server name; WebServer returns the box's text with surrounding
 * whitespace trimmed.
 */
using System.Windows.Forms;

namespace WBDownload
{
    public partial class AddNewServer : Form
    {
        public AddNewServer()
        {
            InitializeComponent();
        }

        public string WebServer
        {
            get { return this.txtWebServer.Text.Trim(); }
        }
    }
}
