/*
 * Downloads the files described by a WinForms tree of update nodes from project web servers into
 * folders under the working directory's Projects folder, running inside a BackgroundWorker. A
 * constructor fixes one node or a set of checked top-level nodes, a mode and a level. Start then
 * sums the expected sizes, walks folders recursively through DownloadFolder, and fetches each file
 * over HTTP in DownloadFile. Status text, byte progress and finished nodes go back to the caller
 * through ReportProgress tagged with ProgressCode values. When script state saving is on, state
 * from existing .script and script.project files is captured before they are overwritten and
 * written back afterwards, and Exact mode first deletes the non-.link files in the project's
 * folders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Windows.Forms;

using System.IO;
using System.Net;

using System.Security.Cryptography;
using System.Diagnostics;


namespace WBDownload
{
    /// <summary>
    /// One instance handles one download run, and Start resets its size counters at the beginning
    /// of each run.
    /// </summary>
    public class Download
    {
        public enum CompareType
        {
            Version,
            MD5,
            Certificate
        }
        /// <summary>
        /// All takes every file regardless of its check box, Checked takes only checked file and
        /// link nodes, and Exact cleans the destination folders first and then behaves as All.
        /// </summary>
        public enum DownloadMode
        {
            All,
            Checked,
            Exact,
        };

        /// <summary>
        /// Downloads a single node; DownloadNodes stays null, which is what sends Start down its
        /// single-node branch.
        /// </summary>
        public Download(TreeNode tn, Download.DownloadMode mode, Download.LevelType level, bool saveScriptState = false)
        {
            this.DownloadNodes = null;
            this.DownloadNode = tn;
            this.Mode = mode;
            this.DownloadLevel = level;
            this.RootPath = "";

            this.SaveScriptState = saveScriptState;
        }

        /// <summary>
        /// Only the checked nodes at the top level of the collection are kept; their unchecked
        /// descendants are filtered later by mode and level.
        /// </summary>
        public Download(TreeNodeCollection tn, Download.DownloadMode mode, Download.LevelType level, bool saveScriptState = false)
        {
            List<TreeNode> nodes = new List<TreeNode>();
            foreach (TreeNode n in tn)
            {
                if (n.Checked)
                    nodes.Add(n);
            }

            this.DownloadNodes = nodes;
            this.DownloadNode = null;
            this.Mode = mode;
            this.DownloadLevel = level;
            this.RootPath = "";

            this.SaveScriptState = saveScriptState;
        }

        /// <summary>
        /// nodepath replaces the destination that Start would otherwise compute from the tree, and
        /// when it is given Start does not prepare script state for this node.
        /// </summary>
        public Download(TreeNode tn, Download.DownloadMode mode, Download.LevelType level, String nodepath, bool saveScriptState = false) 
        {
            this.DownloadNodes = null;
            this.DownloadNode = tn;
            this.Mode = mode;
            this.DownloadLevel = level;
            this.RootPath = nodepath;

            this.SaveScriptState = saveScriptState;
        }

        /// <summary>
        /// A file is included when its DownLoadLevel is at most the integer value of the chosen
        /// level.
        /// </summary>
        public enum LevelType
        {
            Minimum,
            Recommended,
            Complete,
            Beta,
            Project = 5
        }

        /// <summary>
        /// Sum of the expected sizes of the selected files, adjusted in DownloadFile when the
        /// server reports a different length.
        /// </summary>
        public long TotalSize
        {
            get;
            set;
        }

        /// <summary>
        /// Bytes written so far; UPDATE_PROGRESS reports pass this instance, so the receiver can
        /// read this value together with TotalSize.
        /// </summary>
        public long TransferredSize
        {
            get;
            set;
        }

        private TreeNode DownloadNode
        {
            get;
            set;
        }

        private DownloadMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// Host-and-path prefix of the project's server, set whenever a node path is resolved, so
        /// it must be resolved before files of that project are fetched.
        /// </summary>
        private String ProjectURL
        {
            get;
            set;
        }

        private BackgroundWorker Worker
        {
            get;
            set;
        }

        private String Project
        {
            get;
            set;
        }

        private Download.LevelType DownloadLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Null when a single node is downloaded; otherwise the checked top-level nodes.
        /// </summary>
        private List<TreeNode> DownloadNodes
        {
            get;
            set;
        }

        private String RootPath
        {
            get;
            set;
        }

        /// <summary>
        /// Cleared after Exact mode has saved state once for each node, so that DownloadFile does
        /// not save it again per file.
        /// </summary>
        private bool SaveScriptState
        {
            get;
            set;
        }

        private SaveScriptState.SaveScriptState SaveState
        {
            get;
            set;
        }

        private RestoreScriptState.RestoreScriptState RestoreState
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at the parent of tn and climbs until a Root node is found, taking its URL and
        /// title (or its text if the title is empty); tn must have a Root ancestor, because the
        /// loop has no other exit.
        /// </summary>
        private void GetProjectInfo(TreeNode tn)
        {
            TreeNode tp = tn.Parent;
            for (; ; )
            {
                // walk up to the root node of the project
                INodeType nt = (INodeType)tp.Tag;
                switch (nt.NodeType)
                {
                    case NodeTypes.Root:
                        UpdatesInfo Info = (UpdatesInfo)nt;
                        this.ProjectURL = Info.URL;

                        if (Info.Title.Length > 0)
                            this.Project = Info.Title;
                        else
                            this.Project = tp.Text;
                        return;

                    default:
                        break;
                }

                tp = tp.Parent;
            }

        }

        /// <summary>
        /// Paths marked special by GetTreeNodePath are returned as they are; any other path is
        /// appended to path and returns null if the result would leave path, which DownloadFolder
        /// treats as a failed child.
        /// </summary>
        private String GetNodePath(String path, TreeNode tn)
        {
            bool bSpecial = false;

            // first node may be an alias
            String nodepath = frmProjects.GetTreeNodePath(tn, out bSpecial);
            if (bSpecial)
                return nodepath;
            else if (!IsInsideFolder(path, path + nodepath))
                return null;
            else
                return path + nodepath;
        }

        /// <summary>
        /// Both paths are made absolute and folder gets exactly one trailing separator, so with
        /// folder C:\P the path C:\P\..\x resolves to C:\x and is rejected, C:\P itself is
        /// rejected, and case is ignored.
        /// </summary>
        private static bool IsInsideFolder(String folder, String path)
        {
            String basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// get the absolute path for a given treenode
        /// </summary>
        /// <param name="tn"></param>
        /// <returns></returns>
        private String GetNodePath(TreeNode tn)
        {
            // The path starts as <current directory>\Projects and then receives the segment of
            // each node between the Root and tn, without the Root's own name; the walk also sets
            // ProjectURL and Project as a side effect.
            StringBuilder path = new StringBuilder();
            // root path directory is currently defined as
            // ..\root folder\Projects
            path.Append(System.Environment.CurrentDirectory);
            path.Append("\\Projects");
            //if not a special node then add root
            INodeType set = (tn.Tag as INodeType);
            // A Root node maps to the Projects folder itself.
            if (set.NodeType == NodeTypes.Root)
            {
                UpdatesInfo Info = (UpdatesInfo)set;
                this.ProjectURL = Info.URL;

                if (Info.Title.Length > 0)
                    this.Project = Info.Title;
                else
                    this.Project = tn.Text;

                return path.ToString();
            }


            bool bSpecial = false;
            // first node may be an alias
            String nodepath = frmProjects.GetTreeNodePath(tn, out bSpecial);
            // A special node path is already complete, so only the project information still has
            // to be found.
            if (bSpecial)
            {
                GetProjectInfo(tn);

                return nodepath;
            }

            path.Append("\\");

            // Every ancestor segment is inserted at this fixed position, right after Projects\, so
            // segments end up in root-to-leaf order.
            int index = path.Length;

            // insert the first node path
            path.Append(nodepath);
            TreeNode tp = tn.Parent;
            for (; ; )
            {
                // walk up to the root node of the project
                INodeType nt = (INodeType)tp.Tag;
                switch (nt.NodeType)
                {
                    case NodeTypes.Root:
                        UpdatesInfo Info = (UpdatesInfo)nt;
                        this.ProjectURL = Info.URL;

                        if (Info.Title.Length > 0)
                            this.Project = Info.Title;
                        else
                            this.Project = tp.Text;
                        return path.ToString();

                    default:
                        nodepath = frmProjects.GetTreeNodePath(tp, out bSpecial);
                        if (bSpecial)
                        {
                            GetProjectInfo(tp);

                            return nodepath;
                        }


                        // insert <nodepath>\ at index
                        path.Insert(index, "\\");
                        // Inserting the backslash first and then the name at the same index puts
                        // the name before it; for Root > A > B with tn = B, Projects\B becomes
                        // Projects\A\B.
                        path.Insert(index, nodepath);

                        break;
                }
                tp = tp.Parent;
            }

        }

        /// <summary>
        /// Adds to TotalSize instead of resetting it, so several subtrees can be summed in turn;
        /// Start sets it to zero beforehand.
        /// </summary>
        public void CalculateDownloadTotal(TreeNode pn)
        {

            foreach (TreeNode tn in pn.Nodes)
            {
                NodeTypes dtype = (tn.Tag as INodeType).NodeType;
                switch (dtype)
                {
                    case NodeTypes.File:
                        if (this.Mode == Download.DownloadMode.All || tn.Checked)
                        {
                            // With level Recommended (1), files at level 0 or 1 are counted and a
                            // file at level 2 is not.
                            UpdatesFile fd = (UpdatesFile)tn.Tag;
                            // add in size of tree root but not of the children
                            if ((fd.DownLoadLevel) <= (Int32)(this.DownloadLevel))
                                this.TotalSize += (tn.Tag as UpdatesFile).FileSize;
                        }
                        break;
                    // Folders are always descended into, since the check state only filters files
                    // and links; Project nodes below pn have no case here and are not counted.
                    case NodeTypes.Folder:
                        CalculateDownloadTotal(tn);
                        break;
                    // A link counts the size of the file it points to, and its own check box
                    // decides whether it is included.
                    case NodeTypes.Link:
                        TreeNode ftn = PortableSettingsProvider.FindSourceNode(tn);
                        if (this.Mode == Download.DownloadMode.All || tn.Checked)
                        {
                            UpdatesFile fd = (UpdatesFile)ftn.Tag;
                            // add in size of tree root but not of the children
                            if ((fd.DownLoadLevel) <= (Int32)(this.DownloadLevel))
                                this.TotalSize += (ftn.Tag as UpdatesFile).FileSize;
                        }
                        break;

                }
            }
        }
        /// <summary>
        /// Creates LocalPath together with any missing parent directories and does nothing if it
        /// already exists.
        /// </summary>
        private void CreateFolder(String LocalPath)
        {
            DirectoryInfo dir = new DirectoryInfo(LocalPath);

            if (!dir.Exists)
                dir.Create();
        }
        /// <summary>
        /// directory is a nodecollection that is the root of the tree
        /// Recursive directory download
        /// </summary>
        /// <returns></returns>
        public bool DownloadFolder(String LocalPath, TreeNode pn)
        {
            // do not continue if cancel worker request has been made
            if (Worker.CancellationPending)
                return false;

            // the whole sub tree was downloaded if this node has been shown with the updater tool
            bool bFolderDownloaded = true;

            // create new folder
            CreateFolder(LocalPath);

            // Each child's result is ANDed into bFolderDownloaded, so the folder counts as done
            // only when every selected file and subfolder succeeded; files skipped by mode or
            // level do not lower it.
            bool dlstatus;

            string serverPath = LocalPath + "\\" ;
            foreach (TreeNode tn in pn.Nodes)
            {
                NodeTypes dtype = (tn.Tag as INodeType).NodeType;
                switch (dtype)
                {
                    case NodeTypes.File:
                        if (this.Mode == Download.DownloadMode.All || tn.Checked)
                        {
                            // check to ensure that this file is at the desired level and then download
                            UpdatesFile fd = (UpdatesFile)tn.Tag;
                            if ((fd.DownLoadLevel) <= (Int32)(this.DownloadLevel))
                            {
                                // A node name such as ..\x would resolve outside this folder, so
                                // the file is not fetched and the folder is marked failed; the
                                // break ends only this switch case, and the loop goes on with the
                                // next node.
                                if (!IsInsideFolder(serverPath, serverPath + tn.Text))
                                {
                                    bFolderDownloaded = false;
                                    break;
                                }
                                // fd, path, local path
                                dlstatus = DownloadFile(this.ProjectURL, tn, tn, serverPath + tn.Text);
                                bFolderDownloaded &= dlstatus;
                            }
                        }

                        break;

                    case NodeTypes.Folder:

                        String folderPath = GetNodePath(serverPath, tn);
                        if (folderPath == null)
                        {
                            bFolderDownloaded = false;
                            break;
                        }
                        // Recursion carries the cancellation check, so a cancel stops every deeper
                        // level before it starts.
                        dlstatus = DownloadFolder(folderPath, tn);
                        bFolderDownloaded &= dlstatus;
                        break;


                    case NodeTypes.Link:
                        // The bytes come from the source file node, but they are stored under the
                        // link's own name and the link node is reported as updated.
                        TreeNode ftn = PortableSettingsProvider.FindSourceNode(tn);
                        if (this.Mode == Download.DownloadMode.All || tn.Checked)
                        {
                            // check to ensure that this file is at the desired level and then download
                            UpdatesFile fd = (UpdatesFile)ftn.Tag;
                            if ((fd.DownLoadLevel) <= (Int32)(this.DownloadLevel))
                            {
                                if (!IsInsideFolder(serverPath, serverPath + tn.Text))
                                {
                                    bFolderDownloaded = false;
                                    break;
                                }
                                // A link may point into another project, so the file is fetched
                                // from the source project's URL rather than ProjectURL.
                                UpdatesInfo ParentInfo = (tn.Tag as UpdatesLink).SourceProject.Tag as UpdatesInfo ;
                                // fd, path, local path
                                dlstatus = DownloadFile(ParentInfo.URL, ftn, tn, serverPath + tn.Text);
                                bFolderDownloaded &= dlstatus;
                            }
                        }

                        break;

                }

            }

            if (bFolderDownloaded)
            {
                // The whole subtree succeeded, so the folder node itself is reported for an icon
                // update.
                Worker.ReportProgress((int)ProgressCode.UPDATE_NODE, pn);
            }

            return bFolderDownloaded;

        }

        // looks for the first file named script.project below the given node
        protected TreeNode FindScriptProject(TreeNode tn)
        {
            // Depth-first in child order, so the first script.project found wins; any node type
            // other than Folder, Project or File returns null without being searched.
            NodeTypes type = (tn.Tag as INodeType).NodeType;
            switch (type)
            {
                case NodeTypes.Folder:
                case NodeTypes.Project:
                    foreach (TreeNode child in tn.Nodes)
                    {
                        TreeNode file = FindScriptProject(child);
                        if (file != null)
                            return file;
                    }
                    break;

                case NodeTypes.File:
                    if (tn.Text.Equals("script.project", StringComparison.OrdinalIgnoreCase))
                        return tn;
                    break;
            }

            return null;
        }

        /// <summary>
        /// Returns tn itself when it is a Root, otherwise its nearest Root ancestor; as in
        /// GetProjectInfo, a Root ancestor has to exist.
        /// </summary>
        protected TreeNode FindProjectNode(TreeNode tn)
        {
            if ((tn.Tag as INodeType).NodeType == NodeTypes.Root)
            {
                return tn;
            }

            TreeNode parent = tn.Parent;
            for (; ; )
            {
                if ((parent.Tag as INodeType).NodeType == NodeTypes.Root)
                    break;
                parent = parent.Parent;
            }

            return parent;
        }

        // Main Entry for downloads, recursively continues for each folder
        public void Start(BackgroundWorker bw, DoWorkEventArgs e)
        {
            // The worker is stored for cancellation checks and ReportProgress calls in every
            // method that follows.
            this.Worker = bw;

            // reset all of the core variables
            this.TransferredSize = 0;
            this.TotalSize = 0;

            // mode "exact" uses "all" behavior, but first cleans-out the destination folder(s)
            if (this.Mode == DownloadMode.Exact)
            {
                // The null-coalescing list lets the single-node and multi-node cases share the
                // same loop.
                foreach (TreeNode tn in this.DownloadNodes ?? new List<TreeNode> { this.DownloadNode })
                {
                    if (this.SaveScriptState)
                    {
                        this.PrepareNodeState(tn);
                        this.SaveProjectState();
                    }

                    // Cleaning happens after the state was saved, because the save reads the files
                    // this call deletes.
                    this.CleanRootFolders(tn);
                }
                // From here on Exact behaves as All, and the state saved above is restored once by
                // RestoreProjectState at the end.
                this.Mode = DownloadMode.All;
                this.SaveScriptState = false;
            }


            if (DownloadNodes != null)
            {
                // calculate the sums
                foreach (TreeNode tn in this.DownloadNodes)
                {
                    // The constructor has already filtered by Checked, but a node's check box may
                    // have changed since then.
                    if (!tn.Checked)
                    {
                        continue;
                    }

                    // Top-level nodes without children are skipped both when summing and when
                    // downloading.
                    if (tn.Nodes.Count > 0)
                        CalculateDownloadTotal(tn);
                }


                // do the actual download
                foreach (TreeNode tn in this.DownloadNodes)
                {
                    if (!tn.Checked)
                        continue;

                    if (tn.Nodes.Count > 0)
                    {
                        // Besides the destination, this call sets ProjectURL and Project for the
                        // files of this subtree.
                        String NodePath = GetNodePath(tn);

                        if (this.SaveScriptState)
                        {
                            // State objects created here have no Progress handlers attached,
                            // unlike those from PrepareNodeState, so saving and restoring here
                            // produce no status messages.
                            TreeNode fileNode = this.FindScriptProject(tn);
                            String parentPath = fileNode == null ? NodePath : GetNodePath(fileNode.Parent);

                            String[] dirs = { parentPath };
                            this.SaveState = new SaveScriptState.SaveScriptState(dirs);
                            this.RestoreState = new RestoreScriptState.RestoreScriptState(dirs);
                        }

                        DownloadFolder(NodePath, tn);
                    }
                }

            }
            else
            {
                // root download path
                string serverPath = GetNodePath(this.DownloadNode);
                INodeType nt = this.DownloadNode.Tag as INodeType;

                // GetNodePath is still called above for its side effect of setting ProjectURL and
                // Project, even when RootPath replaces its result.
                if (this.RootPath.Length > 0)
                {
                    serverPath = this.RootPath;
                }
                else if (this.SaveScriptState)
                {
                    this.PrepareNodeState(this.DownloadNode);
                }


                // For files and links serverPath is the file path itself, while for folders it is
                // the directory that receives the children; a Root node matches no case and
                // downloads nothing here.
                switch (nt.NodeType)
                {
                    case NodeTypes.Link:

                        // Only the parent directory of the target file is created here, because
                        // DownloadFile writes to the exact path it is given.
                        FileInfo fi = new FileInfo(serverPath);
                        if (!fi.Directory.Exists)
                            fi.Directory.Create();

                        TreeNode ftn = PortableSettingsProvider.FindSourceNode(this.DownloadNode);
                        UpdatesInfo ParentInfo = (this.DownloadNode.Tag as UpdatesLink).SourceProject.Tag as UpdatesInfo;
                        // A single file's size becomes the total directly, so the cancel check
                        // below compares against this one file.
                        this.TotalSize = (ftn.Tag as UpdatesFile).FileSize;
                        DownloadFile(ParentInfo.URL, ftn, this.DownloadNode, serverPath);
                        break;

                    case NodeTypes.File:
                        fi = new FileInfo(serverPath);
                        if (!fi.Directory.Exists)
                            fi.Directory.Create();

                        UpdatesFile fd = (UpdatesFile)(this.DownloadNode.Tag );
                        this.TotalSize = fd.FileSize;
                        // fd, path, local path
                        DownloadFile(this.ProjectURL, this.DownloadNode, this.DownloadNode, serverPath);
                        break;
                    // Unlike the multi-node branch, the total is summed here even when the node
                    // has no children.
                    case NodeTypes.Project:
                    case NodeTypes.Folder:
                        CalculateDownloadTotal(this.DownloadNode);
                        DownloadFolder(serverPath, this.DownloadNode);
                        break;
                }
            }

            // check to see if cancel has been requested if so, invalidate this as an error
            if (this.Worker.CancellationPending)
            {
                // this is actually an error condition
                // cancel may occcur after the downloaded data = total data, 
                if (this.TransferredSize != this.TotalSize)
                   e.Cancel = true;
            }

            // restore the .script state, if applicable
            this.RestoreProjectState();
            // Null when no file failed; otherwise the message of the last failure, because each
            // failure overwrites the previous one.
            e.Result = this.Failure;
        }

        /// <summary>
        /// Finds the project's Root and then a script.project below it, and points the save and
        /// restore objects at that file's folder, or at the node's own path if none is found.
        /// </summary>
        protected void PrepareNodeState(TreeNode project)
        {
            TreeNode projectNode = this.FindProjectNode(project);
            projectNode = this.FindScriptProject(projectNode);
            String parentPath = this.GetNodePath(projectNode == null ? project : projectNode.Parent);

            String[] dirs = { parentPath };
            this.SaveState = new SaveScriptState.SaveScriptState(dirs);
            this.SaveState.Progress += this.SaveState_Progress;

            this.RestoreState = new RestoreScriptState.RestoreScriptState(dirs);
            this.RestoreState.Progress += this.RestoreState_Progress;
        }

        /// <summary>
        /// Both handlers turn script-state progress into UPDATE_STATUS text that names the project
        /// and the script.
        /// </summary>
        void SaveState_Progress(Object sender, SaveScriptState.ProgressEventHandler e)
        {            
            this.Worker.ReportProgress((int)ProgressCode.UPDATE_STATUS, "Saving " + this.Project + ": " + e.ScriptName);            
        }

        void RestoreState_Progress(Object sender, SaveScriptState.ProgressEventHandler e)
        {
            this.Worker.ReportProgress((int)ProgressCode.UPDATE_STATUS, "Restoring " + this.Project + ": " + e.ScriptName);
        }

        /// <summary>
        /// Reuses Writer when one exists, so repeated calls, one per node in Exact mode, add to one
        /// in-memory stream; PrepareNodeState must have set SaveState first.
        /// </summary>
        public void SaveProjectState()
        {
            StreamWriter sw = this.Writer ?? new StreamWriter(new MemoryStream());
            this.SaveState.SaveState(sw);            
            sw.Flush();            
            this.Writer = sw;
        }

        /// <summary>
        /// Rewinds the saved stream, replays it through RestoreState, then closes it and clears
        /// Writer, so a second call does nothing.
        /// </summary>
        public void RestoreProjectState()
        {
            if (this.Writer != null)
            {
                MemoryStream ms = this.Writer.BaseStream as MemoryStream;
                ms.Position = 0;

                using(StreamReader sr = new StreamReader(ms))
                {
                    this.RestoreState.RestoreState(sr);                    
                }

                this.Writer.Close();
                ms.Close();

                this.Writer = null;
            }
        }

        // LocalPath = path, name will be appended
        private bool DownloadFile(String url, TreeNode tn, TreeNode ptn, String LocalPath)
        {
            // Checked again per file, so a cancel during a folder stops before the next request.
            if (this.Worker.CancellationPending)
                return false;

            // tn supplies the file data and server path, while ptn is the node reported as
            // updated; they differ only for links.
            UpdatesFile fd = tn.Tag as UpdatesFile;
            String FileName = tn.Text;

            // if ScriptState is true, then save existing script state on this download
            MemoryStream ms = null;
            Dictionary<String, int> tableRecords = null;
            StreamWriter sw = null;

            this.Worker.ReportProgress((int)ProgressCode.UPDATE_STATUS, "Downloading " + this.Project + ": " + FileName);

            // State is saved only when a script file already exists locally, since there is
            // nothing to keep from a new file.
            if (this.SaveScriptState && File.Exists(LocalPath) &&
                (FileName.Equals("script.project", StringComparison.OrdinalIgnoreCase) || FileName.EndsWith(".script", StringComparison.OrdinalIgnoreCase)))
            {                
                ms = new MemoryStream();
                tableRecords = new Dictionary<String, int>();
                sw = new StreamWriter(ms);
                // The final argument tells SaveState whether the file is script.project rather
                // than a .script file.
                this.SaveState.SaveState(LocalPath, tableRecords, sw, FileName.Equals("script.project", StringComparison.OrdinalIgnoreCase));
                sw.Flush();
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + url + "/" + fd.Path);

            request.MaximumAutomaticRedirections = 1;
            // This property is counted in kilobytes, so response headers are limited to 4 KB, and
            // at most one redirect is followed.
            request.MaximumResponseHeadersLength = 4; 
            request.Credentials = CredentialCache.DefaultCredentials;

            // a file left partly written is removed
            FileStream fs = null;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // When the server length differs from the listed size, the total is corrected,
                    // for example listed 1000 and served 1200 raises TotalSize by 200.
                    if (response.ContentLength != fd.FileSize)
                    {
                        this.TotalSize -= fd.FileSize;
                        this.TotalSize += response.ContentLength;
                    }

                    Stream stream = response.GetResponseStream();

                    // File.Create overwrites any existing file; fs is kept outside the using block
                    // so the cleanup after the catch blocks can delete a partial file.
                    fs = File.Create(LocalPath);

                    // Download in chunks
                    byte[] buffer = new byte[1024];
                    // The first read comes before the loop so that the loop condition can test
                    // both end of stream and cancellation.
                    int bytesRead = stream.Read(buffer, 0, buffer.Length);

                    // a cancel stops a large file too
                    while (bytesRead > 0 && !this.Worker.CancellationPending)
                    {
                        fs.Write(buffer, 0, bytesRead);

                        // report progress
                        this.TransferredSize += bytesRead;
                        // Each 1024-byte chunk raises one progress report that carries this
                        // object.
                        this.Worker.ReportProgress((int)ProgressCode.UPDATE_PROGRESS, this);

                        bytesRead = stream.Read(buffer, 0, buffer.Length);
                    }


                    response.Close();
                    stream.Close();
                    fs.Close();
                    // A remaining bytesRead greater than zero means the loop ended because of
                    // cancellation, not end of stream, so the file counts as not downloaded.
                    if (bytesRead > 0)
                        return false;
                    // Clearing fs keeps the cleanup code below from deleting a completed file.
                    fs = null;

                    // a file that is not the one updates.ini lists is not kept
                    if (fd.MD5.Length != 0 && string.Compare(fd.MD5, frmProjects.GetMD5(LocalPath), true) != 0)
                    {
                        File.Delete(LocalPath);
                        this.Failure = "Download failed " + this.Project + ": " + FileName + " is not the file listed";
                        return false;
                    }

                    // update the nodes icon status to reflect that this file has been updated
                    this.Worker.ReportProgress((int)ProgressCode.UPDATE_NODE, ptn);

                    // The state saved before the download is written back into the new script file
                    // only after the checksum test has passed.
                    if (ms != null)
                    {
                        ms.Position = 0;

                        using(StreamReader sr = new StreamReader(ms))
                        {
                            this.RestoreState.RestoreState(sr);
                        }
                        sw.Close();
                    }

                    return true;
                }
            }
            catch (WebException e)
            {
                // Only WebException and IOException are caught; both record Failure and fall
                // through to removing the partial file.
                System.Diagnostics.Debug.WriteLine(e.Message);
                this.Failure = "Download failed " + this.Project + ": " + FileName + ", " + e.Message;
            }
            catch (System.IO.IOException excep)
            {
                System.Diagnostics.Debug.WriteLine(excep.Message);
                this.Failure = "Download failed " + this.Project + ": " + FileName + ", " + excep.Message;
            }
            if (fs != null)
            {
                fs.Close();
                File.Delete(LocalPath);
            }
            return false;
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Only direct Folder children of the node are cleaned, and files placed directly in the
        /// project folder are left alone.
        /// </summary>
        protected void CleanRootFolders(TreeNode projectNode)
        {
            foreach (TreeNode fNode in projectNode.Nodes)
            {
                NodeTypes type = (fNode.Tag as INodeType).NodeType;
                if (type == NodeTypes.Folder)
                {
                    String path = frmProjects.GetNodePath(fNode);
                    this.CleanFolders(path);
                    if (this.IsEmpty(path))
                        Directory.Delete(path);
                }
            }
        }

        // recursively cleans the passed path of all non-link files.  Then if path is empty, removes path.
        protected void CleanFolders(String rootPath)
        {            
            // A missing directory is ignored, which also covers folders that a recursive call has
            // already removed.
            if (!Directory.Exists(rootPath))
            {
                return;
            }

            foreach (String file in Directory.GetFiles(rootPath))
            {
                // Files ending in .link are kept, so a folder holding one is never emptied or
                // deleted.
                if (!file.EndsWith(".link", StringComparison.OrdinalIgnoreCase))
                    File.Delete(file);
            }

            // If removing the files emptied the folder, it is deleted at once and its subfolders
            // need no pass.
            if (this.IsEmpty(rootPath))
            {
                Directory.Delete(rootPath);
                return;
            }

            // Each subfolder is cleaned first and deleted afterwards if nothing is left, so empty
            // trees are removed bottom-up.
            foreach (String dir in Directory.GetDirectories(rootPath))
            {
                this.CleanFolders(dir);
                if (this.IsEmpty(dir))
                    Directory.Delete(dir);
            }

            if (this.IsEmpty(rootPath))
            {
                Directory.Delete(rootPath);
            }
        }

        /// <summary>
        /// A missing path counts as not empty, which stops callers from deleting a directory that
        /// was already removed.
        /// </summary>
        protected Boolean IsEmpty(String path)
        {
            if (!Directory.Exists(path))
                return false;

            if (Directory.GetFiles(path).Length != 0)
                return false;

            if (Directory.GetDirectories(path).Length != 0)
                return false;

            return true;
        }

        /// <summary>
        /// Holds the in-memory stream of saved project state between SaveProjectState and
        /// RestoreProjectState; null when nothing is pending.
        /// </summary>
        protected StreamWriter Writer
        {
            get;
            set;
        }

        // the last file that failed, shown when the download ends
        private String Failure
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Sent as the progress percentage argument: UPDATE_STATUS with a text, UPDATE_PROGRESS with
    /// the Download, UPDATE_NODE with the finished TreeNode.
    /// </summary>
    public enum ProgressCode
    {
        UPDATE_STATUS = 0,
        UPDATE_PROGRESS = 1,
        UPDATE_NODE = 2
    }
}
