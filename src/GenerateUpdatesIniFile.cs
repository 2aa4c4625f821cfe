/*
 * Builds updates.ini, a listing of the download tree, and keeps that tree in step with files under
 * the Projects folder of the working directory. Generate writes an [info] section from the root's
 * UpdatesInfo, then GenerateNode walks the tree depth first and writes one [Updates...] section
 * per folder, with one line per file or subfolder. Synchronize and UpdateNode go the other way,
 * adding tree nodes for files and folders found on disk and filling them from each file's [Main]
 * INI values. UpdateCertification refreshes one node's certificate value. The shared FileVersion
 * reader is repointed at each file before its values are read.
 */
using System.IO;
using System.Windows.Forms;

namespace WBDownload
{
  class GenerateUpdatesIniFile
  {
    #region properties

    private TreeNode RootNode
    {
      get;
      set;
    }

    private int RootDirLen
    {
      get;
      set;
    }

    private IniFile FileVersion
    {
      get;
      set;
    }

    /// <summary>
    /// Context menus attached to nodes created by SynchronizeNode; Synchronize sets them before the
    /// walk starts, and they stay null until then.
    /// </summary>
    private ContextMenuStrip FolderMenu
    {
      get;
      set;
    }

    private ContextMenuStrip FileMenu
    {
      get;
      set;
    }
    #endregion

    public GenerateUpdatesIniFile(TreeNode tn)
    {
      RootNode = tn;
      FileVersion = new IniFile("");
    }

    public string InsertEscapeSequences(string val)
    {
      return val.Replace(" ", "#$s").Replace(",", "#$c").Replace("%", "#$p").Replace("\"", "#$q");
    }

    /// <summary>
    /// Writes a blank line and the section header before returning the relative folder path:
    /// "[Updates]" and "" for the top node, "[Updates\A\B]" and "A\B\" for folder B under A.
    /// </summary>
    private string GetFolderPath(TreeNode tn, StreamWriter sw)
    {
      sw.WriteLine();
      sw.Write("[Updates");

      if (tn.Parent == null)
      {
        sw.WriteLine("]");
        return "";
      }
      else
      {
        var path = new System.Text.StringBuilder();

        path.Append("\\");
        path.Append(tn.Text);
        var node = tn.Parent;
        while ((node.Tag as INodeType).NodeType != NodeTypes.Root)
        {
          path.Insert(1, "\\");
          path.Insert(1, node.Text);
          node = node.Parent;
        }
        sw.Write(path.ToString());
        sw.WriteLine("]");
        // The trailing backslash lets callers append a file name directly, as GenerateNode does
        // when building the disk path.
        path.Append("\\");
        return path.ToString(1, path.Length - 1);
      }
    }

    public bool IsFullLine(UpdatesFile uf)
    {
      // if one field is not empty we treat it as a file with data
      if (uf.Version.Length != 0)
      {
        return true;
      }
      if (uf.Title.Length != 0)
      {
        return true;
      }
      if (uf.Description.Length != 0)
      {
        return true;
      }
      if (uf.Author.Length != 0)
      {
        return true;
      }
      if (uf.Contact.Length != 0)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Writes this folder's section, with file lines and non-link subfolder lines in child order,
    /// and then recurses, so every section lists only its own folder's entries.
    /// </summary>
    public void GenerateNode(TreeNode cnode, StreamWriter sw)
    {
      string CurDir = GetFolderPath(cnode, sw);

      foreach (TreeNode tn in cnode.Nodes)
      {
        NodeTypes nt = (tn.Tag as INodeType).NodeType;
        if (nt == NodeTypes.File)
        { // It's a file
          var current = tn.Tag as UpdatesFile;

          // CurDir already ends with a backslash, or is empty at the top level, so no separator is
          // added.
          System.IO.FileInfo realFile = new System.IO.FileInfo(System.Environment.CurrentDirectory + "\\Projects\\" + CurDir + tn.Text);

          long realSize = current.FileSize;
          string realMd5 = current.MD5;
          if (realFile.Exists)
          {
            realSize = realFile.Length;
            realMd5 = frmProjects.GetMD5(realFile.FullName);
          }
          // Every file line starts as name=Path,MD5, with the MD5 taken from disk when the file
          // exists.
          sw.Write(tn.Text + "=" + current.Path);
          sw.Write("," + realMd5);
          if (IsFullLine(current))
          { // it's a script
            string realVersion = current.Version;
            string realPluginName = current.Title;
            string realAuthor = current.Author;
            string realContact = current.Contact;
            string realDescription = current.Description;
            int realDownLoadLevel = current.DownLoadLevel;
            FileVersion.Path = realFile.FullName;
            // On a case-insensitive hash mismatch, all script fields are re-read from the file's
            // INI; the download level keeps its stored value when the key is empty.
            if (string.Compare(realMd5, current.MD5, true) != 0)
            { // Force upload script.ini for this entry if hashtables are not equal
              realVersion = FileVersion.IniReadValue("Main", "Version");
              realPluginName = FileVersion.IniReadValue("Main", "Title");
              realDescription = FileVersion.IniReadValue("Main", "Description");
              realAuthor = FileVersion.IniReadValue("Main", "Author");
              realContact = FileVersion.IniReadValue("Main", "Contact");
              string level = FileVersion.IniReadValue("Main", "Download_Level");
              if (!string.IsNullOrEmpty(level))
              {
                // Convert.ToInt32 throws a FormatException if the key holds non-numeric text.
                realDownLoadLevel = System.Convert.ToInt32(level);
              }
            }

            // Read on every pass, not just on a hash mismatch, and replaced by the stored
            // certificate whenever verifyCert does not report certOK.
            string realCertification = FileVersion.IniReadValue("Main", "Certification");
            if (frmProjects.verifyCert(realFile.FullName) != frmProjects.CertStatus.certOK)
            {

              realCertification = current.Certificate;
            }

            // Fields stay in fixed positions even when empty; title, description, author and
            // contact are escaped so their own commas and spaces cannot break the comma-separated
            // layout, while version and certificate are written as they are.
            sw.Write(",");
            if (!string.IsNullOrEmpty(realVersion))
            {
              sw.Write(realVersion);
            }
            sw.Write(",");
            if (!string.IsNullOrEmpty(realPluginName))
            {
              sw.Write(InsertEscapeSequences(realPluginName));
            }
            sw.Write(",");
            if (!string.IsNullOrEmpty(realDescription))
            {
              sw.Write(InsertEscapeSequences(realDescription));
            }
            sw.Write(",");
            if (!string.IsNullOrEmpty(realAuthor))
            {
              sw.Write(InsertEscapeSequences(realAuthor));
            }
            sw.Write(",");
            if (!string.IsNullOrEmpty(realContact))
            {
              sw.Write(InsertEscapeSequences(realContact));
            }
            // A script line ends as ,#size,level,certificate, e.g. ",#2048,0," for a 2048-byte
            // script with level 0 and no certificate.
            sw.Write(",");
            sw.Write("#");
            sw.Write(realSize.ToString());
            sw.Write(",");
            sw.Write(realDownLoadLevel.ToString());
            sw.Write(",");
            sw.Write(realCertification);
          }
          else
          { // it's a simple file
            // Plain files always carry the size field, "#0" for an empty one.
            sw.Write(",#" + realSize.ToString());
          }
          sw.WriteLine("");
        }
        else if (((nt == NodeTypes.Folder) && ((tn.Tag as UpdatesFolder).Links == null)))
        {
          // it's a folder
          if (CurDir.Length != 0)
          {
            sw.Write(CurDir);
          }
          // Subfolder lines carry the parent's path, e.g. "A\Sub=folder" inside A and "Sub=folder"
          // at the top.
          sw.WriteLine(tn.Text + "=folder");
        }
      }
      foreach (TreeNode tn in cnode.Nodes)
      {
        // Link folders are neither listed nor descended into, which matches the listing loop
        // above.
        if (((tn.Tag as INodeType).NodeType == NodeTypes.Folder) && (tn.Tag as UpdatesFolder).Links == null)
        { // precess sub-folders if not a link
          GenerateNode(tn, sw);
        }
      }

    }

    /// <summary>
    /// Overwrites updates.ini, creating the Projects directory if needed; each [info] key is
    /// written only when its value is non-empty, and the section for the top node follows.
    /// </summary>
    public void Generate()
    {
      var rootinfo = RootNode.Tag as UpdatesInfo;
      RootDirLen = (System.Environment.CurrentDirectory + "\\Projects").Length;
      System.IO.FileInfo fi = new System.IO.FileInfo(System.Environment.CurrentDirectory + "\\Projects\\updates.ini");
      if (!fi.Directory.Exists)
      {
        fi.Directory.Create();
      }
      using (StreamWriter sw = new StreamWriter(fi.FullName))
      {
        sw.WriteLine("; This file is used by the Download Center from WinBuilder");
        sw.WriteLine("; to know which files are available for update and download");
        sw.WriteLine("");
        sw.WriteLine("[info]");
        if (rootinfo.Title.Length != 0)
        {
          sw.WriteLine("Title=" + rootinfo.Title);
        }
        if (rootinfo.Version.Length != 0)
        {
          sw.WriteLine("Version=" + rootinfo.Version);
        }
        if (rootinfo.Beta.Length != 0)
        {
          sw.WriteLine("Beta=" + rootinfo.Beta);
        }
        if (rootinfo.WebSite.Length != 0)
        {
          sw.WriteLine("Website=" + rootinfo.WebSite);
        }
        GenerateNode(RootNode, sw);
        sw.Close();
      }
    }

    /// <summary>
    /// Same walk as the writer overload but with no output; a trailing backslash is added only for
    /// non-file nodes, so folder B gives "A\B\" while a file f in A gives "A\f".
    /// </summary>
    public string GetFolderPath(TreeNode tn)
    {
      if (tn.Parent == null)
      {
        return "";
      }
      else
      {
        var path = new System.Text.StringBuilder();

        path.Append("\\");
        path.Append(tn.Text);
        var node = tn.Parent;
        while ((node.Tag as INodeType).NodeType != NodeTypes.Root)
        {
          path.Insert(1, "\\");
          path.Insert(1, node.Text);
          node = node.Parent;
        }
        if ((tn.Tag as INodeType).NodeType != NodeTypes.File)
        {
          path.Append("\\");
        }
        return path.ToString(1, path.Length - 1);
      }
    }

    /// <summary>
    /// Adds nodes for disk files matching Mask and for subdirectories that have no node yet, then
    /// recurses; nothing happens when the folder is absent on disk. Nodes that already exist are
    /// left unchanged.
    /// </summary>
    public void SynchronizeNode(TreeNode cnode, string Mask)
    {
      string CurDir = GetFolderPath(cnode);
      System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Environment.CurrentDirectory + "\\Projects\\" + CurDir);
      if (!di.Exists)
      {
        return;
      }
      foreach (System.IO.FileInfo fi in di.GetFiles(Mask))
      {
        // Node keys are lowercased names, so a disk name matches an existing node regardless of
        // case.
        if (!cnode.Nodes.ContainsKey(fi.Name.ToLower()))
        { // Add new file in the node
          var tn = new TreeNode(fi.Name);
          tn.Name = fi.Name.ToLower();
          var uf = new UpdatesFile();
          uf.MD5 = frmProjects.GetMD5(fi.FullName);
          uf.FileSize = fi.Length;
          // The web path uses forward slashes, e.g. CurDir "A\B\" and "x.script" give
          // "A/B/x.script".
          uf.Path = CurDir.Replace('\\', '/') + fi.Name;
          FileVersion.Path = fi.FullName;
          uf.Version = FileVersion.IniReadValue("Main", "Version");
          uf.Title = FileVersion.IniReadValue("Main", "Title");
          uf.Description = FileVersion.IniReadValue("Main", "Description");
          uf.Author = FileVersion.IniReadValue("Main", "Author");
          uf.Contact = FileVersion.IniReadValue("Main", "Contact");
          string level = FileVersion.IniReadValue("Main", "Download_Level");
          if (!string.IsNullOrEmpty(level))
          {
            uf.DownLoadLevel = System.Convert.ToInt32(level);
          }
          string realCertification = FileVersion.IniReadValue("Main", "Certification");
          // A certificate read from the INI is kept only if verifyCert reports certOK, and is
          // cleared otherwise.
          if (frmProjects.verifyCert(fi.FullName) != frmProjects.CertStatus.certOK)
          {
            realCertification = "";
          }
          uf.Certificate = realCertification;
          tn.Tag = uf;
          // Scripts get image index 4; plain files use the File node type's value as their index.
          if (IsFullLine(uf))
          { // it's a script
            tn.ImageIndex = 4;
          }
          else
          { // it's a simple file
            tn.ImageIndex = (int)NodeTypes.File;
          }
          tn.SelectedImageIndex = tn.ImageIndex;
          tn.ContextMenuStrip = FileMenu;
          cnode.Nodes.Add(tn);
        }
      }

      // New folders get an empty UpdatesFolder and the folder menu.
      foreach (System.IO.DirectoryInfo di2 in di.GetDirectories())
      {
        if (!cnode.Nodes.ContainsKey(di2.Name.ToLower()))
        { // Add new folder in the node
          var tn = new TreeNode(di2.Name);
          tn.Name = di2.Name.ToLower();
          var uf = new UpdatesFolder();
          tn.Tag = uf;
          tn.ImageIndex = (int)NodeTypes.Folder;
          tn.SelectedImageIndex = tn.ImageIndex;
          tn.ContextMenuStrip = FolderMenu;
          cnode.Nodes.Add(tn);
        }
      }

      // Every Folder child is visited, including ones just added, so new subtrees are filled in
      // the same pass.
      foreach (TreeNode tn in cnode.Nodes)
      {
        if ((tn.Tag as INodeType).NodeType == NodeTypes.Folder)
        {
          SynchronizeNode(tn, Mask);
        }
      }
    }

    /// <summary>
    /// Stores the menus before the walk because SynchronizeNode attaches them to every node it
    /// creates.
    /// </summary>
    public void Synchronize(ContextMenuStrip ctxFolder, ContextMenuStrip ctxFile, string Mask)
    {
      FolderMenu = ctxFolder;
      FileMenu = ctxFile;
      SynchronizeNode(RootNode, Mask);
    }

    /// <summary>
    /// Adds one file node for fileName, given relative to cnode; a name with backslashes creates
    /// any missing intermediate folder nodes first. Nothing happens when cnode's folder is absent
    /// on disk.
    /// </summary>
    public void UpdateNode(TreeNode cnode, string fileName, ContextMenuStrip ctxFolder, ContextMenuStrip ctxFile)
    {
      string CurDir = GetFolderPath(cnode);
      System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.Environment.CurrentDirectory + "\\Projects\\" + CurDir);
      if (!di.Exists)
      {
        return;
      }

      // check for subfolders
      string[] pathParts = fileName.Split('\\');
      // For "A\B\x.script", folders A and B are found or created under cnode in turn and fileName
      // becomes "x.script".
      if (pathParts.Length > 1)
      {
        var treenextnode = cnode;
        for (int i = 0; i < pathParts.Length - 1; i++)
        {
          string str = pathParts[i];
          if (!treenextnode.Nodes.ContainsKey(str.ToLower()))
          {
            var tn = new TreeNode(str);
            tn.Name = str.ToLower();
            var uf = new UpdatesFolder();
            tn.Tag = uf;
            tn.ImageIndex = (int)NodeTypes.Folder;
            tn.SelectedImageIndex = tn.ImageIndex;
            tn.ContextMenuStrip = ctxFolder;
            treenextnode.Nodes.Add(tn);
          }
          treenextnode = treenextnode.Nodes[str.ToLower()];
          fileName = pathParts[pathParts.Length - 1];
        }
        // The file lies in the last folder: its size, MD5 and web Path are taken from there.
        cnode = treenextnode;
        // Recomputed so the file's disk location and its web Path both refer to the deepest
        // folder.
        CurDir = GetFolderPath(cnode);
        di = new System.IO.DirectoryInfo(System.Environment.CurrentDirectory + "\\Projects\\" + CurDir);
      }

      // An existing node with the same lowercased name is left unchanged.
      if (!cnode.Nodes.ContainsKey(fileName.ToLower()))
      { // Add new file in the node
        var tn = new TreeNode(fileName);
        tn.Name = fileName.ToLower();
        var uf = new UpdatesFile();
        System.IO.FileInfo fi = new System.IO.FileInfo(di.FullName + "\\" + fileName);
        uf.MD5 = frmProjects.GetMD5(fi.FullName);
        uf.FileSize = fi.Length;
        uf.Path = CurDir.Replace('\\', '/') + fi.Name;
        FileVersion.Path = fi.FullName;
        uf.Version = FileVersion.IniReadValue("Main", "Version");
        uf.Title = FileVersion.IniReadValue("Main", "Title");
        uf.Description = FileVersion.IniReadValue("Main", "Description");
        uf.Author = FileVersion.IniReadValue("Main", "Author");
        uf.Contact = FileVersion.IniReadValue("Main", "Contact");
        string level = FileVersion.IniReadValue("Main", "Download_Level");
        if (!string.IsNullOrEmpty(level))
        {
          uf.DownLoadLevel = System.Convert.ToInt32(level);
        }
        string realCertification = FileVersion.IniReadValue("Main", "Certification");
        if (frmProjects.verifyCert(fi.FullName) != frmProjects.CertStatus.certOK)
        {
          realCertification = "";
        }
        uf.Certificate = realCertification;
        tn.Tag = uf;
        if (IsFullLine(uf))
        { // it's a script
          tn.ImageIndex = 4;
        }
        else
        { // it's a simple file
          tn.ImageIndex = (int)NodeTypes.File;
        }
        tn.SelectedImageIndex = tn.ImageIndex;
        tn.ContextMenuStrip = ctxFile;
        cnode.Nodes.Add(tn);
      }
    }

    /// <summary>
    /// Node.Tag must hold an UpdatesFile; the INI path comes from frmProjects.GetNodePath.
    /// </summary>
    public void UpdateCertification(TreeNode Node)
    {
      UpdatesFile current = Node.Tag as UpdatesFile;
      string nodePath = frmProjects.GetNodePath(Node);
      FileVersion.Path = nodePath;

      string realCertification = FileVersion.IniReadValue("Main", "Certification");
      // Tries Certification first, then Certification83, then Certification81, and takes the first
      // non-empty one.
      if (string.IsNullOrEmpty(realCertification))
      {
        realCertification = FileVersion.IniReadValue("Main", "Certification83");
        if (string.IsNullOrEmpty(realCertification))
        {
          realCertification = FileVersion.IniReadValue("Main", "Certification81");
        }
      }
      // The value is kept only if verifyCert reports certOK for the same path; otherwise the
      // node's certificate is cleared.
      if (frmProjects.verifyCert(FileVersion.Path) != frmProjects.CertStatus.certOK)
      {
        realCertification = "";
      }
      current.Certificate = realCertification;
    }
  }
}
