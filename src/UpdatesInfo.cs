/*
 * Defines the tag objects attached to tree nodes for projects, files and links. Each one reports
 * its kind through NodeType, which the sorter and the upload code branch on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WBDownload
{
  class UpdatesInfo : INodeType
  {
    /// <summary>
    /// The strings start empty rather than null, so callers such as the uploader can call IndexOf
    /// or test Length on them without a null check; Links is left null.
    /// </summary>
    public UpdatesInfo()
    {
      Title = "";
      Version = "";
      WebSite = "";
      URL = "";
      Beta = "";
    }

    public string Title { get; set; }

    public string Version { get; set; }

    public string WebSite { get; set; }

    public string URL { get; set; }

    public string Beta { get; set; }
   
    public List<PortableSettingsProvider.TargetFolder> Links { get; set; }

    public NodeTypes NodeType
    {
      get { return NodeTypes.Project; }
    }
  }
  public class UpdatesFile : INodeType
  {
    public UpdatesFile()
    {
      Path = "";
      MD5 = "";
      Version = "";
      Title = "";
      Description = "";
      Author = "";
      Contact = "";
      Certificate = "";
    }

    public string Path { get; set; }

    public string MD5 { get; set; }

    public string Version { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public string Author { get; set; }

    public string Contact { get; set; }

    public string Certificate { get; set; }

    /// <summary>
    /// Expected size in bytes. The uploader sums these for its total and then swaps each one for
    /// the real local size as that file is sent.
    /// </summary>
    public long FileSize { get; set; }

    public int DownLoadLevel { get; set; }

    public NodeTypes NodeType
    {
      get { return NodeTypes.File; }
    }
  }
  public class UpdatesLink : INodeType
  {
    public UpdatesLink()
    {
    }

    public string SourcePath { get; set; }

    public TreeNode SourceProject { get; set; }

    public NodeTypes NodeType
    {
      get { return NodeTypes.Link; }
    }
  }
}
