/*
 * Uploads a single local file, one file node, or a whole subtree of project nodes to an FTP server
 * from a background worker. A constructor picks the Start delegate, and the caller then invokes it
 * on the worker thread. The target URL is built from the owning project's URL and the saved FTP
 * settings for its site. Remote directories are created on demand, and RootFolders remembers which
 * ones were already handled. Progress goes out through ReportProgress as status text, or as this
 * object, whose TotalSize and TransferredSize hold the byte counts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.ComponentModel;
using System.Xml.XPath;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Cryptography;

namespace WBDownload
{
  class Upload
  {
    public delegate void StartDelegate(BackgroundWorker bw, DoWorkEventArgs e);

    public StartDelegate Start;

    public string URL { get; set; }

    private string UserName { get; set; }

    private string Password { get; set; }

    private TreeNode RootNode { get; set; }

    private string FileName { get; set; }

    private string ServerFile { get; set; }

    private BackgroundWorker Worker { get; set; }

    private List<Folder> RootFolders { get; set; }

    public long TotalSize { get; set; }

    public long TransferredSize { get; set; }
    const bool UseSSL = false;
    CredentialCache FtpCache;

    /// <summary>
    /// The node must carry UpdatesInfo, and the file goes to URL plus remoteFileName through
    /// StartFile.
    /// </summary>
    public Upload(string filename, TreeNode tn, string remoteFileName)
    {
      RootNode      = tn;
      FileName      = filename;
      ServerFile    = remoteFileName;
      GetFTPProperties(tn);
      RootFolders    = new List<Folder>();
      Start         = new StartDelegate(StartFile);
    }

    /// <summary>
    /// Takes a node below a project. FindProject climbs to that project for the FTP settings, and a
    /// File node selects StartFileNode, while any other type selects StartNode.
    /// </summary>
    public Upload(TreeNode tn)
    {
      RootNode      = tn;
      FindProject();
      RootFolders    = new List<Folder>();

      if ((tn.Tag as INodeType).NodeType == NodeTypes.File)
        Start = new StartDelegate(StartFileNode);
      else
        Start       = new StartDelegate(StartNode);
    }

    /// <summary>
    /// Cached tree of remote directories already handled, one level per path segment, compared
    /// case-insensitively in MakeRemotePath.
    /// </summary>
    class Folder
    {
      public string Name { get; set; }

      public List<Folder> Folders{ get; set;  }
      public Folder(string folder)
      {
        Name    = folder;
        Folders = new List<Folder>();
      }
    }
    /// <summary>
    /// Only the part of the project URL before the first slash names the site; for example, URL
    /// "site/a/b" checks the settings for "site".
    /// </summary>
    public static bool ArePropertiesSet(TreeNode tn)
    {
      string URL = (tn.Tag as UpdatesInfo).URL;
      int pos = URL.IndexOf("/");
      string website = URL;

      if (pos >= 0)
        website = URL.Substring(0, pos);
      if (PortableSettingsProvider.Provider().AreFtpPropertiesSet(website, false) == false)
        return false;

      return true;
    } 
    private void GetFTPProperties(TreeNode tn)
    {
      URL = (tn.Tag as UpdatesInfo).URL;
      string website, filePath;
      int pos = URL.IndexOf("/");

      website = URL;
      filePath = "";
      if (pos >= 0)
      {
        website = URL.Substring(0, pos);
        filePath = URL.Substring(pos + 1);
      }


      PortableSettingsProvider provider = PortableSettingsProvider.Provider();

      if (provider.AreFtpPropertiesSet(website, false) == false)
      {
        URL = "";

        return;
      }

      PortableSettingsProvider.FtpElement ftp = provider.GetFTPProperties(website, false);


      URL = "ftp://" + ftp.FtpWebsite;

      if (ftp.Path.Length != 0)
      {
        if (!ftp.Path.StartsWith("/"))
          URL += "/";
        URL += ftp.Path;
      }
      if (filePath.Length != 0)
      {
        URL += "/";
        URL += filePath;
      }

      UserName = ftp.Username;

      Password = ftp.Password;
      FtpCache = new CredentialCache();

      // Credentials are keyed to the site root, so requests for deeper paths on that site match
      // the same entry.
      FtpCache.Add( new Uri("ftp://" + ftp.FtpWebsite   ),
        "Basic", new NetworkCredential( UserName, Password ) ); 

      return;
    }
    /// <summary>
    /// Reports whether a directory listing on the path succeeds; any WebException, including one
    /// for a missing folder, gives false.
    /// </summary>
    private bool IfDirExist(string Path)
    {
      FtpWebRequest ftpRequest;

      try
      {
        ftpRequest = (FtpWebRequest)WebRequest.Create(Path);
        ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
        ftpRequest.Credentials  = FtpCache;
        ftpRequest.EnableSsl    = UseSSL;

        Stream response = ((FtpWebResponse)ftpRequest.GetResponse()).GetResponseStream();
        StreamReader reader = new StreamReader(response);
        string names = reader.ReadToEnd();

        response.Close();

        return true;
      }
      catch (WebException ex)
      {
        Trace.WriteLine(ex.ToString());
        return false;
      }
    }
    private void MakeRemotePath(List<Folder> folders, string url)
    {
      string[] path = url.Substring(6).Split(new char[] { '/' });
      string filepath = "ftp://" + path[0];
      bool newFolderCreated = false;
      bool child_exists;

      for (int i = 1; i < path.Length; i++)
      {
        filepath += "/";
        filepath += path[i];
        child_exists = false;
        if (newFolderCreated == false)
        {
          foreach (Folder folder in folders)
          {
            if (string.Compare( path[i], folder.Name, true)==0)
            {
              child_exists = true;
              folders = folder.Folders;

              break;
            }
          }
        }
        if (child_exists == false)
        {
          Folder folder = new Folder(path[i]);

          folders.Add(folder);
          folders = folder.Folders;
          newFolderCreated = true;
          Worker.ReportProgress((int)ProgressCode.UPDATE_STATUS,"Creating " + filepath);

          if (IfDirExist(filepath) == false)
          {
            try
            {
              FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(filepath);
              ftpRequest.Method       = WebRequestMethods.Ftp.MakeDirectory;
              ftpRequest.Credentials  = FtpCache;
              ftpRequest.EnableSsl    = UseSSL;
              FtpWebResponse response = (FtpWebResponse)ftpRequest.GetResponse();

              response.Close();
            }
            catch (WebException ex)
            {
              Trace.WriteLine(ex.ToString());
            }
          }
        }
      }
    }
    // Upload a file directly into the root folder
    private void StartFile(BackgroundWorker bw, DoWorkEventArgs e)
    {
      Worker = bw;
      bw.ReportProgress((int)ProgressCode.UPDATE_STATUS, "Uploading " + ServerFile);
      MakeRemotePath(RootFolders, URL);
      using (WebClient client = new WebClient())
      {
        // This uses its own credential instead of FtpCache and reports no byte progress.
        client.Credentials = new NetworkCredential(UserName,Password);
        client.UploadFile(URL + "/" + ServerFile, FileName);
      }
    } 
    /// <summary>
    /// Starts at the parent, so the node itself is never taken as the project, and climbs until it
    /// reaches a Project node.
    /// </summary>
    private void FindProject()
    {
      TreeNode cn = RootNode.Parent;

      while (true)
      {
        if ( (cn.Tag as INodeType).NodeType == NodeTypes.Project)
        { 
          GetFTPProperties(cn);
          break;
        }
        cn = cn.Parent;
      }
      return;
    }
    /// <summary>
    /// Adds the stored FileSize of every file node under pn, at any depth, into TotalSize.
    /// </summary>
    private void CalculateUploadTotal(TreeNode pn)
    {
      foreach (TreeNode tn in pn.Nodes)
      {
        if ((tn.Tag as INodeType).NodeType != NodeTypes.File)
          CalculateUploadTotal(tn);
        else
          TotalSize += (tn.Tag as UpdatesFile).FileSize;
      }
    }
    /// <summary>
    /// Path is the local folder with a trailing backslash, and the node text is the file name; the
    /// remote URL comes from the file's own Path instead.
    /// </summary>
    private void UploadFile(TreeNode tn, string Path)
    {
      UpdatesFile uFile = tn.Tag as UpdatesFile;
      string      url   = URL + "/" + uFile.Path;

      // Everything before the last slash is the remote folder; for example, .../app/bin/x.dll
      // gives .../app/bin.
      int pos = url.LastIndexOf('/');

      MakeRemotePath(RootFolders, url.Substring(0, pos));
      // Swaps the expected size for the real one, so the progress total stays right when the file
      // on disk has changed.
      TotalSize -= uFile.FileSize;

      FileInfo fi = new FileInfo(Path + tn.Text);
      TotalSize += fi.Length;

      if (uFile.FileSize != fi.Length)
        Trace.WriteLine("Unexpected length - " + url);

      Worker.ReportProgress((int)ProgressCode.UPDATE_STATUS, "Uploading " + tn.Text);
      try
      {
        //Create an ftp request with our file
        FtpWebRequest ftpRequest = (FtpWebRequest)WebRequest.Create(url);
        ftpRequest.UseBinary    = true;
        ftpRequest.Method       = WebRequestMethods.Ftp.UploadFile;
        ftpRequest.EnableSsl    = UseSSL;
        ftpRequest.Credentials  = FtpCache;

        using (Stream ftpStream = ftpRequest.GetRequestStream())
        using (FileStream source = File.OpenRead(fi.FullName))
        {
          byte[] buffer = new byte[1024];
          int bytes = 0;

          // The last pass reads 0 bytes, writes nothing and ends the loop. Progress is reported on
          // every pass, with this object as the state.
          do
          {
            bytes = source.Read(buffer, 0, buffer.Length);
            ftpStream.Write(buffer, 0, bytes);

            TransferredSize += bytes;
            Worker.ReportProgress((int)ProgressCode.UPDATE_PROGRESS, this);

          } while (bytes != 0);

          ftpStream.Close();
        }
        ((FtpWebResponse)ftpRequest.GetResponse()).Close();
      }
      // handed on, so that the upload ends with the error shown
      catch (WebException ex)
      {
        Trace.WriteLine(ex.ToString());

        throw;
      }
      catch (IOException ex)
      {
        Trace.WriteLine(ex.ToString());

        throw;
      }
    }
    /// <summary>
    /// Cancellation is checked only on entry to each folder, so files within a folder keep going
    /// once it has started. Subfolders use the node text as the local folder name.
    /// </summary>
    private void UploadFolder(string LocalPath, TreeNode pn)
    {
      if (Worker.CancellationPending) 
        return;

      string Path   = LocalPath + "\\";
      
      foreach (TreeNode tn in pn.Nodes)
      {
        NodeTypes nType = (tn.Tag as INodeType).NodeType;
        
        if (nType == NodeTypes.Folder)
          UploadFolder(Path + tn.Text, tn);
        else if (nType == NodeTypes.File)
          UploadFile(tn, Path);
      }
    }
    /// <summary>
    /// The total comes from stored sizes before anything is sent, so progress has a denominator
    /// from the start.
    /// </summary>
    private void StartNode(BackgroundWorker bw, DoWorkEventArgs e)
    {
      string Path = frmProjects.GetNodePath(RootNode);

      Worker = bw;
      TotalSize = 0;
      TransferredSize = 0;
      CalculateUploadTotal(RootNode);
      MakeRemotePath(RootFolders, URL);
      UploadFolder(Path, RootNode);
    }
    private void StartFileNode(BackgroundWorker bw, DoWorkEventArgs e)
    {
      // The local folder is the parent's path, because UploadFile appends the file node's text as
      // the name.
      string Path   = frmProjects.GetNodePath(RootNode.Parent) + "\\";

      Worker          = bw;
      TotalSize       = (RootNode.Tag as UpdatesFile).FileSize;
      TransferredSize = 0;
      UploadFile(RootNode, Path);
    }
  }
}
