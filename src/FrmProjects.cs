/*
 * Main window: shows each update server as a project node with folders, files and links read from
 * its updates ini, and runs downloads, uploads, certification and link and folder bookkeeping on
 * them. Startup reads the server list from an ini in the current directory, or downloads one, adds
 * a project node per server and loads the selected ones on a background worker; when loading
 * finishes, saved links and local folder names are imported. Context menus act on SelectedNode,
 * which a right click or right mouse-down sets before the menu opens. DisableControls and
 * EnableControls bracket every background job and toggle DownLoading, which the menus and the
 * Download button read. The compare mode and DownloadLevel decide which file nodes get checked for
 * download.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Windows.Forms;

namespace WBDownload
{
    public partial class frmProjects : Form
    {
        /// <summary>
        /// Shared with the static GetChecked and CheckFiles: a file whose DownLoadLevel, as an int,
        /// is above this is never checked by them. Set from the level combo box, whose item index
        /// is cast straight to LevelType.
        /// </summary>
        internal static Download.LevelType DownloadLevel = Download.LevelType.Complete;
        /// <summary>
        /// True between DisableControls and EnableControls; it turns the Download button into a
        /// cancel button and disables the menu items.
        /// </summary>
        bool DownLoading;
        /// <summary>
        /// Result type of verifyCert; the explicit values fix how the integer it returns maps onto
        /// these names.
        /// </summary>
        public enum CertStatus
        {
            certUnknown = 0x0,
            certNone = 0x1,
            certOK = 0x2,
            certInvalid = 0x3,
        }
        public delegate void ProcessValue(TreeNode tn, string line);
        public const bool IsRoaming = false;
        /// <summary>
        /// One IniFile shared by IsSameVersion and IsSameCertificate; its Path is repointed at the
        /// local file before each read.
        /// </summary>
        private static IniFile FileVersion;
        /// <summary>
        /// Node of the last right click or right mouse-down; left clicks do not move it. Every
        /// context-menu handler acts on this node.
        /// </summary>
        TreeNode SelectedNode;
        /// <summary>
        /// Node marked by Set As Source, with its project in SourceProject; the Link Source items
        /// use them. ClearSource resets both, and DisableControls calls it, so starting any
        /// background job forgets the source.
        /// </summary>
        private TreeNode SourceNode { get; set; }

        private TreeNode SourceProject { get; set; }
        /// <summary>
        /// Set by DetectCertify; it alone gates the certify and remove-certification menu items.
        /// </summary>
        private bool CanCertify { get; set; }

        /// <summary>
        /// Native export of pscCert.DLL; the DLL is only loaded when this is first called.
        /// </summary>
        [DllImport("pscCert.DLL")]
        public static extern CertStatus verifyCert(string fileName);

        public frmProjects()
        {
            this.InitializeComponent();
            this.SourceNode = null;
            // A stored size of zero in either dimension means none was saved, so the designer size
            // stays.
            Size tempSize = WBDownload.Properties.Settings.Default.Size;
            if ((tempSize.Height != 0) && (tempSize.Width != 0))
            {
                this.Size = tempSize;
            }

            // The saved index picks the combo item and is cast directly to LevelType, so the combo
            // items have to stay in LevelType order.
            this.cboLevel.SelectedIndex = WBDownload.Properties.Settings.Default.DownloadLevel;
            DownloadLevel = (Download.LevelType)this.cboLevel.SelectedIndex;
            this.chkPreserveState.Checked = WBDownload.Properties.Settings.Default.ScriptState;
            // Node images are chosen by casting NodeTypes values to int, so the order of these six
            // images has to follow that enum.
            this.tvProjects.ImageList = new ImageList();
            this.tvProjects.ImageList.ImageSize = new Size(16, 16);
            this.tvProjects.ImageList.ColorDepth = ColorDepth.Depth32Bit;
            this.tvProjects.ImageList.Images.Add(WBDownload.Properties.Resources.Computer);
            this.tvProjects.ImageList.Images.Add(WBDownload.Properties.Resources.Folder_Closed);
            this.tvProjects.ImageList.Images.Add(WBDownload.Properties.Resources.Folder_Open);
            this.tvProjects.ImageList.Images.Add(WBDownload.Properties.Resources.Generic_Document);
            this.tvProjects.ImageList.Images.Add(WBDownload.Properties.Resources.batfile);
            this.tvProjects.ImageList.Images.Add(WBDownload.Properties.Resources.link);
            // Menu for the tree itself; project, folder, file and link nodes each get their own
            // menu when created.
            this.tvProjects.ContextMenuStrip = this.ctxProjects;
            ResetDetails();
            // Created with an empty path; IsSameVersion and IsSameCertificate set Path before
            // every read.
            FileVersion = new IniFile("");
            // Relative name, so it is looked up in the current directory.
            FileInfo wbini = new FileInfo("WinBuilder.Ini");
            if (!wbini.Exists)
            {
                // Falls back to any ini in the current directory that has a WebServer entry.
                wbini = FindIni();
                if (wbini == null)
                {
                    // No server list at all: fetch it on a worker and return early;
                    // WinbuilderIniDownloaded then does the two calls below.
                    DisableControls();
                    BackgroundWorker bwNew = new BackgroundWorker();
                    bwNew.DoWork += GetWinbuilderIni;
                    bwNew.RunWorkerCompleted += WinbuilderIniDownloaded;
                    this.lblStatus.Text = "Please wait. Downloading winbuilder.ini";
                    bwNew.RunWorkerAsync();
                    return;
                }
            }
            DetectCertify();
            // Gets whichever file was found, which need not be the file that Save Winbuilder.ini
            // later writes.
            LoadProjects(wbini.FullName);
        }

        /// <summary>
        /// Looks only in the current directory: certifying needs certify.exe and at least one *.wbc
        /// file there, so certify.exe alone leaves CanCertify false.
        /// </summary>
        public void DetectCertify()
        {
            DirectoryInfo di = new DirectoryInfo(System.Environment.CurrentDirectory);
            FileInfo[] fic = di.GetFiles("certify.exe");
            FileInfo[] fiwbc = di.GetFiles("*.wbc");
            CanCertify = (fic.Length != 0) && (fiwbc.Length != 0);
        }
        /// <summary>
        /// Creates the root node for one server, named by its lowercased URL. Its UpdatesInfo holds
        /// only the URL until the server's updates ini is read, so Title, Version and WebSite show
        /// blank until then.
        /// </summary>
        public TreeNode AddServer(string project)
        {
            TreeNode tnParent = new TreeNode(project);
            tnParent.Name = project.ToLower();
            UpdatesInfo ui = new UpdatesInfo();
            ui.URL = project;
            ui.Title = "";
            ui.Version = "";
            ui.WebSite = "";
            tnParent.Tag = ui;
            tnParent.ImageIndex = (int)NodeTypes.Project;
            tnParent.SelectedImageIndex = tnParent.ImageIndex;
            tnParent.ContextMenuStrip = this.ctxProject;
            this.tvProjects.Nodes.Add(tnParent);
            return tnParent;
        }

        public void LoadProjects(string path)
        {
            // The path is made absolute before IniFile gets it.
            IniFile ini = new IniFile((new FileInfo(path)).FullName);
            // The sorter is set before any node is added, so projects stay in its order.
            this.tvProjects.TreeViewNodeSorter = new NodeSorter();
            // Both keys are comma lists; splitting an empty value still yields one empty entry.
            // Selected names are matched lowercased.
            string[] sels = ini.IniReadValue("Main", "WebServer_Selected").Split(',');
            Dictionary<string, bool> Selected = new Dictionary<string, bool>();
            foreach (string sel in sels)
            {
                Selected.Add(sel.ToLower(), true);
            }
            string[] projects = ini.IniReadValue("Main", "WebServer").Split(',');
            // Becomes true if any server is selected; one combined load below then covers the
            // whole tree.
            bool Download = false;
            foreach (string project in projects)
            {
                TreeNode tn = AddServer(project);
                if (Selected.ContainsKey(project.ToLower()))
                {
                    tn.Checked = true;
                    Download = true;
                }
            }


            // Projects under the current directory is the root of every local path that
            // GetNodePath builds; it is created here so later paths have a parent.
            DirectoryInfo di = new DirectoryInfo("Projects");
            if (!di.Exists)
            {
                di.Create();
            }
            // Subscribed only after the initial checks are set, so loading does not start one
            // request per selected server; the combined request below handles them.
            this.tvProjects.AfterCheck += tvProjects_AfterCheck;
            if (Download)
            {
                DownloadUpdatesIni dlini = new DownloadUpdatesIni(this.tvProjects, CompareType,this.ctxFolder,this.ctxFile, this.lblStatus);
                RequestDownloadUpdatesIni(dlini);
            }
        }

        /// <summary>
        /// Maps the three radio buttons to a compare mode, Version when neither MD5 nor Certificate
        /// is checked. It is read at each use, so every new job takes the current choice.
        /// </summary>
        private Download.CompareType CompareType
        {
            get
            {
                if (rbMD5.Checked)
                    return Download.CompareType.MD5;
                else if (rbCertificate.Checked)
                    return Download.CompareType.Certificate;
                else
                    return Download.CompareType.Version;
            }
        }
        /// <summary>
        /// Checking a project that has no child nodes yet starts loading its updates ini.
        /// Unchecking, checking a project that is already loaded, or checking a folder or file does
        /// nothing here.
        /// </summary>
        private void tvProjects_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!e.Node.Checked)
                return;
            if (e.Node.Nodes.Count != 0)
                return;
            if ((e.Node.Tag as INodeType).NodeType != NodeTypes.Project)
                return;
            DownloadUpdatesIni dlini = new DownloadUpdatesIni(e.Node, CompareType, this.ctxFolder, this.ctxFile, this.lblStatus);
            RequestDownloadUpdatesIni(dlini);
        }

        /// <summary>
        /// Only right clicks move SelectedNode; selecting the node in the tree also fires
        /// AfterSelect, which fills the detail panel.
        /// </summary>
        private void tvProjects_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            this.SelectedNode = e.Node;
            this.tvProjects.SelectedNode = e.Node;
        }

        // Mono opens a node's context menu before it raises NodeMouseClick: take the node at mouse down.
        private void tvProjects_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode node = this.tvProjects.GetNodeAt(e.Location);
            if (node != null)
                tvProjects_NodeMouseClick(sender, new TreeNodeMouseClickEventArgs(node, e.Button, e.Clicks, e.X, e.Y));
        }

        /// <summary>
        /// Runs on a worker thread. Streams the server list into the ini file in the current
        /// directory in 1 KB chunks, overwriting any file already there; any exception becomes
        /// e.Error in the completed handler.
        /// </summary>
        public void GetWinbuilderIni(object sender, DoWorkEventArgs e)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://wb.catalog-files.example/Files/winbuilder.ini");
            request.MaximumAutomaticRedirections = 4;
            // This limit is counted in kilobytes.
            request.MaximumResponseHeadersLength = 4;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                // Get the response
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Stream ResponseStream = response.GetResponseStream();
                    using (FileStream fileStream = System.IO.File.Create("WinBuilder.ini"))
                    {
                        byte[] bytes = new byte[1024];
                        int size = ResponseStream.Read(bytes, 0, bytes.Length);
                        while (size > 0)
                        {
                            fileStream.Write(bytes, 0, size);
                            size = ResponseStream.Read(bytes, 0, bytes.Length);
                        }
                        response.Close();
                        ResponseStream.Close();
                        fileStream.Close();
                    }
                }
            }
            // handed on: WinbuilderIniDownloaded reports it
            catch (WebException) { throw; }
        }

        /// <summary>
        /// Issues one GET and closes the response; a WebException is swallowed, so the worker
        /// completes without error whatever the server answers.
        /// </summary>
        public void InitWeb(object sender, DoWorkEventArgs e)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://updates.boot-land.net/WinBuilder_Updates.ini");
            request.MaximumAutomaticRedirections = 4;
            request.MaximumResponseHeadersLength = 4;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    response.Close();
                }
            }
            catch (WebException) { }
        }

        /// <summary>
        /// Completes the startup download. Controls are re-enabled first; on error the message is
        /// shown and the form closes, otherwise startup goes on as the constructor would have.
        /// </summary>
        public void WinbuilderIniDownloaded(object sender, RunWorkerCompletedEventArgs e)
        {
            this.lblTransferred.Text = "";
            EnableControls();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                Close();
                return;
            }
            DetectCertify();
            LoadProjects("WinBuilder.ini");
        }

        /// <summary>
        /// Each call uses a new local worker that shadows the bwDownload field, and the Cancel
        /// Download button cancels only the field's worker, so this job is not cancelled from
        /// there. The DownloadUpdatesIni passed in does the work in its Start method.
        /// </summary>
        void RequestDownloadUpdatesIni(DownloadUpdatesIni download)
        {
            DisableControls();
            BackgroundWorker bwDownload = new BackgroundWorker();
            bwDownload.WorkerReportsProgress = true;
            bwDownload.DoWork += download.Start;
            // The completion handler re-enables controls, then imports saved links and folders
            // into the loaded nodes.
            bwDownload.RunWorkerCompleted += bwDownloadUpdatesIni_RunWorkerCompleted;
            bwDownload.RunWorkerAsync(download);

        }
        /// <summary>
        /// Decodes "#$" escapes: s gives a space, c a comma, p a percent sign, q a double quote.
        /// Example: "a#$sb#$cc" becomes "a b,c". Any other letter after the prefix is dropped
        /// together with the prefix, so "a#$xb" becomes "ab"; a prefix at the very end, as in
        /// "ab#$", is kept as it is.
        /// </summary>
        public static string FixEscapeSequences(string line)
        {
            const string EscapePrefix = "#$";
            int startpos = 0;
            StringBuilder sb = new StringBuilder();
            for (; ; )
            {
                int pos = line.IndexOf(EscapePrefix, startpos);
                if (pos < 0)
                {
                    // Nothing has been appended yet, so the input is returned as it is, without
                    // copying.
                    if (sb.Length == 0)
                        return line;
                    sb.Append(line.Substring(startpos));
                    break;
                }
                if (pos > startpos)
                {
                    sb.Append(line.Substring(startpos, pos - startpos));
                }
                // A prefix with no letter after it is copied through and decoding stops.
                if (pos + 2 >= line.Length)
                    return sb.Append(line.Substring(pos)).ToString();
                string escp = line.Substring(pos + 2, 1);
                switch (escp)
                {
                    case "s":
                        sb.Append(" ");
                        break;
                    case "c":
                        sb.Append(",");
                        break;
                    case "p":
                        sb.Append("%");
                        break;
                    case "q":
                        sb.Append("\"");
                        break;
                }
                // Skips the two-character prefix and its letter.
                startpos = pos + 3;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Clears the detail panel, then fills it according to the node's tag type; other types
        /// leave it blank.
        /// </summary>
        private void tvProjects_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ResetDetails();
            INodeType node_type = (INodeType)(e.Node.Tag);
            switch (node_type.NodeType)
            {
                default:
                    break;
                case NodeTypes.File:
                    DisplayFileDetails(e.Node, (UpdatesFile)node_type);
                    break;
                case NodeTypes.Folder:
                    DisplayFolderDetails(e.Node);
                    break;
                case NodeTypes.Project:
                    DisplayProjectDetails((UpdatesInfo)node_type);
                    break;
                case NodeTypes.Link:
                    DisplayLinkDetails(e.Node);
                    break;
            }
        }

        private void ResetDetails()
        {
            this.lblTitle.Text = "";
            this.lblAuthor.Text = "";
            this.lblFileSize.Text = "";
            this.lblMD5.Text = "";
            this.lblVersion.Text = "";
            this.txtDescription.Text = "";
            this.txtPath.Text = "";
            this.lblDownLoadLevel.Text = "";
            this.lblCertificate.Text = "";
        }
        /// <summary>
        /// Resolves the link through SourcePath one backslash-separated segment at a time,
        /// searching each level by key under the source project. Example: "Tools\a.script" finds
        /// "Tools" under the source project, then "a.script" under it. If a segment is missing the
        /// panel stays blank from ResetDetails.
        /// </summary>
        private void DisplayLinkDetails(TreeNode tn)
        {
            UpdatesLink ul = tn.Tag as UpdatesLink;
            string[] Path = ul.SourcePath.Split('\\');
            TreeNode ntn = null;
            TreeNodeCollection nodes = ul.SourceProject.Nodes;
            foreach (string p in Path)
            {
                TreeNode[] tns = nodes.Find(p,false);
                if (tns.Length == 0)
                    return;
                nodes = tns[0].Nodes;
                ntn = tns[0];
            }

            // The source file's node is passed, so the URL shown comes from the source project,
            // not the link's.
            DisplayFileDetails(ntn, ntn.Tag as UpdatesFile);
            return;
        }
        /// <summary>
        /// Empty Author, MD5 and Path leave their labels blank; the download level is always shown,
        /// and a missing certificate shows as None.
        /// </summary>
        private void DisplayFileDetails(TreeNode tn, UpdatesFile uf)
        {
            this.lblTitle.Text = uf.Title;
            if (!string.IsNullOrEmpty(uf.Version))
                this.lblVersion.Text = "Version " + uf.Version;
            this.txtDescription.Text = uf.Description;
            if (uf.Author.Length > 0)
                this.lblAuthor.Text = "Author: " + uf.Author;
            if (uf.MD5.Length > 0)
                this.lblMD5.Text = "MD5: " + uf.MD5;
            // Walks up to the nearest project node and prefixes the file's Path with the http
            // scheme, the project URL and a slash.
            if (uf.Path.Length > 0)
            {
                string site = "";
                TreeNode p = tn.Parent;
                while (true)
                {
                    INodeType nt = (INodeType)p.Tag;
                    if (nt.NodeType == NodeTypes.Project)
                    {
                        UpdatesInfo pui = (UpdatesInfo)nt;
                        site = "http://" + pui.URL + "/";
                        break;
                    }
                    p = p.Parent;
                }
                this.txtPath.Text = site + uf.Path;
            }
            // N0 groups digits in the current culture, e.g. 1234567 shows as 1,234,567 with an
            // English culture.
            if (uf.FileSize > 0)
                this.lblFileSize.Text = "File Size: " + uf.FileSize.ToString("N0");
            this.lblDownLoadLevel.Text = "Download Level: " + uf.DownLoadLevel.ToString();
            if (!string.IsNullOrEmpty(uf.Certificate))
                this.lblCertificate.Text = "Certificate: " + uf.Certificate;
            else
                this.lblCertificate.Text = "Certificate: None";
        }

        private void DisplayProjectDetails(UpdatesInfo ui)
        {
            this.lblTitle.Text = ui.Title;
            this.lblVersion.Text = ui.Version;
            // For a project the description box shows its WebSite value.
            this.txtDescription.Text = ui.WebSite;
        }

        /// <summary>
        /// Returns the name a node adds to its local path and reports whether that name is already
        /// absolute. Only folders can replace their Text, through LocalFolder; one longer than two
        /// characters with ':' as its second character counts as absolute. Example: "D:\Tools" is
        /// absolute, "Tools2" is relative, "D:" is relative because it is only two characters.
        /// </summary>
        public static string GetTreeNodePath(TreeNode tn, out bool FullPath)
        {
            if ((tn.Tag as INodeType).NodeType != NodeTypes.Folder)
            {
                FullPath = false;
                return tn.Text;
            }
            UpdatesFolder fld = (UpdatesFolder)tn.Tag;
            if (!string.IsNullOrEmpty(fld.LocalFolder))
            {
                if (fld.LocalFolder.Length > 2)
                {
                    if (fld.LocalFolder.Substring(1, 1) == ":")
                        FullPath = true;
                    else
                        FullPath = false;
                }
                else
                    FullPath = false;
                return fld.LocalFolder;
            }
            FullPath = false;
            return tn.Text;
        }

        /// <summary>
        /// Builds the local path: the current directory, then Projects, then each ancestor below
        /// the project and the node itself; the project's own name is not included. Example:
        /// project &gt; Tools &gt; a.script gives &lt;cwd&gt;\Projects\Tools\a.script, and a
        /// project node gives &lt;cwd&gt;\Projects. An absolute LocalFolder on the node or on an
        /// ancestor replaces everything before it, e.g. Tools set to D:\T gives D:\T\a.script.
        /// </summary>
        public static string GetNodePath(TreeNode tn)
        {
            StringBuilder sb = new StringBuilder();
            bool full;
            string node = GetTreeNodePath(tn, out full);
            if (full)
                return node;
            sb.Append(System.Environment.CurrentDirectory);
            sb.Append("\\Projects");
            if (tn.Parent == null)
                return sb.ToString();
            sb.Append("\\");
            // startpos sits right after "Projects\"; ancestor names are inserted there, and the
            // tail is cut from there when an absolute ancestor is met.
            int startpos = sb.Length;
            sb.Append(node);
            TreeNode p = tn.Parent;
            while (true)
            {
                INodeType nt = (INodeType)p.Tag;
                if (nt.NodeType == NodeTypes.Project)
                    break;
                // The separator goes in before the ancestor's name is known, so a tail cut on an
                // absolute ancestor already begins with a backslash.
                sb.Insert(startpos, "\\");
                node = GetTreeNodePath(p, out full);
                if (full)
                    return node + sb.ToString(startpos, sb.Length-startpos);
                sb.Insert(startpos, node);
                p = p.Parent;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same walk as GetNodePath but with node texts only, ignoring LocalFolder and without any
        /// root. Example: project &gt; Tools &gt; a.script gives "Tools\a.script", and a project
        /// node gives "". Link sources and saved-link folders are keyed by this path.
        /// </summary>
        public static string GetNodeRelativePath(TreeNode tn)
        {
            if (tn.Parent == null)
                return "";
            StringBuilder sb = new StringBuilder();
            int startpos = 0;
            sb.Append(tn.Text);
            TreeNode p = tn.Parent;
            while (true)
            {
                INodeType nt = (INodeType)p.Tag;
                if (nt.NodeType == NodeTypes.Project)
                    break;
                sb.Insert(startpos, "\\");
                sb.Insert(startpos, p.Text);
                p = p.Parent;
            }
            return sb.ToString();
        }
        /// <summary>
        /// Starts at the parent, so the argument has to sit below a project node; it never returns
        /// the argument itself.
        /// </summary>
        public TreeNode GetProjectNode(TreeNode tn)
        {
            TreeNode p = tn.Parent;
            while (true)
            {
                INodeType nt = (INodeType)p.Tag;
                if (nt.NodeType == NodeTypes.Project)
                    return p;
                p = p.Parent;
            }
        }
        private void DisplayFolderDetails(TreeNode tn)
        {
            this.lblTitle.Text = tn.Name;
            // For a folder the description shows its resolved local path, including any
            // LocalFolder override.
            this.txtDescription.Text = GetNodePath(tn);
        }

        /// <summary>
        /// Divides by 1024 for Kb and by 1024 again for Mb, switching at 1000 Kb rather than 1024.
        /// Example: 512000 bytes gives "500.00 Kb"; 1024000 bytes is exactly 1000 Kb and so gives
        /// "0.98 Mb".
        /// </summary>
        public static string ConvertToSizeString(long len)
        {
            decimal size = Convert.ToDecimal(len) / 1024;

            if (size < 1000)
            {
                return size.ToString("F2") + " Kb";
            }
            size /= 1024;
            return size.ToString("F2") + " Mb";
        }

        /// <summary>
        /// Size, level and script state are copied in here; the splitter position, window location
        /// and compare choice are bound to settings in the designer with OnPropertyChanged, so the
        /// single Save stores them all.
        /// </summary>
        private void frmProjects_FormClosing(object sender, FormClosingEventArgs e)
        {
            WBDownload.Properties.Settings.Default.Size = this.Size;
            WBDownload.Properties.Settings.Default.DownloadLevel = this.cboLevel.SelectedIndex;
            WBDownload.Properties.Settings.Default.ScriptState = this.chkPreserveState.Checked;
            WBDownload.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Returns the hash as lowercase hex, 32 characters for MD5; callers compare it with stored
        /// values ignoring case.
        /// </summary>
        public static string GetMD5(string filename)
        {
            MD5 md5 = MD5.Create();
            FileStream file = File.OpenRead(filename);
            byte[] compute = md5.ComputeHash(file);
            md5.Clear();
            file.Close();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < compute.Length; i++)
            {
                sb.Append(compute[i].ToString("x2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// When both the stored version and the local file's [Main] Version are non-empty, they
        /// decide, compared exactly after trimming only the local value. Otherwise it falls back to
        /// an MD5 comparison that ignores case. Example: stored "1.2" and local "1.2 " count as the
        /// same; an empty stored version compares by hash.
        /// </summary>
        public static bool IsSameVersion(UpdatesFile uf, string filename)
        {
            if (uf.Version.Length != 0)
            {
                // Repoints the shared reader at this file before reading.
                FileVersion.Path = filename;
                string Version = FileVersion.IniReadValue("Main", "Version").Trim();
                if (Version.Length != 0)
                {
                    return Version == uf.Version;
                }
            }
            return string.Compare(uf.MD5, GetMD5(filename), true) == 0;
        }
        public static bool IsSameMD5(UpdatesFile uf, string filename)
        {
            string MD5 = GetMD5(filename);
            return string.Compare(uf.MD5, MD5, true) == 0;
        }
        /// <summary>
        /// The certificate decides only when both sides have one; if the stored value or the local
        /// [Main] Certification is empty, the file is compared by MD5.
        /// </summary>
        public static bool IsSameCertificate(UpdatesFile uf, string filename)
        {
            if (string.IsNullOrEmpty(uf.Certificate))
            {
                return IsSameMD5(uf, filename);
            }
            FileVersion.Path = filename;
            string Certificate = FileVersion.IniReadValue("Main", "Certification").Trim();
            if (string.IsNullOrEmpty(Certificate))
            {
                return IsSameMD5(uf, filename);
            }
            return string.Compare(uf.Certificate, Certificate, true) == 0;
        }

        /// <summary>
        /// Called before work that can remove or rebuild nodes, such as ResetLinks clearing a
        /// project's children.
        /// </summary>
        private void ClearSource()
        {
            this.SourceNode = null;
            this.SourceProject = null;
        }

        private void DisableControls()
        {
            this.ClearSource();
            this.btnRefresh.Enabled = false;
            // Update repaints the button at once instead of on a later paint message.
            this.btnRefresh.Update();
            // btnDownload_Click reads this to choose between starting and cancelling.
            this.DownLoading = true;
            this.btnDownload.Text = "Cancel Download";
            this.btnDownload.Update();
            this.tvProjects.Enabled = false;
        }

        /// <summary>
        /// Does not restore the source that DisableControls cleared; Set As Source has to be used
        /// again.
        /// </summary>
        void EnableControls()
        {
            this.lblStatus.Text = "Done";
            this.btnRefresh.Enabled = true;
            this.btnDownload.Text = "Download";
            this.DownLoading = false;
            this.tvProjects.Enabled = true;
        }

        /// <summary>
        /// The dialog starts at the parent's local path, which is created first so it exists; on OK
        /// the selected node is downloaded in the given mode into the chosen folder at the combo's
        /// level.
        /// </summary>
        void SelectDownloadAs(Download.DownloadMode mode)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.RootFolder = System.Environment.SpecialFolder.MyComputer;
            DirectoryInfo d = new DirectoryInfo(GetNodePath(this.SelectedNode.Parent));
            if (!d.Exists)
                d.Create();
            fb.SelectedPath = GetNodePath(this.SelectedNode.Parent);
            if (fb.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.lblStatus.Text = "Cancelled";
                return;
            }

            DisableControls();
            // The last argument is false here, while the other download starts pass the Preserve
            // Script State box.
            this.bwDownload.RunWorkerAsync(new Download(this.SelectedNode, mode,(Download.LevelType)cboLevel.SelectedIndex, fb.SelectedPath, false));

        }

        /// <summary>
        /// The upload items and Create Folder need the owning project to be loaded and
        /// Upload.ArePropertiesSet to accept it. While a job runs this leaves the items as the
        /// caller set them.
        /// </summary>
        private void EnableUploadActions()
        {
            if (this.DownLoading)
                return;
            TreeNode SelectedProject = this.SelectedNode;
            if ((this.SelectedNode.Tag as INodeType).NodeType != NodeTypes.Project)
            {
                TreeNode p = this.SelectedNode.Parent;
                while (true)
                {
                    INodeType nt = (INodeType)p.Tag;
                    if (nt.NodeType == NodeTypes.Project)
                    {
                        SelectedProject = p;
                        break;
                    }
                    p = p.Parent;
                }
            }
            bool EnableUpload = false;
            if (SelectedProject.Nodes.Count != 0)
            {
                // Only a project with child nodes can be uploaded from.
                EnableUpload = Upload.ArePropertiesSet(SelectedProject);
            }
            uploadFileToolStripMenuItem.Enabled = EnableUpload;
            uploadFolderToolStripMenuItem.Enabled = EnableUpload;
            uploadUpdatesiniToolStripMenuItem.Enabled = EnableUpload;
            createFolderToolStripMenuItem.Enabled = EnableUpload;
        }

        /// <summary>
        /// The link items need a source chosen with Set As Source.
        /// </summary>
        private void EnableLinkActions()
        {
            if (this.DownLoading)
                return;
            linkSourceToolStripMenuItem.Enabled = this.SourceNode != null;
            linkSourceAsChildToolStripMenuItem.Enabled = this.SourceNode != null;
        }

        /// <summary>
        /// Depends only on CanCertify, not on DownLoading.
        /// </summary>
        private void EnableCertificateActions()
        {
            certifyScriptsToolStripMenuItem.Enabled = CanCertify;
            certify3ScriptsToolStripMenuItem.Enabled = CanCertify;
            certifyScriptToolStripMenuItem.Enabled = CanCertify;
            certify3ScriptToolStripMenuItem.Enabled = CanCertify;
            removeCertificationToolStripMenuItem.Enabled = CanCertify;
            removeCertificationToolStripMenuItem1.Enabled = CanCertify;
        }

        /// <summary>
        /// Propagates a check upward: each unchecked ancestor up to, but not including, the project
        /// gets checked, stopping at the first ancestor already checked. An unchecked node changes
        /// nothing.
        /// </summary>
        public static void GetChecked(TreeNode tn)
        {
            if (!tn.Checked)
                return;
            TreeNode p = tn.Parent;
            while (true)
            {
                INodeType nt = (INodeType)p.Tag;
                if (nt.NodeType == NodeTypes.Project)
                    break;
                if (p.Checked)
                    break;
                p.Checked = true;
                p = p.Parent;
            }
        }

        /// <summary>
        /// Decides whether one file or link node needs downloading by comparing stored data with
        /// the local file at FullName, then propagates the check upward. Files above DownloadLevel
        /// are left untouched. Version and Certificate modes set Checked either way; MD5 mode only
        /// ever sets it, so an earlier check stays when the hashes match.
        /// </summary>
        public static void GetChecked(TreeNode tn, string FullName, Download.CompareType VersionCompare)
        {
            // a link is compared by the file it links to
            UpdatesFile uf = tn.Tag as UpdatesFile ?? PortableSettingsProvider.FindSourceNode(tn).Tag as UpdatesFile;
            if (uf.DownLoadLevel > (int)DownloadLevel)
                return;
            switch (VersionCompare)
            {
                case Download.CompareType.Version:
                    tn.Checked = !IsSameVersion(uf, FullName);
                    break;
                case Download.CompareType.MD5:
                    string LocalMD5 = GetMD5(FullName);
                    if (string.Compare(uf.MD5, LocalMD5, true) != 0)
                        tn.Checked = true;
                    break;
                case Download.CompareType.Certificate:
                    tn.Checked = !IsSameCertificate(uf, FullName);
                    break;
            }
            // It returns at once when the node ended up unchecked.
            GetChecked(tn);
        }

        /// <summary>
        /// Returns the first *.ini in the current directory whose "main" section has a non-empty
        /// WebServer entry, or null.
        /// </summary>
        private FileInfo FindIni()
        {
            DirectoryInfo d = new DirectoryInfo(".");
            FileInfo[] ffi = d.GetFiles("*.ini");
            foreach (FileInfo fi in ffi)
            {
                IniFile ini = new IniFile(fi.FullName);
                string WebServer = ini.IniReadValue("main", "WebServer");
                if (!string.IsNullOrEmpty(WebServer))
                    return fi;
            }
            return null;
        }

        /// <summary>
        /// Deletes stored links for all projects, then reloads each project that had links in
        /// memory, so link nodes leave the tree.
        /// </summary>
        private void deleteSavedLinksToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PortableSettingsProvider p = PortableSettingsProvider.Provider();
            p.DeleteSavedLinks(false);
            List<TreeNode> updated = new List<TreeNode>();
            foreach (TreeNode tn in this.tvProjects.Nodes)
            {
                UpdatesInfo ui = tn.Tag as UpdatesInfo;
                if (ui.Links != null)
                {
                    updated.Add(tn);
                    ui.Links = null;
                }
            }
            ResetLinks(updated);
        }

        /// <summary>
        /// Reloads the given projects in one background job: the first loaded project creates the
        /// DownloadUpdatesIni, the rest are added to it, and each one's children are cleared first.
        /// Unloaded projects are skipped, and so is a repeat of a project, since its children are
        /// already gone. Example: [A, B, A] with A and B loaded reloads A and B once each.
        /// </summary>
        private void ResetLinks(List<TreeNode> updated)
        {
            if (updated.Count == 0)
                return;
            // The source may be among the nodes about to be cleared.
            this.ClearSource();
            DownloadUpdatesIni DUI = null;
            for (int i = 0; i < updated.Count; i++)
            {
                if (updated[i].Nodes.Count != 0)
                {
                    if (DUI == null)
                    {
                        DUI = new DownloadUpdatesIni(updated[i], CompareType, this.ctxFolder, this.ctxFile, this.lblStatus);
                    }
                    else
                    {
                        DUI.AddProjectToDownload(updated[i]);
                    }
                    updated[i].Nodes.Clear();
                }
            }
            if (DUI == null)
                return;
            RequestDownloadUpdatesIni(DUI);
        }

        /// <summary>
        /// Rebuilds saved links into freshly loaded projects. For each loaded project with saved
        /// links, each target folder is looked up by path and each loaded source project supplies
        /// folders: an empty Files list links a whole folder and then removes its excludes;
        /// otherwise only the named files are linked, skipping excluded names and names the target
        /// already has. An empty source Folder means the source project's root.
        /// </summary>
        void ImportSavedLinks()
        {
            PortableSettingsProvider p = PortableSettingsProvider.Provider();
            foreach (TreeNode tn in this.tvProjects.Nodes)
            {
                UpdatesInfo ui = tn.Tag as UpdatesInfo;
                if (ui.Links == null || tn.Nodes.Count == 0)
                    continue;
                foreach (PortableSettingsProvider.TargetFolder tf in ui.Links)
                {
                    // Target folders that cannot be found are skipped.
                    TreeNode fn = PortableSettingsProvider.FindNodeByPath(tn, tf.Folder);
                    if (fn == null)
                        continue;
                    foreach (PortableSettingsProvider.SourceLink ss in tf.SourceProjects)
                    {
                        TreeNode sn = ss.Website;
                        // A source project not yet loaded contributes nothing this time.
                        if (sn == null || sn.Nodes.Count == 0)
                            continue;
                        foreach (PortableSettingsProvider.SourceFolder sf in ss.SourceFolders)
                        {
                            TreeNode en = sf.Folder.Length == 0 ? sn : PortableSettingsProvider.FindNodeByPath(sn, sf.Folder);
                            if (en == null)
                            {
                                continue;
                            }
                            bool AddFile = true;
                            if (sf.Files.Count != 0)
                                AddFile = false;
                            if (AddFile)
                            {
                                // The found node is not the saved folder itself; a single missing
                                // level is created, e.g. target "Apps\New" found as "Apps" adds
                                // "New", while "Apps\A\B" found as "Apps" is skipped.
                                if (string.Compare(GetNodeRelativePath(fn), tf.Folder, true) != 0)
                                {
                                    // The +1 skips the backslash after the found node's path.
                                    string subfolder = tf.Folder.Substring(GetNodeRelativePath(fn).Length+1);
                                    if (subfolder.Contains("\\"))
                                        continue;
                                    TreeNode sub = new TreeNode(subfolder);
                                    sub.Name = subfolder.ToLower();
                                    sub.Tag=new UpdatesFolder();
                                    sub.ImageIndex = (int)NodeTypes.Folder;
                                    sub.SelectedImageIndex = sub.ImageIndex;
                                    sub.ContextMenuStrip = this.ctxFolder;
                                    fn.Nodes.Add(sub);
                                    fn = sub;
                                }

                                CreateFolderLinks(fn, sn, en);
                                foreach (PortableSettingsProvider.SourceExclude se in sf.Excludes)
                                {
                                    TreeNode te = PortableSettingsProvider.FindNodeByPath(tn, tf.Folder + "\\" + se.Name);
                                    // The exact path check ensures only the node at the excluded
                                    // path is removed.
                                    if (te != null && string.Compare(GetNodeRelativePath(te), tf.Folder + "\\" + se.Name, true) == 0)
                                        te.Parent.Nodes.Remove(te);
                                }
                            }
                            else
                            {
                                foreach (string f in sf.Files)
                                {
                                    TreeNode file = PortableSettingsProvider.FindNodeByPath(en, f);
                                    // Excluded names and names already present are matched
                                    // ignoring case.
                                    if (file != null && !sf.Excludes.Exists(se => string.Compare(se.Name, f, true) == 0) && IsContainsChild(fn, file) == null)
                                        CreateFileLink(fn, sn, file);
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Adds a link node under targetNode that points at source by its project node and relative
        /// path. Its check state is judged against the local file at the link's own position: a
        /// missing file means checked, otherwise GetChecked compares it with the source file's
        /// stored data.
        /// </summary>
        void CreateFileLink(TreeNode targetNode, TreeNode sourceProject, TreeNode source)
        {
            TreeNode target = new TreeNode(source.Text);
            target.Name = source.Text.ToLower();
            UpdatesLink ul = new UpdatesLink();
            ul.SourceProject = sourceProject;
            ul.SourcePath = GetNodeRelativePath(source);
            target.Tag = ul;
            target.SelectedImageIndex = (int)NodeTypes.Link;
            target.ImageIndex = target.SelectedImageIndex;

            target.ContextMenuStrip = this.ctxLink;
            targetNode.Nodes.Add(target);

            FileInfo f = new FileInfo(GetNodePath(target));
            if (!f.Exists)
            {
                target.Checked = true; // its imaginary, want it download anyway
            }
            else
            {
                GetChecked(target, f.FullName, CompareType);
            }
        }

        /// <summary>
        /// First child whose text matches ignoring case, or null.
        /// </summary>
        private TreeNode IsContainsChild(TreeNode targetNode, TreeNode sourceNode)
        {
            foreach (TreeNode node in targetNode.Nodes)
            {
                if (string.Compare(node.Text, sourceNode.Text, true) == 0)
                    return node;
            }
            return null;
           
        }

        /// <summary>
        /// Records on a folder that it also takes content from a source folder; the list is created
        /// on first use.
        /// </summary>
        void AddFolderLink(TreeNode targetNode, TreeNode sourceProject, TreeNode source)
        {
            UpdatesFolder uf = targetNode.Tag as UpdatesFolder;
            if (uf.Links == null)
                uf.Links = new List<UpdatesLink>();
            UpdatesLink ul = new UpdatesLink();
            ul.SourceProject = sourceProject;
            ul.SourcePath = GetNodeRelativePath(source);
            uf.Links.Add(ul);
        }
        /// <summary>
        /// Merges source's children into targetNode recursively. A name the target already has is
        /// not replaced: an existing folder only gets a recorded link and is not walked into, and
        /// an existing file or link is left alone. New files become link nodes; new folders are
        /// created, linked and filled by recursion. Children of other types are skipped.
        /// </summary>
        void CreateFolderLinks(TreeNode targetNode, TreeNode sourceProject, TreeNode source)
        {
            foreach (TreeNode s in source.Nodes)
            {
                TreeNode existingNode = IsContainsChild(targetNode, s);
                if (existingNode != null)
                {
                    if ((existingNode.Tag as INodeType).NodeType == NodeTypes.Folder)
                        AddFolderLink(existingNode, sourceProject, s);
                    continue;
                }

                INodeType sourceType = (INodeType)(s.Tag);
                switch (sourceType.NodeType)
                {
                    default:
                        continue;
                    case NodeTypes.File:
                        {
                            CreateFileLink(targetNode, sourceProject, s);
                            continue;
                        }

                    case NodeTypes.Folder:
                        {
                            TreeNode target = new TreeNode();
                            target.Text = s.Text;
                            target.Name = s.Text.ToLower();
                            UpdatesFolder uf = new UpdatesFolder();
                            target.Tag = uf;
                            target.ImageIndex = (int)NodeTypes.Folder;
                            target.SelectedImageIndex = target.ImageIndex;

                            target.ContextMenuStrip = this.ctxFolder;
                            targetNode.Nodes.Add(target);

                            AddFolderLink(target, sourceProject, s);

                            CreateFolderLinks(target, sourceProject, s);

                            continue;
                        }
                }
            }
        }
        /// <summary>
        /// A source file becomes one link under the selected node; a source folder has its contents
        /// merged into the selected node, not nested under it. The link is then stored for the
        /// selected node's project and GetWebsiteLinks is called for that project.
        /// </summary>
        private void linkSourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            INodeType node_type = (INodeType)(SourceNode.Tag);
            switch (node_type.NodeType)
            {
                default:
                    break;
                case NodeTypes.File:
                    CreateFileLink(this.SelectedNode, this.SourceProject, this.SourceNode);
                    break;
                case NodeTypes.Folder:
                    CreateFolderLinks(this.SelectedNode, this.SourceProject, this.SourceNode);
                    break;
            }
            TreeNode project = GetProjectNode(this.SelectedNode);
            PortableSettingsProvider p = PortableSettingsProvider.Provider();
            p.AddLink(project, this.SelectedNode, this.SourceProject, this.SourceNode, false);
            p.GetWebsiteLinks(project, false);
        }

        /// <summary>
        /// Like Link Source, but merges into a child folder named after the source, reusing a child
        /// found by that name or creating one.
        /// </summary>
        private void linkSourceAsChildToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string targetname = this.SourceNode.Name.ToLower();
            TreeNode[] nodes = this.SelectedNode.Nodes.Find(targetname, false);
            TreeNode target = null;
            if (nodes.Length == 0)
            {
                target = new TreeNode(this.SourceNode.Text);
                target.Name = targetname;
                target.Tag = new UpdatesFolder();
                target.ImageIndex = (int)NodeTypes.Folder;
                target.SelectedImageIndex = target.ImageIndex;

                target.ContextMenuStrip = this.ctxFolder;
                this.SelectedNode.Nodes.Add(target);
                nodes = new TreeNode[1] { target };
            }
            CreateFolderLinks(nodes[0], this.SourceProject, this.SourceNode);
            TreeNode project = GetProjectNode(this.SelectedNode);
            PortableSettingsProvider p = PortableSettingsProvider.Provider();
            p.AddLink(project, nodes[0], this.SourceProject, this.SourceNode, false);
            p.GetWebsiteLinks(project, false);

        }

        /// <summary>
        /// Same as the all-projects item but for the selected project only, which is reloaded even
        /// if it had no links in memory.
        /// </summary>
        private void deleteSavedLinksToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            PortableSettingsProvider p = PortableSettingsProvider.Provider();
            p.DeleteSavedLinks(this.SelectedNode, false);
            (this.SelectedNode.Tag as UpdatesInfo).Links = null;
            List<TreeNode> updated = new List<TreeNode>();
            updated.Add(this.SelectedNode);
            ResetLinks(updated);
        }

        /// <summary>
        /// An unloaded project allows only loading its updates ini, FTP properties, removal and
        /// folder creation, and none of them while a job runs; a loaded project enables everything
        /// when idle and then narrows the upload items.
        /// </summary>
        private void ctxProject_Opening(object sender, CancelEventArgs e)
        {
            if (this.SelectedNode.Nodes.Count == 0)
            {
                foreach (ToolStripItem it in this.ctxProject.Items)
                    it.Enabled = false;
                if (!this.DownLoading)
                {
                    refreshToolStripMenuItem.Enabled = true;
                    setFTPPropertiesToolStripMenuItem.Enabled = true;
                    removeProjectToolStripMenuItem.Enabled = true;
                    createFolderToolStripMenuItem.Enabled = true;
                }
                return;
            }
            foreach (ToolStripItem it in this.ctxProject.Items)
                it.Enabled = !this.DownLoading;
            EnableUploadActions();
        }

        private void ctxFolder_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem it in this.ctxFolder.Items)
                it.Enabled = !this.DownLoading;
            EnableUploadActions();
            EnableLinkActions();
            EnableCertificateActions();
        }
        private void ctxFile_Opening(object sender, CancelEventArgs e)
        {
            foreach (ToolStripItem it in this.ctxFile.Items)
                it.Enabled = !this.DownLoading;
            EnableUploadActions();
            EnableCertificateActions();
        }
        /// <summary>
        /// Reloads every project's updates ini in one job.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            ClearSource();
            DownloadUpdatesIni dlini = new DownloadUpdatesIni(this.tvProjects, CompareType, this.ctxFolder, this.ctxFile, this.lblStatus);
            RequestDownloadUpdatesIni(dlini);
        }

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ClearSource();
            DownloadUpdatesIni dlini = new DownloadUpdatesIni(this.SelectedNode, CompareType, this.ctxFolder, this.ctxFile, this.lblStatus);
            RequestDownloadUpdatesIni(dlini);
        }
        /// <summary>
        /// Runs on the worker thread; the Download object passed as argument gets the worker and
        /// the event args.
        /// </summary>
        private void bwDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            ((Download)e.Argument).Start((BackgroundWorker)sender, e);
        }

        /// <summary>
        /// ProgressPercentage carries a code, not a percentage: UPDATE_STATUS brings status text,
        /// UPDATE_NODE a node to uncheck, and any other value the Download whose totals are shown.
        /// This handler runs on the UI thread, so the label and node can be changed here.
        /// </summary>
        private void bwDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == (int)ProgressCode.UPDATE_STATUS)
            {
                this.lblStatus.Text = (string)e.UserState;
                return;
            }
            if (e.ProgressPercentage == (int)ProgressCode.UPDATE_NODE)
            {
                ((TreeNode)e.UserState).Checked = false;
                return;
            }
            Download dl = (Download)e.UserState;
            string TotalSize = ConvertToSizeString(dl.TotalSize);
            string CurrentSize = ConvertToSizeString(dl.TransferredSize);
            this.lblTransferred.Text = "Downloaded " + CurrentSize + " of " + TotalSize;
        }

        /// <summary>
        /// EnableControls writes "Done" first; a non-null result replaces it and a cancel replaces
        /// it with "Cancelled". Error and Cancelled are tested before Result is read, because
        /// reading Result throws in both of those cases.
        /// </summary>
        private void bwDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.lblTransferred.Text = "";
            EnableControls();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                return;
            }
            if (!e.Cancelled && e.Result != null)
                this.lblStatus.Text = (string)e.Result;
            if (!e.Cancelled)
                return;
            this.lblStatus.Text = "Cancelled";
        }

        private void bwUpload_DoWork(object sender, DoWorkEventArgs e)
        {
            ((Upload)e.Argument).Start((BackgroundWorker)sender, e);
        }

        private void bwUpload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == (int)ProgressCode.UPDATE_STATUS)
            {
                this.lblStatus.Text = (string)e.UserState;
                return;
            }
            Upload dl = (Upload)e.UserState;
            string TotalSize = ConvertToSizeString(dl.TotalSize);
            string CurrentSize = ConvertToSizeString(dl.TransferredSize);
            this.lblTransferred.Text = "Uploaded " + CurrentSize + " of " + TotalSize;
        }

        /// <summary>
        /// Also serves as the first step of the updates-ini completion below.
        /// </summary>
        private void bwUpload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.lblTransferred.Text = "";
            EnableControls();
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                return;
            }
            if (!e.Cancelled)
                return;
            this.lblStatus.Text = "Cancelled";
        }
        /// <summary>
        /// Reuses the upload completion for re-enabling and error display, then shows the result
        /// and imports saved links before saved folders, both of which need the freshly loaded
        /// nodes. The imports run after an error too, on whatever nodes exist.
        /// </summary>
        private void bwDownloadUpdatesIni_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bwUpload_RunWorkerCompleted(sender, e);
            if (e.Error == null && e.Result != null)
                this.lblStatus.Text = (string)e.Result;
            ImportSavedLinks();
            ImportSavedFolders();
        }

        /// <summary>
        /// Idle: starts one download of checked nodes across all projects if at least one checked
        /// project is loaded, else just reports Done. Busy: cancels only the bwDownload field's
        /// worker.
        /// </summary>
        private void btnDownload_Click(object sender, EventArgs e)
        {
            if (!this.DownLoading)
            {
                foreach (TreeNode tn in this.tvProjects.Nodes)
                {
                    if (tn.Checked && tn.Nodes.Count != 0)
                    {
                        DisableControls();
                        this.bwDownload.RunWorkerAsync(new Download(this.tvProjects.Nodes, Download.DownloadMode.Checked,Download.LevelType.Project,this.chkPreserveState.Checked));
                        return;
                    }
                }
                this.lblStatus.Text = "Done";
                return;
            }
            if (this.bwDownload.IsBusy)
            {
                this.bwDownload.CancelAsync();
            }
        }

        private void cboLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the static level changes; check marks already set stay until the next
            // comparison.
            DownloadLevel = (Download.LevelType)this.cboLevel.SelectedIndex;
        }

        /// <summary>
        /// Shared by the three compare radio buttons.
        /// </summary>
        private void rbVersion_Click(object sender, EventArgs e)
        {
            (sender as RadioButton).Checked = true;
        }

        /// <summary>
        /// Also handles the link menu's Download item.
        /// </summary>
        private void downloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableControls();
            this.bwDownload.RunWorkerAsync(new Download(this.SelectedNode,Download.DownloadMode.All, Download.LevelType.Project,this.chkPreserveState.Checked));
        }

        /// <summary>
        /// The dialog is prefilled with the node's local path, whose directory is created first;
        /// the chosen file name becomes the download target.
        /// </summary>
        private void downloadAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sv = new SaveFileDialog();
            FileInfo d = new FileInfo(GetNodePath(this.SelectedNode));
            if (!d.Directory.Exists)
                d.Directory.Create();
            sv.FileName = d.FullName;
            sv.InitialDirectory = d.Directory.FullName;
            if (sv.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.lblStatus.Text = "Cancelled";
                return;
            }
            DisableControls();
            this.bwDownload.RunWorkerAsync(new Download(this.SelectedNode, Download.DownloadMode.All, Download.LevelType.Project, sv.FileName,this.chkPreserveState.Checked));
        }

        /// <summary>
        /// Checked mode, limited to the selected node.
        /// </summary>
        private void downloadUpdatedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableControls();
            this.bwDownload.RunWorkerAsync(new Download(this.SelectedNode, Download.DownloadMode.Checked,Download.LevelType.Project,this.chkPreserveState.Checked));
        }

        private void downloadAllAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectDownloadAs(Download.DownloadMode.All);
        }

        private void downloadUpdatedAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectDownloadAs(Download.DownloadMode.Checked);
        }

        private void downloadAllToolStripMenuItem_Click(object sender, EventArgs e)
        {

            DisableControls();
            this.bwDownload.RunWorkerAsync(new Download(this.SelectedNode, Download.DownloadMode.All, Download.LevelType.Project,this.chkPreserveState.Checked));
        }

        /// <summary>
        /// Same as Download All but in Exact mode.
        /// </summary>
        private void downloadExactToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DisableControls();
            Download dl = new Download(this.SelectedNode, Download.DownloadMode.Exact, Download.LevelType.Project, this.chkPreserveState.Checked);
            this.bwDownload.RunWorkerAsync(dl);
        }

        /// <summary>
        /// Writes the updates ini for the selected project, then its index file.
        /// </summary>
        private void generateUpdatesiniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GenerateUpdatesIniFile uf = new GenerateUpdatesIniFile(this.SelectedNode);
            uf.Generate();
            GenerateIndexFile indexfile = new GenerateIndexFile(this.SelectedNode);
            indexfile.Generate();
        }
        /// <summary>
        /// Synchronize with "*" takes every local file; Add New Scripts passes "*.script".
        /// </summary>
        private void addNewFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GenerateUpdatesIniFile uf = new GenerateUpdatesIniFile(this.SelectedNode);
            uf.Synchronize(ctxFolder, ctxFile, "*");
        }

        private void addNewScriptsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GenerateUpdatesIniFile uf = new GenerateUpdatesIniFile(this.SelectedNode);
            uf.Synchronize(ctxFolder, ctxFile, "*.script");
        }

        /// <summary>
        /// Shared by Delete Folder, Delete File and Delete Link. The node is stored as an exclude
        /// for its project, then removed from the tree only; no local file is touched here.
        /// SelectedNode is cleared, so the menus need a new right click.
        /// </summary>
        private void deleteFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode p=GetProjectNode(this.SelectedNode);
            PortableSettingsProvider SettingsProvider = PortableSettingsProvider.Provider();
            SettingsProvider.AddExclude(p, this.SelectedNode, false);
            SettingsProvider.GetWebsiteLinks(p, false);
            this.SelectedNode.Parent.Nodes.Remove(this.SelectedNode);
            this.SelectedNode = null;
        }

        private void uploadUpdatesiniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Upload up = new Upload(new FileInfo(System.Environment.CurrentDirectory + "\\Projects\\updates.ini").FullName, this.SelectedNode, "updates.ini");

            if (up.URL.Length == 0)
            {
                this.lblStatus.Text = "Cancelled";
                return;

            }
            DisableControls();
            this.bwUpload.RunWorkerAsync(up);
        }

        /// <summary>
        /// Prefills the dialog from the stored FTP settings for the site, then writes the edited
        /// values into the settings element for that site. Cancel or an empty FTP URL leaves the
        /// stored values as they were.
        /// </summary>
        private void setFTPPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FTPProperties fp = new FTPProperties();
            fp.Website = (this.SelectedNode.Tag as UpdatesInfo).URL;
            // stored under the project URL up to its first '/', where Upload looks them up
            string site = fp.Website.Split('/')[0];
            PortableSettingsProvider provider = PortableSettingsProvider.Provider();
            if (provider.AreFtpPropertiesSet(site, false))
            {
                PortableSettingsProvider.FtpElement stored = provider.GetFTPProperties(site, false);
                fp.URL = stored.FtpWebsite;
                fp.Path = stored.Path;
                fp.Username = stored.Username;
                fp.Password = stored.Password;
            }
            if (fp.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
                return;
            if (fp.URL.Length == 0)
                return;
            PortableSettingsProvider.FtpElement ftp = provider.GetFTPProperties(site, false);
            ftp.FtpWebsite = fp.URL;
            ftp.Path = fp.Path;
            ftp.Username = fp.Username;
            ftp.Password = fp.Password;
        }

        private void uploadFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Upload up = new Upload(this.SelectedNode);
            DisableControls();
            this.bwUpload.RunWorkerAsync(up);
        }

        /// <summary>
        /// Same as Upload Folder; Upload receives only the node.
        /// </summary>
        private void uploadFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Upload up = new Upload(this.SelectedNode);
            DisableControls();
            this.bwUpload.RunWorkerAsync(up);
        }

        /// <summary>
        /// Empty names and URLs already in the tree, compared ignoring case, are ignored. Checking
        /// the new node fires AfterCheck, which loads its updates ini at once.
        /// </summary>
        private void addNewServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNewServer an = new AddNewServer();
            if (an.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
                return;
            if (an.WebServer.Length == 0)
                return;
            foreach (TreeNode tn in this.tvProjects.Nodes)
            {
                if (string.Compare((tn.Tag as UpdatesInfo).URL, an.WebServer, true) == 0)
                {
                    return;
                }
            }
            AddServer(an.WebServer).Checked=true;
            
        }

        /// <summary>
        /// Writes every project URL and the checked ones as comma lists, in tree order, to the ini
        /// in the current directory, even when startup read another ini.
        /// </summary>
        private void saveWinbuilderiniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StringBuilder projects = new StringBuilder();
            StringBuilder selected = new StringBuilder();
            foreach (TreeNode tn in this.tvProjects.Nodes)
            {
                UpdatesInfo ui = tn.Tag as UpdatesInfo;
                if (projects.Length!=0)
                    projects.Append(",");
                projects.Append(ui.URL);
                if (tn.Checked)
                {
                    if (selected.Length != 0)
                        selected.Append(",");
                    selected.Append(ui.URL);
                }
            }
            IniFile ini = new IniFile(Path.Combine(Environment.CurrentDirectory,"WinBuilder.ini"));
            ini.IniWriteValue("Main", "WebServer",projects.ToString());
            ini.IniWriteValue("Main", "WebServer_Selected",selected.ToString());
        }

        /// <summary>
        /// Finds projects whose saved links take files from the removed project, removes it, then
        /// reloads those so their links to it disappear. A project listed more than once is
        /// reloaded once, as ResetLinks skips the repeat.
        /// </summary>
        private void removeProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            List<TreeNode> updated = new List<TreeNode>();
            foreach (TreeNode tn in this.tvProjects.Nodes)
            {
                UpdatesInfo ti = tn.Tag as UpdatesInfo;
                if (ti.Links == null)
                    continue;
                foreach (PortableSettingsProvider.TargetFolder tf in ti.Links)
                {
                    foreach (PortableSettingsProvider.SourceLink ss in tf.SourceProjects)
                    {
                        if (ss.Website == this.SelectedNode)
                        {
                            updated.Add(tn);
                        }
                    }
                }
            }
            this.tvProjects.Nodes.Remove(this.SelectedNode);
            ResetLinks(updated);
        }

        /// <summary>
        /// Walks up from the parent, so the chosen node has to sit below a project; the status
        /// shows the project URL and node text.
        /// </summary>
        private void setAsSourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SourceNode = this.SelectedNode;
            TreeNode p=this.SelectedNode.Parent;
            string Computer;
            while (true)
            {
                INodeType nt = (INodeType)p.Tag;
                if (nt.NodeType == NodeTypes.Project)
                {
                    UpdatesInfo ui = nt as UpdatesInfo;
                    Computer=ui.URL;
                    SourceProject=p;
                    break;
                }
                p = p.Parent;
            }
            this.lblStatus.Text="Set source node " + Computer+": " +this.SourceNode.Text;
        }

        /// <summary>
        /// Refreshes certification data for a file node, or recursively for every file under a
        /// folder.
        /// </summary>
        void UpdateCertification(TreeNode Node, GenerateUpdatesIniFile uf)
        {
            if ((Node.Tag as INodeType).NodeType == NodeTypes.File)
            {
                uf.UpdateCertification(Node);
                return;
            }
            foreach (TreeNode tn in Node.Nodes)
            {
                if ((tn.Tag as INodeType).NodeType == NodeTypes.File)
                    uf.UpdateCertification(tn);
                else
                    UpdateCertification(tn, uf);
            }
        }

        /// <summary>
        /// Runs certify.exe from the current directory and waits for it on the UI thread, then
        /// re-reads certificates into the node data. A folder takes two runs, *.script then
        /// *.project; a file takes one run on its quoted path. IsRemove adds /X and wins over
        /// IsCertify3, which adds /3; /Q always comes last. Example, folder with Certify(3):
        /// /P:*.script /D:"&lt;path&gt;" /3 /Q.
        /// </summary>
        void RunCertify(bool IsRemove, bool IsCertify3)
        {

            NodeTypes nt = (SelectedNode.Tag as INodeType).NodeType;

            string path = GetNodePath(SelectedNode);

            this.lblStatus.Text = "Running certify.exe";
            // Repaints the status now, since the UI thread blocks in WaitForExit below.
            this.statusStrip1.Update();
            Process certprocess = new Process();
            ProcessStartInfo certinfo = new ProcessStartInfo();
            certinfo.FileName = Path.Combine(Environment.CurrentDirectory, "certify.exe");
            certinfo.UseShellExecute = false;
            certinfo.WindowStyle = ProcessWindowStyle.Hidden;
            certinfo.WorkingDirectory = Environment.CurrentDirectory;
            if (nt == NodeTypes.Folder)
            {
                certinfo.Arguments = "/P:*.script /D:\"" + path + "\"";
            }
            else
            {
                certinfo.Arguments = "\"" + path + "\"";
            }
            if (IsRemove)
            {
                certinfo.Arguments += " /X";
            }
            else if (IsCertify3)
            {
                certinfo.Arguments += " /3";
            }
            certinfo.Arguments += " /Q";
            certinfo.CreateNoWindow = true;
            certprocess.StartInfo = certinfo;
            certprocess.Start();
            certprocess.WaitForExit();
            if (nt == NodeTypes.Folder)
            {
                // certify the project files of the folder as well
                certinfo.Arguments = "/P:*.project /D:\"" + path + "\"";
                if (IsRemove)
                {
                    certinfo.Arguments += " /X";
                }
                else if (IsCertify3)
                {
                    certinfo.Arguments += " /3";
                }
                certinfo.Arguments += " /Q";
                // A new Process for the second run, reusing the same start info.
                certprocess = new Process();
                certprocess.StartInfo = certinfo;
                certprocess.Start();
                certprocess.WaitForExit();
            }
          

            GenerateUpdatesIniFile uf = new GenerateUpdatesIniFile(this.SelectedNode);
            UpdateCertification(this.SelectedNode, uf);
            // Only a file node's details are redrawn, since its certificate may have changed.
            if ((this.SelectedNode.Tag as INodeType).NodeType == NodeTypes.File)
                DisplayFileDetails(SelectedNode, this.SelectedNode.Tag as UpdatesFile);
            this.lblStatus.Text = "Done";
        }

        private void certifyScriptsToolStripMenuItem_Click(object sender, EventArgs e)
        {

            RunCertify(false, false);
        }

        private void removeCertificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // IsRemove wins, so this runs with /X only.
            RunCertify(true,true);
        }

        private void certify3ScriptsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunCertify(false, true);
        }

        private void certify3ScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // File-node counterpart of Certify(3) Scripts, with the same call.
            RunCertify(false, true);
        }

        /// <summary>
        /// Each chosen file must lie inside the node's local folder, and its relative part goes to
        /// UpdateNode. Example: folder C:\P\Tools and file C:\P\Tools\sub\a.script give
        /// "sub\a.script". The first file outside stops the loop; files before it stay added.
        /// </summary>
        private void addSelectedFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GenerateUpdatesIniFile uf = new GenerateUpdatesIniFile(this.SelectedNode);
            OpenFileDialog of = new OpenFileDialog();
            string path = GetNodePath(this.SelectedNode);
            of.InitialDirectory = path;
            of.Multiselect = true;
            of.Filter = "Script Files(*.script)|*.script|All Files(*.)|*.*";
            of.FilterIndex = 0;
            if (of.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;

            // Mono's dialogs join paths with '/', the node paths with '\'
            path = path.Replace('/', '\\');
            foreach (string name in of.FileNames)
            {
                string fi = name.Replace('/', '\\');
                // The trailing backslash keeps a sibling such as Tools2 from passing as inside
                // Tools.
                if (!fi.ToLower().StartsWith((path+"\\").ToLower()))
                {
                    this.lblStatus.Text = "Invalid path selected";
                    return;
                }
                // The +1 skips that backslash.
                string NodePath = fi.Substring(path.Length+1);
                uf.UpdateNode(this.SelectedNode, NodePath, this.ctxFolder, this.ctxFile);
            }

        }

        /// <summary>
        /// Edits the file's web path in memory and redraws the details.
        /// </summary>
        private void setWebSitePathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetWebPath swp = new SetWebPath();
            UpdatesFile uf = this.SelectedNode.Tag as UpdatesFile;
            swp.WebsitePath = uf.Path;
            if (swp.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                return;
            uf.Path = swp.WebsitePath;
            DisplayFileDetails(this.SelectedNode, uf);
        }

        /// <summary>
        /// Adds a chain of new folder nodes below the selected node, one per segment of the chosen
        /// folder after the node's local path. Example: a project node's path is
        /// &lt;cwd&gt;\Projects, so choosing &lt;cwd&gt;\Projects\A\B adds A with child B.
        /// </summary>
        private void createFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {

            FolderBrowserDialog of = new FolderBrowserDialog();
            of.ShowNewFolderButton = true;

            string path = GetNodePath(this.SelectedNode);
            of.SelectedPath = path;
            if (of.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                return;

            // Mono's dialogs join paths with '/', the node paths with '\'
            path = path.Replace('/', '\\');
            string selected = of.SelectedPath.Replace('/', '\\');
            if (!selected.StartsWith(path, StringComparison.CurrentCultureIgnoreCase))
            {
                this.lblStatus.Text = "Invalid path selected";
                return;
            }
            // The +1 skips the separator after the node's path.
            string NodePath = selected.Substring(path.Length + 1);
            string[] NodePaths=NodePath.Split('\\');
            TreeNode tn = this.SelectedNode;
            foreach (string p in NodePaths)
            {
                TreeNode target = new TreeNode(p);
                target.Name = p.ToLower();
                UpdatesFolder uf = new UpdatesFolder();
                target.Tag = uf;
                target.ImageIndex = (int)NodeTypes.Folder;
                target.SelectedImageIndex = target.ImageIndex;

                target.ContextMenuStrip = this.ctxFolder;
                tn.Nodes.Add(target);
                tn = target;
            }
            this.lblStatus.Text = "Node " + NodePath + " added";
            this.SelectedNode.Expand();
        }

        /// <summary>
        /// Sets where a folder lives locally. If the chosen folder sits directly in the parent's
        /// local path only its name is stored, keeping the path relative; anywhere else the full
        /// path is stored, which GetTreeNodePath treats as absolute. Example: parent
        /// &lt;cwd&gt;\Projects\Tools, choosing ...\Tools\Other stores "Other", choosing D:\Other
        /// stores "D:\Other". The result is then saved for the project.
        /// </summary>
        private void setLocalFolderNameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fb = new FolderBrowserDialog();
            fb.RootFolder = System.Environment.SpecialFolder.MyComputer;
            string Current = GetNodePath(this.SelectedNode.Parent);
            DirectoryInfo d = new DirectoryInfo(Current);
            if (!d.Exists)
                d.Create();
            fb.SelectedPath = GetNodePath(this.SelectedNode.Parent);
            if (fb.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                this.lblStatus.Text = "Cancelled";
                return;
            }
            
            DirectoryInfo sf = new DirectoryInfo(fb.SelectedPath);
            // Separators are made backslashes on both sides and compared ignoring case.
            if (string.Compare(Current.Replace('/', '\\'), sf.Parent.FullName.Replace('/', '\\'), true) != 0)
                (this.SelectedNode.Tag as UpdatesFolder).LocalFolder = fb.SelectedPath;
            else
                (this.SelectedNode.Tag as UpdatesFolder).LocalFolder = sf.Name;
            ResetDetails();
            DisplayFolderDetails(this.SelectedNode);

            AddFolder(this.SelectedNode, false);
        }

        /// <summary>
        /// The parameter shadows the IsRoaming constant; the caller here passes false.
        /// </summary>
        private void AddFolder(TreeNode tn, bool IsRoaming)
        {
            TreeNode pr = GetProjectNode(tn);
            PortableSettingsProvider sp = PortableSettingsProvider.Provider();
            sp.AddFolder(pr, tn, IsRoaming);
        }

        /// <summary>
        /// Re-evaluates check marks in each project for which saved local folders were found.
        /// </summary>
        private void ImportSavedFolders()
        {
            PortableSettingsProvider sp = PortableSettingsProvider.Provider();
            foreach (TreeNode pr in this.tvProjects.Nodes)
            {
                if (!sp.GetWebsiteFolders(pr, false))
                    continue;
                CheckFiles(pr, false);
            }
        }

        /// <summary>
        /// Recomputes check marks below node and returns whether any evaluated file ended checked.
        /// File nodes are evaluated only when CheckFile is on, which turns on below the first
        /// folder that has a LocalFolder and stays on in its subtree; elsewhere files keep their
        /// marks. Each folder, and the starting node, gets Checked from its subtree, overwriting
        /// earlier marks.
        /// </summary>
        private bool CheckFiles(TreeNode node, bool CheckFile)
        {
            bool check = false;
            foreach (TreeNode fldr in node.Nodes)
            {
                INodeType nt=fldr.Tag as INodeType;
                switch (nt.NodeType)
                {
                    default:
                        break;
                    case NodeTypes.File:
                        if (CheckFile)
                        {
                            if (File.Exists(GetNodePath(fldr)))
                                GetChecked(fldr, GetNodePath(fldr), CompareType);
                            else
                            {
                                // Missing local file: checked when its level is within
                                // DownloadLevel.
                                fldr.Checked = (fldr.Tag as UpdatesFile).DownLoadLevel <= (int)DownloadLevel;
                                GetChecked(fldr);
                            }
                            check |= fldr.Checked;
                        }
                        break;
                    case NodeTypes.Folder:
                        UpdatesFolder uf = fldr.Tag as UpdatesFolder;
                        bool LocalExists = !string.IsNullOrEmpty(uf.LocalFolder);
                        // Example: project > A (no LocalFolder) > B (LocalFolder D:\B) > f: files
                        // directly in A are not evaluated, f is compared, and A ends checked only
                        // if something under B is.
                        bool childcheck=CheckFiles(fldr,LocalExists || CheckFile);
                        check |= childcheck;
                        break;
                }
            }
            node.Checked = check;
            return check;
        }

    }
}
