/*
 * Fetches an updates.ini file over HTTP for each chosen project node and turns its sections into
 * folder and file nodes under that project in a TreeView. Start runs as a BackgroundWorker DoWork
 * handler: GetUpdatesDotIni downloads and filters each file, then passes the lines on through
 * ReportProgress, and ProgressChanged clears the project node and replays those lines. During the
 * replay, ProcessSection swaps the LineHandler delegate so that each following line goes to the
 * info, updates or ignore handler. The shared Nodes, CurrentFolder and CurrentNode state links
 * folder lines to the sections that come after them. The worker must have progress reporting
 * enabled, and only projects added before Start are fetched.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;

namespace WBDownload
{
    class DownloadUpdatesIni
    {
        /// <summary>
        /// Pairs a project node with its filtered updates.ini lines, so that one ReportProgress
        /// call carries both to ProgressChanged.
        /// </summary>
        private class Project
        {
            private TreeNode _pn;
            private List<string> _updatelines;

            public TreeNode ProjectNode { get { return _pn; } set { _pn = value; } }
            public List<string> Lines { get { return _updatelines; } set { _updatelines = value; } }

            public Project(TreeNode tn, List<string> lines)
            {
                ProjectNode = tn;
                Lines = lines;
            }
        }

        /// <summary>
        /// Handler for the lines that follow the current section header; ProcessSection reassigns
        /// it at each header.
        /// </summary>
        private ProcessValue LineHandler;
        private List<TreeNode> Projects { get; set; }
        private BackgroundWorker Worker { get; set; }
        private Dictionary<string, TreeNode> Nodes { get; set; }
        /// <summary>
        /// Folder of the current updates section relative to Projects: empty for the root section,
        /// null once a section is rejected.
        /// </summary>
        private string CurrentFolder;
        /// <summary>
        /// Set only when a project lacks an [info] section; a later invalid project overwrites it,
        /// so only the last such message becomes the worker result.
        /// </summary>
        private string Message;
        /// <summary>
        /// Node that receives the folder and file nodes of the current section.
        /// </summary>
        private TreeNode CurrentNode;
        private Download.CompareType VersionCompare { get; set; }
        private ContextMenuStrip ctxFolder { get; set; }
        private ContextMenuStrip ctxFile { get; set; }
        private ToolStripStatusLabel lblStatus { get; set; }

        /// <summary>
        /// Queues only the top-level nodes of the tree that are checked; unchecked roots and all
        /// child nodes are skipped.
        /// </summary>
        public DownloadUpdatesIni(
                TreeView tv,
                Download.CompareType CompareByVersion,
                ContextMenuStrip ctxfolder,
                ContextMenuStrip ctxfile,
                ToolStripStatusLabel lblstatus)
        {
            VersionCompare = CompareByVersion;
            ctxFolder = ctxfolder;
            ctxFile = ctxfile;
            lblStatus = lblstatus;

            Projects = new List<TreeNode>();
            foreach (TreeNode tn in tv.Nodes)
            {
                if (tn.Checked)
                    Projects.Add(tn);
            }
        }

        /// <summary>
        /// Queues a single project node; more can be added with AddProjectToDownload before Start.
        /// </summary>
        public DownloadUpdatesIni(
                TreeNode tn,
                Download.CompareType CompareByVersion,
                ContextMenuStrip ctxfolder,
                ContextMenuStrip ctxfile,
                ToolStripStatusLabel lblstatus)
        {
            VersionCompare = CompareByVersion;
            ctxFolder = ctxfolder;
            ctxFile = ctxfile;
            lblStatus = lblstatus;

            Projects = new List<TreeNode>();
            Projects.Add(tn);
        }

        public void AddProjectToDownload(TreeNode tn)
        {
            Projects.Add(tn);
        }

        public void GetUpdatesDotIni(TreeNode tn)
        {
            List<string> lines = new List<string>();          // update lines from updates.ini

            // The node text may end in "(Title)" once ProcessInfoLine has run, so "host/proj(My
            // Title)" becomes "host/proj" before it is used as the URL.
            string uri = tn.FullPath;
            int index = uri.IndexOf("(");
            if (index >= 0)            // (Title) tag on the end - remove it
                uri = uri.Substring(0, index);

            // Progress 0 makes ProgressChanged show this project in the status bar and clear its
            // old children.
            Worker.ReportProgress(0, tn);             // show what project is being checked in status

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + uri + "/updates.ini");
            request.MaximumAutomaticRedirections = 1;
            // This limit is in kilobytes, so response headers longer than 4 KB make the request
            // fail.
            request.MaximumResponseHeadersLength = 4;
            request.Credentials = CredentialCache.DefaultCredentials;

            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    Stream resStream = response.GetResponseStream();

                    StreamReader stream = new StreamReader(resStream, Encoding.UTF8);

                    while (true)
                    {
                        string inputline = stream.ReadLine();
                        if (inputline == null)
                            break;

                        // This empty-check runs before trimming, so a line of only spaces still
                        // becomes an empty entry; the handlers ignore it later because it has no
                        // '=' and no known key.
                        if (inputline.Length == 0)
                            continue;

                        inputline = inputline.Trim();
                        // Section headers are kept, lines starting with ';' are dropped as
                        // comments, and all other lines are kept trimmed.
                        if (inputline.StartsWith("[") && inputline.EndsWith("]"))
                            lines.Add(inputline);
                        else if (!inputline.StartsWith(";"))
                            lines.Add(inputline);
                    }
                    response.Close();
                    stream.Close();
                }
            }
            catch (WebException) { return; }

            bool ok = false;
            foreach (string line in lines)
            {
                // The check ignores case, so "[Info]" or "[INFO]" also makes the file valid.
                if (line.ToLower().StartsWith("[info]"))
                {
                    ok = true;
                    break;
                }
            }
            if (!ok)
            {
                // Handed on as the result: the "Done" at the end of the work would hide the status.
                Message = uri + " is not a valid winbuilder project";
                return;
            }

            // Progress 1 hands the lines to ProgressChanged, where the tree for this project is
            // built.
            Worker.ReportProgress(1, new Project(tn, lines));             // report it
        }

        public void Start(object bw, DoWorkEventArgs e)
        {
            Worker = bw as BackgroundWorker;
            // Section and folder lines name a folder without regard to letter case.
            Nodes = new Dictionary<string, TreeNode>(StringComparer.OrdinalIgnoreCase);

            Worker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);

            // Projects are fetched one after another, each request blocking until its response is
            // read or fails.
            foreach (TreeNode project in Projects)
                GetUpdatesDotIni(project);
            // Stays null when every project had an [info] section.
            e.Result = Message;
        }

        /// <summary>
        /// Section is the trimmed text between the brackets. Only a first segment of "updates"
        /// reaches the folder logic below; "info" and every other name return at once. For example,
        /// "Updates\Tools\Sub" sets CurrentFolder to "Tools\Sub".
        /// </summary>
        private void ProcessSection(TreeNode node, string Section)
        {
            string[] split = Section.Split('\\');

            switch (split[0].ToLower())
            {
                case "updates": LineHandler = ProcessUpdatesLine; break;          // we have updates	
                case "info": LineHandler = ProcessInfoLine; return;                         // we have info
                default:
                    LineHandler = IgnoreLine;                   // another section: its lines are no files
                    return;
            }

            if (split.Length == 1)                          // root updates section
            {
                CurrentFolder = "";
                CurrentNode = node;
                return;
            }

            // Relies on "updates\" being exactly 8 characters long.
            CurrentFolder = Section.Substring(8);           // remove 'updates\' off the start	
            // Rejects a leading backslash, an empty name as in "updates\", and any folder that
            // resolves outside Projects, such as "..\x".
            if (CurrentFolder.StartsWith("\\") || (CurrentFolder.Length == 0) || !IsInsideProjects(CurrentFolder))
            {
                CurrentFolder = null;
                LineHandler = IgnoreLine;
                return;
            }

            // The folder must already be in Nodes from an earlier "folder" line, otherwise the
            // section's lines are ignored.
            if (!Nodes.TryGetValue(CurrentFolder, out CurrentNode))
                LineHandler = IgnoreLine;
        }

        /// <summary>
        /// Fills the project's UpdatesInfo tag from key=value lines; keys ignore case and unknown
        /// keys are skipped.
        /// </summary>
        private void ProcessInfoLine(TreeNode node, string line)
        {
            string[] split = line.Split('=');
            UpdatesInfo tag = (UpdatesInfo)node.Tag;

            switch (split[0].ToLower())
            {
                case "version": tag.Version = split[1]; break;
                case "title":
                    tag.Title = split[1];
                    // The text becomes URL(Title), which is why GetUpdatesDotIni and
                    // ProgressChanged cut the text at '('.
                    node.Text = tag.URL + "(" + tag.Title + ")";
                    break;
                case "beta": tag.Beta = split[1]; break;
                case "website": tag.WebSite = split[1]; break;
            }
        }

        /// <summary>
        /// The line is split at its first '=' only, so the value may contain further '=' signs. A
        /// value of "folder" declares a folder; any other value describes a file in the current
        /// section.
        /// </summary>
        private void ProcessUpdatesLine(TreeNode node, string line)
        {
            int index = line.IndexOf('=');

            if (index < 0)
                return;

            string[] split = new string[2];               // 0 is filename, 1 is the md5, if its a folder,folder
            split[0] = line.Substring(0, index);
            split[1] = line.Substring(index + 1);

            if (split[1].ToLower() == "folder")           // Folder 
            {
                if (!IsInsideProjects(split[0]))
                    return;

                // Only the last path segment is shown, so "Tools\Sub=folder" shows "Sub". The full
                // "Tools\Sub" is the key that a later [updates\Tools\Sub] section looks up.
                int indexof = split[0].LastIndexOf('\\');
                string name;
                if (indexof < 0)
                    name = split[0];
                else
                    name = split[0].Substring(indexof + 1);

                TreeNode folder = new TreeNode(name);
                folder.Name = name.ToLower();
                folder.Tag = new UpdatesFolder();

                folder.ImageIndex = (int)NodeTypes.Folder;                      // folder
                folder.SelectedImageIndex = folder.ImageIndex;
                folder.ContextMenuStrip = ctxFolder;

                // A path already declared, ignoring case, is skipped, so a repeated folder line
                // adds no second node.
                if (!Nodes.ContainsKey(split[0]))
                {
                    CurrentNode.Nodes.Add(folder);
                    Nodes.Add(split[0], folder);
                }
            }
            else
            {
                // path,MD5,size or path,MD5,version,title,description,author,contact,size,downloadlevel 
                if (!IsInsideProjects(CurrentFolder + "\\" + split[0]))
                    return;

                string[] tag = split[1].Split(',');           // storage for update tags

                TreeNode file = new TreeNode(split[0]);
                file.Name = file.Text.ToLower();

                UpdatesFile tagf = new UpdatesFile();

                tagf.Path = tag[0];
                tagf.MD5 = tag[1];

                // More than three fields means the extended format. Any parse error inside the try
                // is swallowed, keeping whatever fields were set before it.
                if (tag.Length > 3)
                {
                    try
                    {
                        file.ImageIndex = 4;     // page
                        tagf.Version = tag[2];
                        tagf.Title = frmProjects.FixEscapeSequences(tag[3]);
                        tagf.Description = frmProjects.FixEscapeSequences(tag[4]);

                        if (tag.Length > 5)
                            tagf.Author = frmProjects.FixEscapeSequences(tag[5]);
                        if (tag.Length > 6)
                            tagf.Contact = frmProjects.FixEscapeSequences(tag[6]);
                        if (tag.Length > 7)
                            tagf.FileSize = Convert.ToInt64(tag[7].Substring(1));
                        else
                            tagf.FileSize = 0;
                        if (tag.Length > 8)
                            tagf.DownLoadLevel = Convert.ToInt32(tag[8]);
                        else
                            tagf.DownLoadLevel = 2;

                        if (tag.Length > 9)
                            tagf.Certificate = tag[9];
                        else
                            tagf.Certificate = "";

                        if (tag.Length > 10)
                            tagf.Certificate = tag[10];
                    }
                    catch { }
                }
                else
                {
                    file.ImageIndex = (int)NodeTypes.File;           // application for unknown
                    // path,MD5,size

                    tagf.FileSize = Convert.ToInt64(tag[2].Substring(1));    // trim the 'S'
                    tagf.Version = "";
                    tagf.Title = "";
                    tagf.Description = "";
                    tagf.Author = "";
                    tagf.Contact = "";
                    tagf.DownLoadLevel = 2;
                }

                file.SelectedImageIndex = file.ImageIndex;
                file.Tag = tagf;
                file.ContextMenuStrip = ctxFile;

                file.ToolTipText = "http://" + (node.Tag as UpdatesInfo).URL + "/" + tagf.Path +
                                    Environment.NewLine +
                                    frmProjects.ConvertToSizeString(tagf.FileSize);     // display it here

                CurrentNode.Nodes.Add(file);

                // The local copy is looked up under Projects, using the current section's folder.
                FileInfo fi = new FileInfo(Environment.CurrentDirectory + "\\Projects\\" + CurrentFolder + "\\" + split[0]);
                if (fi.Exists)
                {
                    frmProjects.GetChecked(file, fi.FullName, VersionCompare);
                }
                else
                {
                    // A file not yet downloaded is checked when its level is within the chosen
                    // level: level 2 against a chosen level of 3 is checked, while level 3 against
                    // 2 is not.
                    file.Checked = tagf.DownLoadLevel <= (int)frmProjects.DownloadLevel;
                    frmProjects.GetChecked(file);
                }
            }
        }

        /// <summary>
        /// Path.GetFullPath collapses ".." segments, so any path that climbs out of Projects no
        /// longer starts with the base and returns false. The trailing backslash on the base keeps
        /// a sibling such as "ProjectsX" from matching.
        /// </summary>
        private static bool IsInsideProjects(string relative)
        {
            string baseDir = Path.GetFullPath(Environment.CurrentDirectory + "\\Projects\\");
            string full = Path.GetFullPath(baseDir + relative);
            return full.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        private void IgnoreLine(TreeNode node, string line)
        {
            // throw away the line.... its for a folder we ignore
        }
        void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage == 0)
            {
                TreeNode projectNode = e.UserState as TreeNode;

                string url = projectNode.FullPath;
                // Cuts at the first '(' or '/', so "host/proj(T)" is shown as "host".
                int index = url.IndexOfAny(new[] { '(', '/' });
                if (index >= 0)
                    url = url.Substring(0, index);

                lblStatus.Text = "Processing " + url;   // display it on the screen
                projectNode.TreeView.SelectedNode = projectNode;     // show the project being selected
                // Clears old children so that a refresh does not duplicate nodes.
                projectNode.Nodes.Clear();
            }
            else if (e.ProgressPercentage == 1)
            {
                Project p = e.UserState as Project;

                // Sections and lines are handled in file order, so folder lines must come before
                // the section that opens that folder; lines before the first section are ignored.
                LineHandler = IgnoreLine;
                foreach (string line in p.Lines)             // process the updates.ini file
                {
                    string trimmed = line.Trim();
                    if ((trimmed.StartsWith("[")) && (trimmed.EndsWith("]")))
                        ProcessSection(p.ProjectNode, trimmed.Substring(1, trimmed.Length - 2).Trim());
                    else
                        LineHandler(p.ProjectNode, trimmed); 

                }
                // Folder keys are per project; clearing them keeps one project's folders from
                // matching another project's sections.
                Nodes.Clear();

                PortableSettingsProvider.Provider().GetWebsiteLinks(p.ProjectNode,false);
            }
        }

        /// <summary>
        /// Signature shared by ProcessInfoLine, ProcessUpdatesLine and IgnoreLine, so
        /// ProcessSection can switch among them.
        /// </summary>
        private delegate void ProcessValue(TreeNode tn, string line);
    }
}
